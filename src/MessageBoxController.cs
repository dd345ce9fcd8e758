/*
 * Shows a title and a message in a message box, which Start hides. The OK handler plays a click
 * and hides the box again.
 */
using UnityEngine;

public class MessageBoxController : MonoBehaviour
{
	public GameObject MessageBox;
	public SpriteText TitleText;
	public SpriteText MessageText;
	public AudioController _audioController;

	void Start()
	{
		MessageBox.SetActiveRecursively(false);
	}

	public void ShowMessage(string title, string message, DialogType dialogType)
	{
		MessageBox.SetActiveRecursively(true);
		TitleText.Text = title;
		MessageText.Text = message;
	}

	void OkButtonSelected()
	{
		_audioController.PlaySound(AudioClipItem.ButtonClick);
		MessageBox.SetActiveRecursively(false);
	}
}
