/*
 * Tap event handler and payload that hold the tapped point as a Vector2.
 */
using UnityEngine;

public delegate void TappedEventHandler(object sender, TapEventArgs eventArgs);

public class TapEventArgs : System.EventArgs
{
	private Vector2 _tapPoint;

	public Vector2 TapPoint
	{
		get { return _tapPoint; }
		set { _tapPoint = value; }
	}
}
