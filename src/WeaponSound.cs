/*
 * Weapon sound cues numbered 0 to 9; PlayerSound repeats these names thirteen higher.
 */
using UnityEngine;

public enum WeaponSound 
{
  	UseClub = 0,
	ClubHit = 1, 
	UseRock = 2,
	RockHit = 3, 
	Spear = 4, 
	SpearHit = 5,
	NormalArrow = 6, 
	ArrowHit = 7,
	BroadHeadArrow = 8,
	FireTipArrow = 9
};
