/*
 * Event handler and payload that carry a single IsScreenVisible flag behind a plain get/set
 * property.
 */
using UnityEngine;

public delegate void MapSelectedEventHandler(object sender, MapSelectedEventArgs eventArgs);

public class MapSelectedEventArgs : System.EventArgs
{
	private bool _isScreenVisible;

	public bool IsScreenVisible
	{
		get { return _isScreenVisible; }
		set { _isScreenVisible = value; }
	}
}
