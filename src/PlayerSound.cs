/*
 * Player sound cues numbered 0 to 22. The entries from UseClub onward repeat the names in
 * WeaponSound, each thirteen higher: UseClub is 13 here and 0 there, and FireTipArrow is 22 here
 * and 9 there.
 */
using UnityEngine;

public enum PlayerSound 
{
	Walk = 0,
  	Run = 1,
  	Hurt = 2,
  	Death = 3,
	DeathByTrap = 4,
  	UnderWaterEnter = 5,
	StayUnderWater = 6,
  	UnderWaterExit = 7,
  	UseHealingHerb = 8,
	EnterScentKiller = 9,
	ExitScentKiller = 10,
	PickupObject = 11,
  	CollectDinoBones = 12,
	UseClub = 13,
	ClubHit = 14,
	UseRock = 15,
	RockHit = 16,
	Spear = 17,
	SpearHit = 18,
	NormalArrow = 19,
	ArrowHit = 20,
	BroadHeadArrow = 21,
	FireTipArrow  = 22
};
