/*
 * Event data pairing a screen-visibility flag with the selected OptionItem, both held in plain
 * settable properties.
 */
using System;
using UnityEngine;

public class OptionsSelectedEventArgs : EventArgs
{
	private bool _isScreenVisible;
	private OptionItem _selectedOption;
	
	public bool IsScreenVisible
	{
		get { return _isScreenVisible; }
		set { _isScreenVisible = value; }
	}

	public OptionItem SelectedOption
	{
		get { return _selectedOption; }
		set { _selectedOption = value; }
	}
}
