/*
 * Causes of player damage numbered one to eight, so a zero default matches none of them.
 */
using UnityEngine;

public enum PlayerDamageType 
{
  	 CompsognathusBite = 1, 
	 StegosaurusBite = 2, 
	 VelociraptorBite = 3,
	 TRexBite = 4,
	 PterodactylBite = 5,
	 RockHit = 6,
	 BoulderHit = 7,
	 ClubHit = 8
};
