/*
 * Inventory item kinds with explicit values from zero to eight, which stay fixed if members are
 * reordered.
 */
using UnityEngine;

public enum InventoryItemType 
{
  	Club = 0,
	Rock = 1,
	Spear = 2,
	HealingHerb = 3,
	ScentKiller = 4,
	Bow = 5,
	RageArrow = 6,
	RagePremiumFireTipArrow = 7,
	RageBroadHeadTipArrow = 8
};
