using System.IO;
using UnityEngine;

namespace com.belnovo.trexhunt
{
	/// <summary>
	/// The Java side of the game state's storage, which PersistenceManager calls through
	/// AndroidJavaObject: the game state JSON lives in a file under Application.persistentDataPath.
	/// </summary>
	public class GameStateDataAccessHelper
	{
		private const string FILE_NAME = "gamestate.json";
		private const int INVENTORY_ITEMS_COUNT = 9;
		private const int NEW_GAME_DINO_BONES = 100000;

		public void saveGameState(string gameStateJson)
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(Path.Combine(Application.persistentDataPath, FILE_NAME), gameStateJson);
		}

		/// <summary>The saved game, or a new game (level 0, the club only, zero stats) when nothing is saved.</summary>
		public string getGameState()
		{
			string path = Path.Combine(Application.persistentDataPath, FILE_NAME);
			if (File.Exists(path))
			{
				return File.ReadAllText(path);
			}
			PersistenceManager.THGameState gameState = new PersistenceManager.THGameState();
			gameState.levelCompleted = 0;
			gameState.dinoBonesTotal = NEW_GAME_DINO_BONES;
			gameState.gameStats = new PersistenceManager.THGameStats();
			gameState.inventory = new PersistenceManager.THInventoryItem[INVENTORY_ITEMS_COUNT];
			for (int i = 0; i < INVENTORY_ITEMS_COUNT; i++)
			{
				gameState.inventory[i] = new PersistenceManager.THInventoryItem();
				gameState.inventory[i].item = i;
				gameState.inventory[i].count = (InventoryItemType)i == InventoryItemType.Club ? 1 : 0;
			}
			return LitJson.JsonMapper.ToJson(gameState);
		}
	}
}
