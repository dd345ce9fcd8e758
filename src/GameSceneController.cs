/*
 * Coordinates the game scene by subscribing in Start to events from the game, story, HUD, store,
 * options, inventory, map and game-over controllers, and calling those controllers back in
 * response. Start subscribes every handler and then shows the story; dismissing the story begins
 * play. Each overlay screen (options, inventory, map) follows one pattern: the event's
 * IsScreenVisible flag says whether to open the screen and pause, or close it and resume. After
 * every start or restart the game controller's GameState is handed to the store and the inventory,
 * which the controllers then share. Leaving the scene goes through SceneDismissed after a short
 * delayed loading step.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class GameSceneController : MonoBehaviour
{
	public GameController _gameController;
	public GameStoryController _gameStoryController;
	public HUDController _hudController;
	public StoreController _storeController;
	public OptionsScreenController _optionsScreenController;
	public InventoryController _inventoryController;
	public MapController _mapController;
	public AudioController SceneAudioController;
	public GameOverMessageController _gameOverMessageController;
	
	/// <summary>
	/// Does nothing when no one listens to SceneDismissed. Otherwise it starts the delay coroutine
	/// by name, so renaming DismissSceneWithDelay would break this call without a compile error.
	/// </summary>
	protected void OnSceneDismissed(SceneNavigationEventArgs eventArgs)
	{
		if (SceneDismissed != null) {StartCoroutine("DismissSceneWithDelay", eventArgs);}
	}
	
	/// <summary>
	/// Hides the HUD and shows the loading text at once, then waits 0.7 seconds before raising
	/// SceneDismissed with the given arguments.
	/// </summary>
	private IEnumerator DismissSceneWithDelay(SceneNavigationEventArgs eventArgs)
	{
    	_hudController.HideHUD ();
		_gameController.LoadingText.SetActiveRecursively(true);
		yield return new WaitForSeconds (0.7f); 		
		SceneDismissed(this, eventArgs);
	}
	
	/// <summary>
	/// Waits 0.41 seconds, then deactivates the screen belonging to the sender's type; a sender of
	/// any other type changes nothing.
	/// </summary>
	private IEnumerator DismissScreenWithDelay(object sender)
	{
		yield return new WaitForSeconds (0.41f);
		
		if (sender is OptionsScreenController) {_optionsScreenController.OptionScreen.SetActiveRecursively (false);}
		else if (sender is InventoryController) {_inventoryController.InventoryScreen.SetActiveRecursively (false);}
		else if (sender is MapController) {_mapController.MapView.SetActiveRecursively (false);}
	}
	
	// Use this for initialization
	void Start ()
	{
		_gameController.LevelCompleted += new LevelCompletedEventHandler(GameController_LevelCompleted);
		_gameController.GameCompleted += new GameCompletedEventHandler(GameController_GameCompleted);
		_gameController.PlayerPickedItem += new PlayerPickedItemEventHandler(GameController_PlayerPickedItem);
		_gameStoryController.GameScreenDismissed += new GameScreenDismissedEventHandler(GameStoryController_ScreenDismissed);
		_hudController.InventorySelected += new InventorySelectedEventHandler(InventoryController_InventorySelected);
		_hudController.OptionsSelected += new OptionSelectedEventHandler(OptionsScreenController_OptionSelected);
		_hudController.MapSelected += new MapSelectedEventHandler(MapController_MapSelected);
		_hudController.AttackSelected += new AttackSelectedEventHandler(HUDController_AttackSelected);
		_hudController.JumpSelected += new JumpSelectedEventHandler(HUDController_JumpSelected);
		_storeController.StoreDissmissed += new StoreDissmissedEventHandler(GameStoryController_ScreenDismissed);
		
		_optionsScreenController.OptionSelected += new OptionSelectedEventHandler(OptionsScreenController_OptionSelected);
		_inventoryController.InventorySelected += new InventorySelectedEventHandler(InventoryController_InventorySelected);
		_inventoryController.InventoryDismissed += new InventoryDismissEventHandler(InventoryController_InventoryDismissed);
		_mapController.MapSelected += new MapSelectedEventHandler(MapController_MapSelected);
		
		_gameOverMessageController.RestartSelected += new RestartSelectedEventHandler(GameOverMessageController_RestartSelected);
		_gameOverMessageController.MenuSelected += new MenuSelectedEventHandler(GameOverMessageController_MenuSelected);
		_gameOverMessageController.StatsSelected += new StatsSelectedEventHandler(GameOverMessageController_StatsSelected);
		
		_storeController.ItemPurchased += new ItemPurchasedEventHandler(StoreController_ItemPurchased);
		
		_gameStoryController.DisplayStory ();
		SceneAudioController.PlayMusicAudioClip(AudioClipItem.GameMusic, true);		
		
	}
	
	/// <summary>
	/// Shared by the story controller and the store, and it tells them apart by the sender's type.
	/// For the story, the game is started first and only then is _gameController.GameState read and
	/// handed on, so the store and inventory get the state as StartGame leaves it. After that the
	/// inventory is rebuilt from it and the player is enabled.
	/// </summary>
	public void GameStoryController_ScreenDismissed(object sender, System.EventArgs eventArgs)
	{
		
		if (sender is GameStoryController) 
		{
			_gameStoryController.HideStory ();
			_gameController.StartGame();
			_hudController.DisplayHUD();
			_storeController.GameState = _gameController.GameState;
			_inventoryController.InventoryGameStateRef = _gameController.GameState;
			_inventoryController.LoadInventoryFromGameState();
			_gameController._playerController.Enable();
		}
		if (sender is StoreController)
		{
			_storeController.HideStore();
		}
	}
		
	/// <summary>
	/// Raised both by the HUD options button (screen not yet visible) and by the options screen
	/// itself (screen visible, with a chosen option). Opening hides the HUD buttons, pauses the
	/// game, and unlocks the HUD's mutex button group after 0.3 seconds.
	/// </summary>
	public void OptionsScreenController_OptionSelected (object sender, OptionsSelectedEventArgs eventArgs)
	{
		if (!eventArgs.IsScreenVisible) 
		{
			_hudController.HideButtons();
			_hudController.HideAttackButton();
			_optionsScreenController.DisplayOptions();
			_gameController.PauseGame();
			StartCoroutine( UnlockMutexButtonGroup(0.3f) );
		} 
		else
		{
			switch (eventArgs.SelectedOption) 
			{ 
			// The game is resumed before leaving, then navigation runs through the delayed
			// dismissal path.
			case OptionItem.Menu: 
				_gameController.ResumeGame();
				_optionsScreenController.HideOptions();
				_hudController.ShowButtons();		
				SceneNavigationEventArgs args = new SceneNavigationEventArgs(); 
			    args.DismissedScene = Scene.GameScene;
			    args.SceneToLoad = Scene.MenuScene;
			    OnSceneDismissed(args);				
				break;
			// The HUD buttons come back after a 0.6-second delay. After RestartGame the state is
			// handed on again, so the store and inventory follow the restarted game's state.
			case OptionItem.Restart:
				_gameController.ResumeGame();
				_optionsScreenController.HideOptions();
				StartCoroutine("ShowHudButtons");
				_gameController.RestartGame();
			
				_storeController.GameState = _gameController.GameState;
				_inventoryController.InventoryGameStateRef = _gameController.GameState;
				_inventoryController.LoadInventoryFromGameState();
				
				break;
			case OptionItem.Resume:
				_optionsScreenController.HideOptions();
				_hudController.ShowButtons();
				_hudController.DisplayAttackButton();
				_gameController.ResumeGame();				
				break;
				
			// The options screen stays open and the game stays paused while the store is shown.
			case OptionItem.Store:
				_storeController.DisplayStore();
				break;
			}
		 }
	}
	
	/// <summary>
	/// Same open/close pattern as options. On close, the chosen item is used before the game
	/// resumes, and the HUD buttons reappear 0.6 seconds later.
	/// </summary>
	private void InventoryController_InventorySelected (object sender, InventorySelectedEventArgs eventArgs) 
	{
		if (!eventArgs.IsScreenVisible) 
		{
				_hudController.HideButtons();
				_inventoryController.DisplayInventory();
				_gameController.PauseGame();
				StartCoroutine( UnlockMutexButtonGroup(.3f) );
		} 
		else
		{
				_inventoryController.HideInventory();
				StartCoroutine("ShowHudButtons");
				_gameController.UseInventoryItem(eventArgs.SelectedInventory);
				_gameController.ResumeGame();
		}
	}
	
	/// <summary>
	/// Closes the inventory without using any item, resuming the game straight away.
	/// </summary>
	private void InventoryController_InventoryDismissed (object sender, InventoryDismissEventArgs eventArgs)
	{
		_inventoryController.HideInventory();
		StartCoroutine("ShowHudButtons");		
		_gameController.ResumeGame();		
	}	
	
	private IEnumerator ShowHudButtons()
	{
		yield return new WaitForSeconds (0.6f);
		_hudController.ShowButtons();
	}
	
	/// <summary>
	/// The delay t lets the open transition pass before the HUD's button group is unlocked; callers
	/// pass 0.3 seconds.
	/// </summary>
	private IEnumerator UnlockMutexButtonGroup (float t)
	{
		yield return new WaitForSeconds(t);
		_hudController.UnLockMutexButtonGroup();
	}
	
	/// <summary>
	/// Opening the map hides the HUD buttons, the attack button and the weapon, and hides the
	/// crosshair unless the current weapon is a Club. Closing shows the crosshair only when the
	/// weapon is neither a Club nor a Spear. So with a Spear, the crosshair is hidden on open and
	/// not shown on close.
	/// </summary>
	private void MapController_MapSelected (object sender, MapSelectedEventArgs eventArgs) 
	{
		if (!eventArgs.IsScreenVisible)
		{
			_hudController.HideButtons();
			_mapController.DisplayMap();
			_hudController.HideAttackButton();
			
			if (_gameController.GameState.CurrentWeapon.ItemType != InventoryItemType.Club) _hudController.HideCrossHair();			
			_gameController.HideWeapon();
			StartCoroutine( UnlockMutexButtonGroup(.3f) );
		} 
		else
		{
			_mapController.HideMap();
			StartCoroutine("ShowHudButtons");
			_hudController.DisplayAttackButton();
			
			if (_gameController.GameState.CurrentWeapon.ItemType != InventoryItemType.Club && 
			    _gameController.GameState.CurrentWeapon.ItemType != InventoryItemType.Spear) 
			{
				_hudController.ShowCrossHair();
			}
			_gameController.ShowWeapon();
			
		}
	}

	/// <summary>
	/// Saves the game state, then shows the story again. Dismissing that story goes back through
	/// GameStoryController_ScreenDismissed, which calls StartGame.
	/// </summary>
	private void GameController_LevelCompleted(object sender, System.EventArgs eventArgs)
	{
		PersistenceManager.SaveGameState (_gameController.GameState);		
		SceneAudioController.PlayMusicAudioClip(AudioClipItem.GameMusic, true);
		_mapController.HideMap();		
		_hudController.HideCrossHair();
		_hudController.HideAttackButton();
		_hudController.HideHUD();
		_gameStoryController.DisplayStory ();
	}
	
	/// <summary>
	/// Closes whichever of the map, inventory and options screens is active before showing a result
	/// panel. Only the CaveManDead reason saves the state and shows the success panel.
	/// CaveWomanDead and PlayerDead show the failure panel without saving, and any other reason
	/// shows no panel.
	/// </summary>
	private void GameController_GameCompleted(object sender , GameCompletedEventArgs eventArgs)
	{		
		_hudController.HideCrossHair();
		_hudController.HideHUD();
		
		if (_mapController.MapView.active) {_mapController.HideMap();}	
		if (_inventoryController.InventoryScreen.active) {_inventoryController.HideInventory();}
		if (_optionsScreenController.OptionScreen.active) {_optionsScreenController.HideOptions();}
		
		switch (eventArgs.Reason)
		{
		case Reason.CaveManDead:
			PersistenceManager.SaveGameState (_gameController.GameState);
			_gameOverMessageController.ShowSuccessScreen();
			SceneAudioController.PlayMusicAudioClip(AudioClipItem.GameComplete, true);
			break;
		case Reason.CaveWomanDead:
			_gameOverMessageController.ShowFailureScreen();
			SceneAudioController.PlayMusicAudioClip(AudioClipItem.GameOver, true);
			break;
		case Reason.PlayerDead:
			_gameOverMessageController.ShowFailureScreen();
			SceneAudioController.PlayMusicAudioClip(AudioClipItem.GameOver, true);
			break;
		}
	}

	private void GameController_PlayerPickedItem(object sender, PlayerPickedItemEventArgs eventArgs)
	{	
		_inventoryController.AddInventoryItem(eventArgs.PickedItemType);
	}
	
	private void GameOverMessageController_MenuSelected(object sender, System.EventArgs eventArgs) 
	{
		SceneAudioController.StopMusicAudio();
		SceneNavigationEventArgs args = new SceneNavigationEventArgs(); 
		args.DismissedScene = Scene.GameScene;
		args.SceneToLoad = Scene.MenuScene;
		OnSceneDismissed(args);	
	}
	
	/// <summary>
	/// Restarts the game and hands the new state to the store and inventory before redisplaying the
	/// HUD. It hides only the failure panel, since restart exists only there.
	/// </summary>
	private void GameOverMessageController_RestartSelected(object sender, System.EventArgs eventArgs) 
	{
		_gameController.RestartGame ();
			
		_storeController.GameState = _gameController.GameState;
		_inventoryController.InventoryGameStateRef = _gameController.GameState;
		_inventoryController.LoadInventoryFromGameState();		
			
		_hudController.DisplayHUD ();
		_gameOverMessageController.HideFailureScreen ();
		SceneAudioController.StopMusicAudio();
		SceneAudioController.PlayMusicAudioClip(AudioClipItem.GameMusic, true);
	}
	
	/// <summary>
	/// Like the menu choice, but TargetSection "Stats" is set so that the menu scene can open on
	/// that section.
	/// </summary>
	private void GameOverMessageController_StatsSelected(object sender, System.EventArgs eventArgs) 
	{
		SceneNavigationEventArgs args = new SceneNavigationEventArgs(); 
		args.SceneToLoad = Scene.MenuScene;
		args.DismissedScene = Scene.GameScene;
		args.TargetSection = "Stats";
		SceneAudioController.StopMusicAudio();
		OnSceneDismissed(args);					
	}
	
	/// <summary>
	/// The store is refreshed for the level and its locks checked again after each purchase.
	/// </summary>
	private void StoreController_ItemPurchased(object sender, ItemPurchasedEventArgs eventArgs) 
	{
		_inventoryController.AddInventoryItem(eventArgs.PurchasedItem);
		_storeController.UpdateStoreForLevel();
		_storeController.checkLock();
	}
	
	/// <summary>
	/// The weapon type is read before UseCurrentWeapon runs, so the item removed from the inventory
	/// is the one in use when attack was pressed, whatever that call does to CurrentWeapon.
	/// </summary>
	public void HUDController_AttackSelected(object sender, System.EventArgs eventArgs)
	{
	    InventoryItemType consumedWeapon = _gameController.GameState.CurrentWeapon.ItemType;
		_gameController.UseCurrentWeapon ();
		_inventoryController.RemoveInventoryItem(consumedWeapon);
	}
	
	public void HUDController_JumpSelected(object sender, System.EventArgs args)
	{
	  _gameController.JumpSelected();
	}
	
	public event SceneDismissedEventHandler SceneDismissed;
}
