/*
 * Event handler and payload that carry a look direction as a Vector3 behind a plain get/set
 * property.
 */
using UnityEngine;

public delegate void LookDirectionChangedEventHandler(object sender, LookDirectionChangedEventArgs eventArgs);

public class LookDirectionChangedEventArgs : System.EventArgs
{
	private Vector3 _lookDirection;

	public Vector3 LookDirection
	{
		get { return _lookDirection; }
		set { _lookDirection = value; }
	}
}
