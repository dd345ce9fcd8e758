/*
 * Generic sound cues Attack, Hurt and Death, with explicit values 0 to 2.
 */
using UnityEngine;

public enum Sounds 
{
  	Attack = 0,
  	Hurt = 1,
  	Death = 2
};
