/*
 * Event arguments that carry a two-dimensional position change as a Vector2.
 */
using UnityEngine;

public class PlayerMovedEventArgs : System.EventArgs {
	private Vector2 _positionDelta;
	public Vector2 PositionDelta
	{
		get
		{
			return _positionDelta;
		}
		set
		{
			_positionDelta = value;
		}
	}
}
