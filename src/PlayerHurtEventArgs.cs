using UnityEngine;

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
