/*
 * Shows and hides an options screen, which Start hides. Each of its four button handlers passes
 * its own OptionItem to SelectOption, which plays a click and raises OptionSelected naming Resume,
 * Restart, Menu or Store.
 */
using UnityEngine;

public class OptionsScreenController : MonoBehaviour
{
	public GameObject OptionScreen;
	public AudioController _audioController;

	public event OptionSelectedEventHandler OptionSelected;

	void Start()
	{
		OptionScreen.SetActiveRecursively(false);
	}

	public void DisplayOptions()
	{
		OptionScreen.SetActiveRecursively(true);
	}

	public void HideOptions()
	{
		OptionScreen.SetActiveRecursively(false);
	}

	void ResumeButtonSelected() { SelectOption(OptionItem.Resume); }
	void RestartButtonSelected() { SelectOption(OptionItem.Restart); }
	void MenuButtonSelected() { SelectOption(OptionItem.Menu); }
	void StoreButtonSelected() { SelectOption(OptionItem.Store); }

	void SelectOption(OptionItem option)
	{
		_audioController.PlaySound(AudioClipItem.ButtonClick);
		OptionsSelectedEventArgs eventArgs = new OptionsSelectedEventArgs();
		// IsScreenVisible is true whichever option is chosen. Nothing in this class hides the
		// screen after a choice; that takes a call to HideOptions.
		eventArgs.IsScreenVisible = true;
		eventArgs.SelectedOption = option;
		if (OptionSelected != null) {OptionSelected(this, eventArgs);}
	}
}
