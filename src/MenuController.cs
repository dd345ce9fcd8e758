/*
 * Runs the main menu's four buttons. Each selection plays a click, disables the buttons and raises
 * MenuItemSelected with the chosen item. The scene controller acts on the selection and re-enables
 * the buttons through EnableUI or ShowMainMenu. Once five levels are completed, Play shows a
 * message instead of raising the event.
 */
using UnityEngine;

public class MenuController  :MonoBehaviour{
    #region PublicMembers
    public GameObject MainMenu;
    public PackedSprite SceneBackground;
    public SimpleSprite SmallFernSprite;
    public UIButton SettingsButton;
    public UIButton HelpButton;
    public UIButton StatsButton;
    public UIButton PlayButton;
    public AudioController _audioController;
	public MessageBoxController _resetGameMessageBoxController;
    #endregion PublicMembers
    #region PublicEvents
    public event MenuItemSelectedEventHandler MenuItemSelected;
    #endregion PublicEvents

    #region MonoBehaviours
    /// <summary>
    /// At these wider resolutions the background and small fern sprite are set to a width of 29;
    /// other sizes, such as 1024x768, keep their widths from the scene.
    /// </summary>
    void Start() {
        if (Screen.width == 1280 && Screen.height == 720 ||
            Screen.width == 854 && Screen.height == 480 ||
            Screen.width == 800 && Screen.height == 480 ||
            Screen.width == 960 && Screen.height == 540 ||
            Screen.width == 1136 && Screen.height == 640) 
		{
            SceneBackground.width = 29f;
            SmallFernSprite.width = 29f;
        }
	}

    void Update() {
    }
	#endregion MonoBehaviours
    #region Methods
    public void DisableUI() {
        SettingsButton.controlIsEnabled = false;
        HelpButton.controlIsEnabled = false;
        StatsButton.controlIsEnabled = false;
        PlayButton.controlIsEnabled = false;
    } 

    public void EnableUI() {
        SettingsButton.controlIsEnabled = true;
        HelpButton.controlIsEnabled = true;
        StatsButton.controlIsEnabled = true;
        PlayButton.controlIsEnabled = true;
    }


    /// <summary>
    /// With LevelCompleted at 5 or more, the message box appears and the buttons stay enabled,
    /// because DisableUI is reached only on the other branch. Five is also the level count that the
    /// stats bar divides by.
    /// </summary>
    void PlayMenuItemSelected() {
        _audioController.PlaySound(AudioClipItem.ButtonClick);
        GameState savedState = PersistenceManager.LoadGameState();
        if (savedState.LevelCompleted >= 5) {
			_resetGameMessageBoxController.ShowMessage(string.Empty, "Reset the game in settings to Play Again", DialogType.OK);
		}else {
            DisableUI();
            MenuItemSelectedEventArgs eventArgs = new MenuItemSelectedEventArgs();
            eventArgs.SelectedMenuItem = MenuItemType.Play;
            OnMenuItemSelected(eventArgs);
        }
    }

    /// <summary>
    /// Disabling before the event is raised blocks further selections until the sub-screen is
    /// dismissed and EnableUI runs.
    /// </summary>
    void SettingsMenuItemSelected() {
        _audioController.PlaySound(AudioClipItem.ButtonClick);
        DisableUI();
        MenuItemSelectedEventArgs eventArgs = new MenuItemSelectedEventArgs();
        eventArgs.SelectedMenuItem = MenuItemType.Settings;
        OnMenuItemSelected(eventArgs);
    }

    public void StatsMenuItemSelected() {
        _audioController.PlaySound(AudioClipItem.ButtonClick);
        DisableUI();
        MenuItemSelectedEventArgs eventArgs = new MenuItemSelectedEventArgs();
        eventArgs.SelectedMenuItem = MenuItemType.Stats;
        OnMenuItemSelected(eventArgs);
    }

    void HelpMenuItemSelected() {
        _audioController.PlaySound(AudioClipItem.ButtonClick);
        DisableUI();
        MenuItemSelectedEventArgs eventArgs = new MenuItemSelectedEventArgs();
        eventArgs.SelectedMenuItem = MenuItemType.HelpPages;
        OnMenuItemSelected(eventArgs);
    }

    /// <summary>
    /// Skips the event when nothing is subscribed or the arguments are null.
    /// </summary>
    protected void OnMenuItemSelected(MenuItemSelectedEventArgs eventArgs) {
        if (eventArgs != null && MenuItemSelected != null) {
            MenuItemSelected(this, eventArgs);
        }
    }

    public void ShowMainMenu() {
        EnableUI();
        MainMenu.SetActiveRecursively(true);
    }
    #endregion Methods
}
