/// <summary>
/// Converts the game's settings and progress into flat field-only classes, serializes them to JSON
/// with LitJson, and hands the JSON strings to Android Java helper objects for storage. The load
/// methods ask the same helpers for JSON and convert it back. Each call creates its own Java
/// helper, makes one call on it and disposes it, so no state is shared between calls. Values are
/// stored as doubles and come back as floats. The inventory travels as a nine-slot array whose
/// position decides the item type.
/// </summary>
public class PersistenceManager
{
	/// <summary>
	/// Fixed slot count of the saved inventory. Save and load index slots 0 through 8 by hand, so
	/// this value must match those lines and the nine item types mapped in LoadGameState.
	/// </summary>
	private const int INVENTORY_ITEMS_COUNT = 9;
	
	/// <summary>
	/// Field-only mirrors shaped for JSON. LitJson's JsonMapper maps public fields by name, so
	/// renaming a field changes its JSON key, and data stored under the old key no longer fills it.
	/// </summary>
	public class THGameSettings{
		public double musicVolume;
		public double sfxVolume;
		public double sensitivity;	
	}
	/// <summary>
	/// One saved slot; item holds the slot index, not an item-type value.
	/// </summary>
	public class THInventoryItem{
		public int item;
		public int count;
	}
	public class THGameStats{
		public int numberOfKills;
		public double killsPercentage;
		public double timeTaken;
		public double timePercentage;
		public double accuracy;
		public double stealth;
		public double points;
		public double rating;
	}
	public class THGameState{
		public int levelCompleted;
		public THInventoryItem[] inventory;
		public THGameStats gameStats;
		public int dinoBonesTotal;
	}
	
	public static void SaveSettings(SettingsData settingsData)
	{	
		THGameSettings settings = new THGameSettings();
		
		// A null argument writes nothing, so a caller that never loaded settings simply skips the
		// save.
		if(settingsData != null){
			settings.sfxVolume = settingsData.SFXVolume;
			settings.musicVolume = settingsData.MusicVolume;
			settings.sensitivity = settingsData.Sensitivity;
			string settingsJson = LitJson.JsonMapper.ToJson(settings);
			
			// The Java helper is created for this one call and disposed straight after, which
			// releases its Java-side reference.
			UnityEngine.AndroidJavaObject settingsAccessHelper = new UnityEngine.AndroidJavaObject("com.belnovo.trexhunt.SettingsDataAccessHelper");
			settingsAccessHelper.Call("saveGameSettings",settingsJson);
			settingsAccessHelper.Dispose();
		}
	}

	public static SettingsData GetSettings() 
	{
		SettingsData settingsData = new SettingsData();
		
		
		UnityEngine.AndroidJavaObject settingsAccessHelper = new UnityEngine.AndroidJavaObject("com.belnovo.trexhunt.SettingsDataAccessHelper");
		string settingsJson =settingsAccessHelper.Call<string>("getGameSettings");
		settingsAccessHelper.Dispose();
		// The JSON must match the THGameSettings field names; a field absent from the JSON keeps
		// its default of 0.
		THGameSettings settings = LitJson.JsonMapper.ToObject<THGameSettings>(settingsJson);
		
		// Stored as doubles but exposed as floats. For example, 0.1f saved widens to
		// 0.100000001490116 and narrows back to 0.1f.
		settingsData.MusicVolume = (float)settings.musicVolume;
		settingsData.SFXVolume = (float)settings.sfxVolume;
		settingsData.Sensitivity = (float)settings.sensitivity;
		
		return settingsData;
	}


	/// <summary>
	/// Requires CumulativeLevelStats and an Inventory of at least nine entries; a shorter or null
	/// array throws before anything is saved.
	/// </summary>
	public static void SaveGameState(GameState gameState)
	{
		THGameState thGameState = new THGameState();
		thGameState.levelCompleted = gameState.LevelCompleted;
		thGameState.dinoBonesTotal = gameState.DinoBonesTotal;
		thGameState.gameStats = new THGameStats();
		thGameState.gameStats.numberOfKills = gameState.CumulativeLevelStats.NumberOfKills;
		thGameState.gameStats.accuracy = gameState.CumulativeLevelStats.Accuracy;
		thGameState.gameStats.timeTaken = gameState.CumulativeLevelStats.TimeTaken;
		thGameState.gameStats.stealth = gameState.CumulativeLevelStats.Stealth;
		thGameState.gameStats.points = gameState.CumulativeLevelStats.Points;
		thGameState.gameStats.rating = gameState.CumulativeLevelStats.Rating;
		thGameState.gameStats.killsPercentage = gameState.CumulativeLevelStats.KillPercentage;
		thGameState.gameStats.timePercentage = gameState.CumulativeLevelStats.TimePercentage;
		thGameState.inventory = new THInventoryItem[INVENTORY_ITEMS_COUNT];
		for(int i=0;i<INVENTORY_ITEMS_COUNT;i++){
			thGameState.inventory[i] = new THInventoryItem();
		}
		// Slot 0 is always saved with a count of 1, whatever gameState holds for it, while slots 1
		// to 8 copy the live counts.
		thGameState.inventory[0].item=0;
		thGameState.inventory[0].count=1;
		thGameState.inventory[1].item=1;
		thGameState.inventory[1].count=gameState.Inventory[1].Count;
		thGameState.inventory[2].item=2;
		thGameState.inventory[2].count=gameState.Inventory[2].Count;
		thGameState.inventory[3].item=3;
		thGameState.inventory[3].count=gameState.Inventory[3].Count;
		thGameState.inventory[4].item=4;
		thGameState.inventory[4].count=gameState.Inventory[4].Count;
		thGameState.inventory[5].item=5;
		thGameState.inventory[5].count=gameState.Inventory[5].Count;
		thGameState.inventory[6].item=6;
		thGameState.inventory[6].count=gameState.Inventory[6].Count;
		thGameState.inventory[7].item=7;
		thGameState.inventory[7].count=gameState.Inventory[7].Count;
		thGameState.inventory[8].item=8;
		thGameState.inventory[8].count=gameState.Inventory[8].Count;
		
			
		string gameStateJson = LitJson.JsonMapper.ToJson(thGameState);
			
		UnityEngine.AndroidJavaObject gameStateAccessHelper = new UnityEngine.AndroidJavaObject("com.belnovo.trexhunt.GameStateDataAccessHelper");
		gameStateAccessHelper.Call("saveGameState",gameStateJson);
		gameStateAccessHelper.Dispose();
	}

	public static GameState LoadGameState() 
	{
		GameState gameState = new GameState();
		
		
		
		UnityEngine.AndroidJavaObject gameStateAccessHelper = new UnityEngine.AndroidJavaObject("com.belnovo.trexhunt.GameStateDataAccessHelper");
		string gameStateJson = gameStateAccessHelper.Call<string>("getGameState");
		gameStateAccessHelper.Dispose();
		// Every field read below depends on this parse yielding gameStats and a nine-entry
		// inventory.
		THGameState thGameState = LitJson.JsonMapper.ToObject<THGameState>(gameStateJson);
		UnityEngine.Debug.Log("Received from JSON on UNITY Side:"+gameStateJson);
		gameState.LevelCompleted = thGameState.levelCompleted;
		gameState.CumulativeLevelStats = new GameStatsData();
		gameState.CumulativeLevelStats.NumberOfKills = thGameState.gameStats.numberOfKills;
		gameState.CumulativeLevelStats.TimeTaken = thGameState.gameStats.timeTaken;
		gameState.CumulativeLevelStats.Accuracy = (float)thGameState.gameStats.accuracy;
		gameState.CumulativeLevelStats.KillPercentage = (float)thGameState.gameStats.killsPercentage;;
		gameState.CumulativeLevelStats.TimePercentage = (float)thGameState.gameStats.timePercentage;
		gameState.CumulativeLevelStats.Stealth = (float)thGameState.gameStats.stealth;
		gameState.CumulativeLevelStats.Points = (float)thGameState.gameStats.points;
		gameState.CumulativeLevelStats.Rating = (float)thGameState.gameStats.rating;
		
		// The slot position decides the item type: the count in JSON slot 3 becomes the
		// HealingHerb count, and so on. The saved item field is never read.
		gameState.Inventory = new InventoryItem[INVENTORY_ITEMS_COUNT];
		gameState.Inventory[0] = new InventoryItem(InventoryItemType.Club,thGameState.inventory[0].count);
		gameState.Inventory[1] = new InventoryItem(InventoryItemType.Rock,thGameState.inventory[1].count);
		gameState.Inventory[2] = new InventoryItem(InventoryItemType.Spear,thGameState.inventory[2].count);
		gameState.Inventory[3] = new InventoryItem(InventoryItemType.HealingHerb,thGameState.inventory[3].count);
		gameState.Inventory[4] = new InventoryItem(InventoryItemType.ScentKiller,thGameState.inventory[4].count);
		gameState.Inventory[5] = new InventoryItem(InventoryItemType.Bow,thGameState.inventory[5].count);
		gameState.Inventory[6] = new InventoryItem(InventoryItemType.RageArrow,thGameState.inventory[6].count);
		gameState.Inventory[7] = new InventoryItem(InventoryItemType.RagePremiumFireTipArrow,thGameState.inventory[7].count);
		gameState.Inventory[8] = new InventoryItem(InventoryItemType.RageBroadHeadTipArrow,thGameState.inventory[8].count);
		// Current weapon and health are not stored, so every load starts with the club equipped
		// and health at 100.
		gameState.CurrentWeapon = new InventoryItem(InventoryItemType.Club,1);
		gameState.DinoBonesTotal = thGameState.dinoBonesTotal;
		gameState.Health = 100;
		return gameState;
	}
}
