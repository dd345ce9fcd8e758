/*
 * Weapon target kinds numbered from one, so a zero default matches none of them.
 */
using UnityEngine;

public enum WeaponTargetType 
{
  	Dinosaur = 1,
  	EvilCaveMan, 
  	CaveWoman
};
