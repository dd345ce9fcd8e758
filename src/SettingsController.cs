/*
 * Drives the settings screen. When shown, it fills three sliders from the stored settings. It
 * records slider changes into an in-memory copy and passes volume changes to the audio controller
 * at once. On close, it saves that copy and raises ScreenDismissed. A reset flow shows a
 * confirmation alert and locks the reset and close buttons while the alert is up; on approval it
 * writes default settings and a wiped game state through PersistenceManager. The fields
 * _settingsData and _isActive are shared by all handlers, and DisplaySettings must run before the
 * change handlers do anything.
 */
using UnityEngine;

public class SettingsController : MonoBehaviour {
	
	public AudioController _audioController;
	public GameObject SettingsMenu;
	public UISlider SFXVolumeSlider;
	public UISlider MusicVolumeSlider;
	public UISlider SensitivitySlider;
	public GameObject ResetAlert;
	public UIActionBtn ResetButton;
	public UIButton CloseButton;
	
	/// <summary>
	/// Null until DisplaySettings loads it. The change handlers touch it only while _isActive is
	/// true, and _isActive is set only after that load.
	/// </summary>
	private SettingsData _settingsData;
	private bool _isActive;
	
	// Use this for initialization
	void Start () {
		// Moves the close button to a hand-picked spot for each listed screen resolution; any
		// other size keeps the button's existing placement.
		if(Screen.width == 480 && Screen.height == 320){
			EZScreenPlacement cbPlacement = (EZScreenPlacement)CloseButton.GetComponent(typeof(EZScreenPlacement));
			cbPlacement.rectRelativeTo.relativeRectangle = new Rect(430f,-20f,10f,10f);
			cbPlacement.PositionOnScreen();
		}else if(Screen.width == 1024 && Screen.height == 768){
			EZScreenPlacement cbPlacement = (EZScreenPlacement)CloseButton.GetComponent(typeof(EZScreenPlacement));
			cbPlacement.rectRelativeTo.relativeRectangle = new Rect(950f,-40f,10f,10f);
			cbPlacement.PositionOnScreen();	
		}else if(Screen.width == 2048 && Screen.height == 1536){
			EZScreenPlacement cbPlacement = (EZScreenPlacement)CloseButton.GetComponent(typeof(EZScreenPlacement));
			cbPlacement.rectRelativeTo.relativeRectangle = new Rect(1900f,-80f,10f,10f);
			cbPlacement.PositionOnScreen();
		}else if(Screen.width == 1136 && Screen.height == 640){//IPhone 5 Landscape
			EZScreenPlacement cbPlacement = (EZScreenPlacement)CloseButton.GetComponent(typeof(EZScreenPlacement));
			cbPlacement.rectRelativeTo.relativeRectangle = new Rect(1050f,-30f,10f,10f);
			cbPlacement.PositionOnScreen();	
		}else if(Screen.width == 854 && Screen.height == 480){
			EZScreenPlacement cbPlacement = (EZScreenPlacement)CloseButton.GetComponent(typeof(EZScreenPlacement));
			cbPlacement.rectRelativeTo.relativeRectangle = new Rect(800f,-20f,10f,10f);
			cbPlacement.PositionOnScreen();	
		}else if(Screen.width == 800 && Screen.height == 480){
			EZScreenPlacement cbPlacement = (EZScreenPlacement)CloseButton.GetComponent(typeof(EZScreenPlacement));
			cbPlacement.rectRelativeTo.relativeRectangle = new Rect(746f,-20f,10f,10f);
			cbPlacement.PositionOnScreen();	
		}else if(Screen.width == 1280 && Screen.height == 720){
			EZScreenPlacement cbPlacement = (EZScreenPlacement)CloseButton.GetComponent(typeof(EZScreenPlacement));
			cbPlacement.rectRelativeTo.relativeRectangle = new Rect(1200f,-30f,10f,10f);
			cbPlacement.PositionOnScreen();	
		}
		// The menu starts hidden; DisplaySettings shows it.
		SettingsMenu.SetActiveRecursively(false);	
		// Looked up at start, replacing any value assigned to the public field.
		_audioController = (AudioController) FindObjectOfType(typeof(AudioController));
	}
	
	public event ScreenDismissedEventHandler ScreenDismissed;

	protected void OnScreenDismissed(ScreenDismissedEventArgs eventArgs) 
	{
		// Raising is skipped when nothing has subscribed or eventArgs is null.
		if(eventArgs!= null && ScreenDismissed != null){
			ScreenDismissed(this,eventArgs);
		}
	}
	
	public void DisplaySettings()
	{
		_settingsData = PersistenceManager.GetSettings();
		
		SFXVolumeSlider.Value = _settingsData.SFXVolume;
		MusicVolumeSlider.Value = _settingsData.MusicVolume;
		SensitivitySlider.Value = _settingsData.Sensitivity;
		// Set after the sliders are filled, so a change handler run by those assignments is
		// ignored and cannot write into _settingsData.
		_isActive = true;
		
		SettingsMenu.SetActiveRecursively(true);
	}
	
	public void HideSettings()
	{		
		_isActive = false;
		
		SettingsMenu.SetActiveRecursively(false);
	}
	
	void ResetGameButtonSelected()
	{
		_audioController.PlaySound(AudioClipItem.ButtonClick);
		
		// Shows the confirmation alert and locks Reset and Close until ResetApproved or
		// ResetCancelled enables them again.
		ResetAlert.SetActiveRecursively(true);
		ResetButton.controlIsEnabled = false;
		CloseButton.controlIsEnabled = false;
	}
	
	void CloseButtonSelected()
	{
		// Stops the change handlers but does not hide SettingsMenu; hiding is left to HideSettings
		// or the ScreenDismissed handler.
		_isActive = false;
		
		// Saves the edited copy. If DisplaySettings never ran, the copy is null and SaveSettings
		// writes nothing.
		PersistenceManager.SaveSettings(_settingsData);
		
		ScreenDismissedEventArgs eventArgs = new ScreenDismissedEventArgs();
		eventArgs.DismissedScreen = ScreenType.SettingsScreen;
		
		OnScreenDismissed(eventArgs);
		_audioController.PlaySound(AudioClipItem.ButtonClick);
	}
	
	void MusicVolumeChanged()
	{
		if(_isActive){
			_settingsData.MusicVolume = MusicVolumeSlider.Value;
		
		 	// Unity's object truth test skips the call when the audio controller is missing or
		 	// destroyed.
		 	if(_audioController){
				_audioController.SetMusicVolume(MusicVolumeSlider.Value);
			}
		}
	}
	
	void SFXVolumeChanged()
	{
		if(_isActive){
			_settingsData.SFXVolume = SFXVolumeSlider.Value;
		
		 	if(_audioController){
				_audioController.SetSFXVolume(SFXVolumeSlider.Value);
			}
		}
	}
	
	void SensitivityChanged()
	{
		if(_isActive){
			_settingsData.Sensitivity = SensitivitySlider.Value;
		}
	}
	
	void ResetApproved()
	{
		
		_audioController.PlaySound(AudioClipItem.ButtonClick);
	 	
		// The default for all three settings is 0.5, written to the sliders, the store and the
		// audio controller.
		MusicVolumeSlider.Value = 0.5f;
		SensitivitySlider.Value = 0.5f;
		SFXVolumeSlider.Value = 0.5f;
		
		SettingsData s = new SettingsData();
		s.MusicVolume = 0.5f;
		s.Sensitivity = 0.5f;
		s.SFXVolume = 0.5f;
		PersistenceManager.SaveSettings(s);
		_audioController.ResetVolume(s);
		
		// Starts from the saved state rather than a fresh one, so any field not reset below keeps
		// its saved value.
		GameState gs = PersistenceManager.LoadGameState();
		
		gs.LevelCompleted = 0;
		gs.DinoBonesTotal = 100000;
		gs.CumulativeLevelStats.NumberOfKills = 0;
		gs.CumulativeLevelStats.TimeTaken = 0;
		gs.CumulativeLevelStats.Accuracy = 0;
		gs.CumulativeLevelStats.Stealth = 0;
		gs.CumulativeLevelStats.Points = 0;
		gs.CumulativeLevelStats.Rating = 0;
		// The club goes to 1 and every other item to 0. For example, a save with 5 rocks and 2
		// bows reloads as club 1, rocks 0 and bows 0.
		for(int i=0;i<gs.Inventory.Length;i++)
		{
			
			
			switch(gs.Inventory[i].ItemType){
				case InventoryItemType.Club:
					gs.Inventory[i].Count = 1;
					break;
				case InventoryItemType.Rock:
				case InventoryItemType.Spear:
				case InventoryItemType.HealingHerb:
				case InventoryItemType.ScentKiller:
				case InventoryItemType.Bow:
				case InventoryItemType.RageArrow:
				case InventoryItemType.RagePremiumFireTipArrow:
				case InventoryItemType.RageBroadHeadTipArrow:
					gs.Inventory[i].Count = 0;
					break;					
			}
			
		}
				
		// Saving goes through SaveGameState, which also forces slot 0's count to 1.
		PersistenceManager.SaveGameState(gs);
		
		ResetAlert.SetActiveRecursively(false);
		ResetButton.controlIsEnabled = true;
		CloseButton.controlIsEnabled = true;
		
	}
	
	void ResetCancelled()
	{
		
		_audioController.PlaySound(AudioClipItem.ButtonClick);
	 	
		ResetAlert.SetActiveRecursively(false);
		ResetButton.controlIsEnabled = true;
		CloseButton.controlIsEnabled = true;
	}
}
