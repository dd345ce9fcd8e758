/*
 * Holds the player's progress as plain properties with no checks: level reached, inventory,
 * health, goal percentage, current weapon, bone counts and cumulative stats. The scene controller
 * passes it to the store and inventory and saves it through PersistenceManager.
 */
using UnityEngine;

public class GameState
{
	private int _levelCompleted;
	private InventoryItem[] _inventory;
	private float _health;
	private float _goalPercentage;
	private InventoryItem _currentWeapon;
	private int _dinoBonesTotal;
	private float _dinoBonesCurrentLevel;
	private GameStatsData _cumulativeLevelStats;
	
	public int LevelCompleted
	{
		get { return _levelCompleted; }
		set { _levelCompleted = value; }
	}

	/// <summary>
	/// Returns the array itself, so changes made through one holder's reference are seen by all
	/// others.
	/// </summary>
	public InventoryItem[] Inventory
	{
		get { return _inventory; }
		set { _inventory = value; }
	}

	public float Health
	{
		get { return _health; }
		set { _health = value; }
	}

	public float GoalPercentage
	{
		get { return _goalPercentage; }
		set { _goalPercentage = value; }
	}

	public InventoryItem CurrentWeapon
	{
		get { return _currentWeapon; }
		set { _currentWeapon = value; }
	}
	
	public int DinoBonesTotal
	{
		get { return _dinoBonesTotal; }
		set { _dinoBonesTotal = value; }
	}	

	public GameStatsData CumulativeLevelStats
	{
		get { return _cumulativeLevelStats; }
		set { _cumulativeLevelStats = value; }
	}	
		
	/// <summary>
	/// Kept as a float, while the running total DinoBonesTotal is an int.
	/// </summary>
	public float DinoBonesCurrentLevel
	{
		get { return _dinoBonesCurrentLevel; }
		set { _dinoBonesCurrentLevel = value; }
	}		
}
