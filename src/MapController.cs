/*
 * Shows and hides the map's view object, which Start hides. Its close handler plays a click and
 * raises MapSelected with IsScreenVisible set to true.
 */
using UnityEngine;

public class MapController : MonoBehaviour
{
	public GameObject MapView;
	public AudioController _audioController;

	public event MapSelectedEventHandler MapSelected;

	void Start()
	{
		MapView.SetActiveRecursively(false);
	}

	public void DisplayMap()
	{
		MapView.SetActiveRecursively(true);
	}

	public void HideMap()
	{
		MapView.SetActiveRecursively(false);
	}

	void CloseButtonSelected()
	{
		_audioController.PlaySound(AudioClipItem.ButtonClick);
		MapSelectedEventArgs eventArgs = new MapSelectedEventArgs();
		eventArgs.IsScreenVisible = true;
		// With no subscribers, the click still plays but no event goes out.
		if (MapSelected != null) {MapSelected(this, eventArgs);}
	}
}
