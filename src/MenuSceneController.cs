/*
 * Coordinates the menu scene. It listens for MenuController selections and for dismissals from the
 * settings, help and stats screens, and moves SceneItems between positions with named iTween
 * events. A selection shows one sub-screen, hides the other two and plays MoveToSubMenu. A
 * dismissal plays MoveToMainMenu and, two seconds later, hides that screen and re-enables the
 * menu. Play instead moves the items to their start position, shows the loading text and raises
 * SceneDismissed asking for the game scene.
 */
using UnityEngine;
using System.Collections;
	public class MenuSceneController :MonoBehaviour {
    #region PublicMembers
    public GameObject LoadingText;
    public GameObject SceneItems;

    public UIButton SettingsButton;
    public UIButton HelpButton;
    public UIButton StatsButton;
    public UIButton PlayButton;

    public SimpleSprite FernSpriteAnimatedRight;
    public SimpleSprite FernSpriteAnimatedLeft;

    public PackedSprite SceneBackground;

    public SettingsController _settingsController;
    public HelpController _helpController;
    public GameStatsController _gameStatsController;
	public MenuController _menuController;
	
	public AudioController AudioController;

    #endregion PublicMembers
    #region PrivateMembers
    /// <summary>
    /// True from the Play selection until just before SceneDismissed is raised; while it is set,
    /// sub-menu selections skip their move tween.
    /// </summary>
    bool _gameLoading;
    #endregion PrivateMembers
    #region PublicEvents
    public event SceneDismissedEventHandler SceneDismissed;
    #endregion PublicEvents
    #region MonoBehaviours
    /// <summary>
    /// Both 480-high sizes narrow the background. The handlers are attached here, and DisplayStats
    /// later reattaches them without doubling them.
    /// </summary>
    void Start() {
        if (Screen.width == 854 && Screen.height == 480){
            SceneBackground.SetSize(28.5f,SceneBackground.height);
            
        }
        else if (Screen.width == 800 && Screen.height == 480){
            SceneBackground.SetSize(26.7f,SceneBackground.height);
        }

        LoadingText.SetActiveRecursively(false);
		
        _settingsController.ScreenDismissed += new ScreenDismissedEventHandler(ScreenDismissed);
        _helpController.ScreenDismissed += new ScreenDismissedEventHandler(ScreenDismissed);
        _gameStatsController.ScreenDismissed += new ScreenDismissedEventHandler(ScreenDismissed);
        _menuController.MenuItemSelected += new MenuItemSelectedEventHandler(MenuController_MenuItemSelected);
        
        FernSpriteAnimatedRight.animation["FernAnimation"].wrapMode = WrapMode.Loop;
        FernSpriteAnimatedLeft.animation["FernAnimation"].wrapMode = WrapMode.Loop;
        SettingsData settingsData = PersistenceManager.GetSettings();
        this.AudioController.SetSFXVolume (settingsData.SFXVolume);
        this.AudioController.SetMusicVolume (settingsData.MusicVolume);
        this.AudioController.PlayMusicAudioClip (AudioClipItem.MenuMusic, true);
        _gameLoading = false;
    }

    /// <summary>
    /// Restarts the menu music and shows the main menu. DisplayMainMenu enables the buttons at once
    /// but waits three seconds before playing MoveToMainMenu.
    /// </summary>
    public void DisplayMenu() {
        this.AudioController.PlayMusicAudioClip (AudioClipItem.MenuMusic, true);
        StartCoroutine("DisplayMainMenu");
    }

    IEnumerator DisplayMainMenu() {
		
        if (_menuController == null) {
            _menuController.MenuItemSelected += new MenuItemSelectedEventHandler(MenuController_MenuItemSelected);
        }

        _menuController.ShowMainMenu();
        yield return new WaitForSeconds(3f);
        iTweenEvent.GetEvent(SceneItems, "MoveToMainMenu").Play();
    }


    void PlayMenuItemSelected() {
        _gameLoading = true; 
        StartCoroutine("DismissSceneWithDelay");
    }

    /// <summary>
    /// Hiding the other two screens first leaves the settings screen as the only one of the three
    /// shown, whichever was open before.
    /// </summary>
    void SettingsMenuItemSelected() {
        _gameStatsController.HideStats();
        _helpController.HideHelp();
        _settingsController.DisplaySettings();
        if(!_gameLoading){
            iTweenEvent.GetEvent(SceneItems, "MoveToSubMenu").Play();
        }
    }

    public void StatsMenuItemSelected() {
        _settingsController.HideSettings();
        _helpController.HideHelp();
        _gameStatsController.DisplayStats();
        if(!_gameLoading){
            iTweenEvent.GetEvent(SceneItems, "MoveToSubMenu").Play();
        }
    }

    void HelpMenuItemSelected() {
        _settingsController.HideSettings();
        _gameStatsController.HideStats();
        _helpController.DisplayHelp();
        if(!_gameLoading){
            iTweenEvent.GetEvent(SceneItems, "MoveToSubMenu").Play();
        }
    }
    #endregion MonoBehaviours
    #region Methods
    /// <summary>
    /// Moves the items back at once but hides the screen two seconds later, so it stays visible
    /// during the move.
    /// </summary>
    void ScreenDismissed(object sender, ScreenDismissedEventArgs eventArgs) {
        iTweenEvent.GetEvent(SceneItems, "MoveToMainMenu").Play();
        StartCoroutine(HideSubMenu(eventArgs.DismissedScreen));
    }

    /// <summary>
    /// Screen types other than the three listed hide nothing, yet the menu is still re-enabled. The
    /// buttons that MenuController's selection handlers disabled come back here.
    /// </summary>
    IEnumerator HideSubMenu(ScreenType screenToDismiss) {
        yield return new WaitForSeconds(2f);
        switch (screenToDismiss) {
            case ScreenType.HelpScreen:
                _helpController.HideHelp();
                break;
            case ScreenType.SettingsScreen:
                _settingsController.HideSettings();
                break;
            case ScreenType.StatsScreen:
                _gameStatsController.HideStats();
                break;
        }
        _menuController.EnableUI();
    }

    protected void OnSceneDismissed(SceneNavigationEventArgs eventArgs) {
        if (SceneDismissed != null) {
            SceneDismissed(this, eventArgs);
        }
    }

    /// <summary>
    /// The start-position move begins first; the loading text appears after 0.5 s, and a further
    /// 0.1 s passes before _gameLoading is cleared and the switch from MenuScene to GameScene is
    /// requested.
    /// </summary>
    IEnumerator DismissSceneWithDelay() {
        iTweenEvent.GetEvent(SceneItems, "MoveToStartPosition").Play();
        yield return new WaitForSeconds(0.5f);
        LoadingText.SetActiveRecursively(true);
        yield return new WaitForSeconds(0.1f);
        _gameLoading = false;
        SceneNavigationEventArgs eventArgs = new SceneNavigationEventArgs();
        eventArgs.DismissedScene = Scene.MenuScene;
        eventArgs.SceneToLoad = Scene.GameScene;
        OnSceneDismissed(eventArgs);
    }

    /// <summary>
    /// Opens the stats screen directly instead of through a menu selection: it disables the menu,
    /// shows the stats and plays MoveToSubMenu. Closing the stats then returns through the usual
    /// ScreenDismissed path. Removing a newly created delegate works because delegates compare
    /// equal when their target and method match.
    /// </summary>
    public void DisplayStats() {
        // Dropped first, so that a call after Start, or a second call, subscribes each handler once.
        _settingsController.ScreenDismissed -= new ScreenDismissedEventHandler(ScreenDismissed);
        _helpController.ScreenDismissed -= new ScreenDismissedEventHandler(ScreenDismissed);
        _gameStatsController.ScreenDismissed -= new ScreenDismissedEventHandler(ScreenDismissed);
        _menuController.MenuItemSelected -= new MenuItemSelectedEventHandler(MenuController_MenuItemSelected);
        _settingsController.ScreenDismissed += new ScreenDismissedEventHandler(ScreenDismissed);
        _helpController.ScreenDismissed += new ScreenDismissedEventHandler(ScreenDismissed);
        _gameStatsController.ScreenDismissed += new ScreenDismissedEventHandler(ScreenDismissed);
		_menuController.MenuItemSelected += new MenuItemSelectedEventHandler(MenuController_MenuItemSelected);
        _menuController.DisableUI();
        _gameStatsController.DisplayStats();
        iTweenEvent.GetEvent(SceneItems, "MoveToSubMenu").Play();
    }

    /// <summary>
    /// Routes each menu item to its handler; item types that are not listed are ignored.
    /// </summary>
    public void MenuController_MenuItemSelected(object sender, MenuItemSelectedEventArgs eventArgs) {

        switch (eventArgs.SelectedMenuItem) {

            case MenuItemType.HelpPages:
                HelpMenuItemSelected();
                break;
            case MenuItemType.Play:
                PlayMenuItemSelected();
                break;

            case MenuItemType.Settings:
                SettingsMenuItemSelected();
                break;

            case MenuItemType.Stats:
                StatsMenuItemSelected();
                break;
        }
    }

    /// <summary>
    /// Reapplies the saved volumes without restarting the music that is already playing.
    /// </summary>
    public void SetupMenu(){
       SettingsData settingsData = PersistenceManager.GetSettings();
        this.AudioController.SetSFXVolume (settingsData.SFXVolume);
        this.AudioController.SetMusicVolume (settingsData.MusicVolume);
    }


    #endregion Methods
}
