/*
 * Declares the hurt-player handler delegate and the event arguments it carries, which hold only
 * the PlayerDamageType that the player suffered.
 */
using UnityEngine;

public delegate void HurtPlayerEventHandler(object sender, PlayerHurtEventArgs eventArgs);

public class PlayerHurtEventArgs : System.EventArgs {
	private PlayerDamageType _playerDamageType;

	public PlayerDamageType PlayerDamageType
	{
		get
		{
			return _playerDamageType;
		}
		set
		{
			_playerDamageType = value;
		}
	}
}
