/*
 * Carries a DinosaurType to BitPlayerEventHandler delegates, which also receive the sender object.
 */
using UnityEngine;

public delegate void BitPlayerEventHandler(object sender, PlayerBitEventArgs eventArgs);

public class PlayerBitEventArgs
{
	private DinosaurType _dinoType;

	#region Public properties
	public DinosaurType DinoType
	{
		get { return _dinoType; }
		set { _dinoType = value; }
	}
	#endregion
}
