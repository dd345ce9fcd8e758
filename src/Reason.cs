/*
 * Reasons naming which character died, numbered implicitly from 0 to 2.
 */
using UnityEngine;

public enum Reason 
{
  	PlayerDead, 
	CaveManDead	,
	CaveWomanDead
};
