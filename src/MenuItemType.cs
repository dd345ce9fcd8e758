/*
 * Main menu choices numbered from one to four, so default(MenuItemType), which is zero, matches
 * none of them.
 */
using UnityEngine;

public enum MenuItemType
{
	Play = 1,
	Stats = 2,
	HelpPages = 3,
	Settings = 4
};
