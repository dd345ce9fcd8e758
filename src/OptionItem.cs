/*
 * Pause option choices numbered one to four, so the zero default matches none of them.
 */
using UnityEngine;

public enum OptionItem
{
	Store = 1,
	Restart = 2,
	Menu = 3,
	Resume = 4
};
