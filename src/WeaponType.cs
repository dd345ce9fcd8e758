/*
 * Weapon kinds numbered implicitly, from StoneClub at 0 to Bow at 3.
 */
using UnityEngine;

	public enum WeaponType 
	{
	  	StoneClub = 0,
		Rock,  
		Spear,
		Bow
	};
