/*
 * Shows the story screen for the level after the last completed one, lets the player page through
 * it with next and previous buttons, and hides it again. Start positions the close, next and
 * previous buttons (and, for some resolutions, the backgrounds) for a fixed list of screen sizes.
 * DisplayStory reads saved progress, picks one index, and uses it to choose the story screen, the
 * panel StoryScreenManager brings in, and the page manager that the next and previous handlers
 * move. Those handlers enable or disable the two buttons depending on whether the page manager
 * could move. CloseButtonSelected hides everything and raises GameScreenDismissed, while HideStory
 * hides without raising it.
 */
using System;
using UnityEngine;

/// <summary>
/// Signature of GameScreenDismissed; the only raise shown passes this controller as sender and
/// EventArgs.Empty.
/// </summary>
public delegate void GameScreenDismissedEventHandler(object sender, EventArgs eventArgs);

/// <summary>
/// DisplayStory must run before CloseButtonSelected or HideStory, because both dereference
/// _currentStoryScreen, which stays null until DisplayStory assigns it.
/// </summary>
public class GameStoryController : MonoBehaviour
{
    ////////////////////////////////////////////////////////////////////////////////////////////////////////
    // 
    // GameStoryController.cs
    // 
    // 
    // PURPOSE:    Controller class responsible for controlling the state and all game objects needed
    //			   to display the level story screens and story pages.
    //
    ////////////////////////////////////////////////////////////////////////////////////////////////////////


    //
    // Public memebers and methods.
    //-----------------------------


    // Contants
    private const int SCREEN_OFFSET = 300;

    // Controllers and Managers
    public AudioController _audioController;

    // Game Objects
    public GameObject[] StoryLevlScreens;
    /// <summary>
    /// Every element is switched on or off together by DisplayBackgroundSprites and
    /// HideBackgroundSprites, so a null entry makes either loop throw.
    /// </summary>
    public GameObject[] BackgroundSprites;
    public Transform GUICamera;

    // Story UI Panel Objects
    public UIPanelManager StoryScreenManager;
    /// <summary>
    /// One page manager per level, chosen by _panelIndex 0 to 4 in DisplayStory; the next and
    /// previous handlers only ever move the chosen one.
    /// </summary>
    public UIPanelManager StoryPageManager1;
    public UIPanelManager StoryPageManager2;
    public UIPanelManager StoryPageManager3;
    public UIPanelManager StoryPageManager4;
    public UIPanelManager StoryPageManager5;

    /// <summary>
    /// Each of these is deactivated when the story for its matching level is displayed; nothing
    /// shown here reactivates them.
    /// </summary>
    public GameObject StoryPage2Level1;
    public GameObject StoryPage2Level2;
    public GameObject StoryPage2Level3;
    public GameObject StoryPage2Level4;
    public GameObject StoryPage2Level5;

    // Story Screen UI Objects
    public UIButton NextButton;
    /// <summary>
    /// The next, previous and close buttons are shown and hidden as a group by
    /// DisplayStoryScreenControls and HideStoryScreenControls.
    /// </summary>
    public UIButton PrevButton;
    public UIButton CloseButton;

    // Screen Background UI Objects
    public PackedSprite Background;
    /// <summary>
    /// Resized only in the 1136x640, 854x480, 800x480, 960x540 and 1280x720 branches of Start.
    /// </summary>
    public PackedSprite GameSceneBackground;

    // Evnet Handlers
    public event GameScreenDismissedEventHandler GameScreenDismissed;



    //
    // Private members and methods.
    //-----------------------------


    // GameStory State Members
    private UIPanel _currentStoryScreenPanel;
    /// <summary>
    /// Null until DisplayStory runs; if _panelIndex falls outside 0 to 4 the switch leaves whatever
    /// value it held before, and the button handlers then only play a sound.
    /// </summary>
    private UIPanelManager _currentStoryPageManager;
    /// <summary>
    /// One-based level to show, one more than the saved LevelCompleted.
    /// </summary>
    private int _gameLevel;
    /// <summary>
    /// Zero-based index shared by StoryLevlScreens, StoryScreenManager's panels and the
    /// page-manager switch. Example: LevelCompleted 2 gives _gameLevel 3 and _panelIndex 2, so the
    /// third screen, panel 2 and StoryPageManager3 are used.
    /// </summary>
    private int _panelIndex;
    private GameObject _currentStoryScreen;

    /// <summary>
    /// Each branch matches one exact width and height pair; any other resolution skips every branch
    /// and keeps the positions and sizes set in the scene.
    /// </summary>
    void Start()
    {
        // Update GUI position to match ScreenSize
        // -- iPhone(s)
        if (Screen.width == 480 && Screen.height == 320)		// iPhone 3GS, 4, 4S (960x640)	
        {
            // GetComponent returns null when the button has no EZScreenPlacement, and the
            // assignment below would then throw, so each of the three buttons must carry one.
            EZScreenPlacement closeButton_placement = (EZScreenPlacement)CloseButton.GetComponent(typeof(EZScreenPlacement));

            // Update Button Position
            closeButton_placement.rectRelativeTo.relativeRectangle = new Rect(450, 290, 10, 10);
            // Called after the rectangle changes so the placement is recomputed from the new
            // values.
            closeButton_placement.PositionOnScreen();

            // Update NextButton Position
            EZScreenPlacement nextButton_placement = (EZScreenPlacement)NextButton.GetComponent(typeof(EZScreenPlacement));

            // Next and previous get the same rectangle in every branch.
            nextButton_placement.rectRelativeTo.relativeRectangle = new Rect(35, 40, 410, 10);
            nextButton_placement.PositionOnScreen();


            // UPdate PrevButton Position
            EZScreenPlacement prevButton_placement = (EZScreenPlacement)PrevButton.GetComponent(typeof(EZScreenPlacement));

            prevButton_placement.rectRelativeTo.relativeRectangle = new Rect(35, 40, 410, 10);
            prevButton_placement.PositionOnScreen();
        }
        // -- iPad(s)
        else if (Screen.width == 1024 && Screen.height == 768)	// iPad 1 (2048x1536)
        {
            EZScreenPlacement closeButton_placement = (EZScreenPlacement)CloseButton.GetComponent(typeof(EZScreenPlacement));

            // Update Button Position
            closeButton_placement.rectRelativeTo.relativeRectangle = new Rect(940, 700, 10, 10);
            closeButton_placement.PositionOnScreen();

            // Update NextButton Position
            EZScreenPlacement nextButton_placement = (EZScreenPlacement)NextButton.GetComponent(typeof(EZScreenPlacement));

            nextButton_placement.rectRelativeTo.relativeRectangle = new Rect(50, 80, 920, 10);
            nextButton_placement.PositionOnScreen();

            // UPdate PrevButton Position
            EZScreenPlacement prevButton_placement = (EZScreenPlacement)PrevButton.GetComponent(typeof(EZScreenPlacement));

            prevButton_placement.rectRelativeTo.relativeRectangle = new Rect(50, 80, 920, 10);
            prevButton_placement.PositionOnScreen();
        }
        else if (Screen.width == 1136 && Screen.height == 640)	// iPhone 5
        {
            EZScreenPlacement closeButton_placement = (EZScreenPlacement)CloseButton.GetComponent(typeof(EZScreenPlacement));

            // Update Button Position
            closeButton_placement.rectRelativeTo.relativeRectangle = new Rect(1040, 580, 10, 10);
            closeButton_placement.PositionOnScreen();

            // Update NextButton Position
            EZScreenPlacement nextButton_placement = (EZScreenPlacement)NextButton.GetComponent(typeof(EZScreenPlacement));

            nextButton_placement.rectRelativeTo.relativeRectangle = new Rect(55, 67, 1020, 10);
            nextButton_placement.PositionOnScreen();

            // UPdate PrevButton Position
            EZScreenPlacement prevButton_placement = (EZScreenPlacement)PrevButton.GetComponent(typeof(EZScreenPlacement));

            prevButton_placement.rectRelativeTo.relativeRectangle = new Rect(55, 67, 1020, 10);
            prevButton_placement.PositionOnScreen();

            // Update Background Position
            Background.SetSize(356, 200);
            GameSceneBackground.SetSize(360, 200);
        }
        else if (Screen.width == 2048 && Screen.height == 1536)	// iPad 3G, iPad 5+
        {
            // Every value here is double the 1024x768 branch: 940 and 700 become 1880 and 1400,
            // and 50, 80, 920 become 100, 160, 1840.
            EZScreenPlacement closeButton_placement = (EZScreenPlacement)CloseButton.GetComponent(typeof(EZScreenPlacement));
            closeButton_placement.rectRelativeTo.relativeRectangle = new Rect(1880, 1400, 10, 10);
            closeButton_placement.PositionOnScreen();

            EZScreenPlacement nextButton_placement = (EZScreenPlacement)NextButton.GetComponent(typeof(EZScreenPlacement));
            nextButton_placement.rectRelativeTo.relativeRectangle = new Rect(100, 160, 1840, 10);
            nextButton_placement.PositionOnScreen();

            EZScreenPlacement prevButton_placement = (EZScreenPlacement)PrevButton.GetComponent(typeof(EZScreenPlacement));
            prevButton_placement.rectRelativeTo.relativeRectangle = new Rect(100, 160, 1840, 10);
            prevButton_placement.PositionOnScreen();
        }
        else if (Screen.width == 854 && Screen.height == 480)	// Google Nexus(One), and others
        {
            EZScreenPlacement closeButton_placement = (EZScreenPlacement)CloseButton.GetComponent(typeof(EZScreenPlacement));

            // Update Button Position
            closeButton_placement.rectRelativeTo.relativeRectangle = new Rect(800, 435, 10, 10);
            closeButton_placement.PositionOnScreen();

            // Update NextButton Position
            EZScreenPlacement nextButton_placement = (EZScreenPlacement)NextButton.GetComponent(typeof(EZScreenPlacement));

            nextButton_placement.rectRelativeTo.relativeRectangle = new Rect(40, 45, 770, 10);
            nextButton_placement.PositionOnScreen();

            // UPdate PrevButton Position
            EZScreenPlacement prevButton_placement = (EZScreenPlacement)PrevButton.GetComponent(typeof(EZScreenPlacement));

            prevButton_placement.rectRelativeTo.relativeRectangle = new Rect(40, 45, 770, 10);
            prevButton_placement.PositionOnScreen();

            // Update Background Position
            Background.SetSize(360, 200);
            GameSceneBackground.SetSize(360, 200);
        }
        else if (Screen.width == 800 && Screen.height == 480)	// Droid
        {
            EZScreenPlacement closeButton_placement = (EZScreenPlacement)CloseButton.GetComponent(typeof(EZScreenPlacement));

            // Update Button Position
            closeButton_placement.rectRelativeTo.relativeRectangle = new Rect(746, 435, 10, 10);
            closeButton_placement.PositionOnScreen();

            // Update NextButton Position
            EZScreenPlacement nextButton_placement = (EZScreenPlacement)NextButton.GetComponent(typeof(EZScreenPlacement));

            nextButton_placement.rectRelativeTo.relativeRectangle = new Rect(40, 45, 716, 10);
            nextButton_placement.PositionOnScreen();

            // UPdate PrevButton Position
            EZScreenPlacement prevButton_placement = (EZScreenPlacement)PrevButton.GetComponent(typeof(EZScreenPlacement));

            prevButton_placement.rectRelativeTo.relativeRectangle = new Rect(40, 45, 716, 10);
            prevButton_placement.PositionOnScreen();

            // Update Background Position
            Background.SetSize(356, 200);
            GameSceneBackground.SetSize(360, 200);
        }
        else if (Screen.width == 960 && Screen.height == 540)	// EVO 3D, Optimus 3D
        {
            EZScreenPlacement closeButton_placement = (EZScreenPlacement)CloseButton.GetComponent(typeof(EZScreenPlacement));

            // Update Button Position
            closeButton_placement.rectRelativeTo.relativeRectangle = new Rect(908, 496, 10, 10);
            closeButton_placement.PositionOnScreen();

            // Update NextButton Position
            EZScreenPlacement nextButton_placement = (EZScreenPlacement)NextButton.GetComponent(typeof(EZScreenPlacement));

            nextButton_placement.rectRelativeTo.relativeRectangle = new Rect(50, 55, 870, 10);
            nextButton_placement.PositionOnScreen();

            // UPdate PrevButton Position
            EZScreenPlacement prevButton_placement = (EZScreenPlacement)PrevButton.GetComponent(typeof(EZScreenPlacement));

            prevButton_placement.rectRelativeTo.relativeRectangle = new Rect(50, 55, 870, 10);
            prevButton_placement.PositionOnScreen();

            // Update Background Position
            Background.SetSize(360, 200);
            GameSceneBackground.SetSize(360, 200);
        }
        else if (Screen.width == 1280 && Screen.height == 720)	// Galaxy Tab II
        {
            EZScreenPlacement closeButton_placement = (EZScreenPlacement)CloseButton.GetComponent(typeof(EZScreenPlacement));

            // Update Button Position
            closeButton_placement.rectRelativeTo.relativeRectangle = new Rect(1210, 660, 10, 10);
            closeButton_placement.PositionOnScreen();

            // Update NextButton Position
            EZScreenPlacement nextButton_placement = (EZScreenPlacement)NextButton.GetComponent(typeof(EZScreenPlacement));

            nextButton_placement.rectRelativeTo.relativeRectangle = new Rect(60, 60, 1160, 10);
            nextButton_placement.PositionOnScreen();

            // UPdate PrevButton Position
            EZScreenPlacement prevButton_placement = (EZScreenPlacement)PrevButton.GetComponent(typeof(EZScreenPlacement));

            prevButton_placement.rectRelativeTo.relativeRectangle = new Rect(60, 60, 1160, 10);
            prevButton_placement.PositionOnScreen();

            // Update Background Position
            Background.SetSize(360, 200);
            GameSceneBackground.SetSize(360, 200);
        }

        // Runs whether or not a branch matched, so the previous button starts unusable.
        PrevButton.controlIsEnabled = false;	// Disable button by default
    }

    #region Public Methods

    /// <summary>
    /// Call order matters: the screen and backgrounds are activated and the controls shown before
    /// the button states are reset and the panel is brought in.
    /// </summary>
    public void DisplayStory()
    {
        // Progress is loaded again on every call, so a level completed since the last display
        // moves the story on.
        GameState gameState = PersistenceManager.LoadGameState();

        _gameLevel = gameState.LevelCompleted + 1;
        _panelIndex = _gameLevel - 1;

        // _panelIndex must be a valid index into StoryLevlScreens, otherwise this throws before
        // anything is shown.
        _currentStoryScreen = StoryLevlScreens[_panelIndex];
        _currentStoryScreen.SetActiveRecursively(true);

        DisplayBackgroundSprites();
        DisplayStoryScreenControls();

        // The buttons are reset on each display because the handlers may have left them in any
        // state from an earlier story.
        NextButton.SetState((int)UIButton.CONTROL_STATE.NORMAL);
        NextButton.controlIsEnabled = true;

        PrevButton.SetState((int)UIButton.CONTROL_STATE.DISABLED);
        PrevButton.controlIsEnabled = false;

        // Bring-in Story.
        StoryScreenManager.gameObject.SetActiveRecursively(true);
        // The same index picks the panel, so the panel order in StoryScreenManager must match
        // StoryLevlScreens.
        StoryScreenManager.BringIn(_panelIndex, UIPanelManager.MENU_DIRECTION.Forwards);

        // Enable Current Story Page Manager
        switch (_panelIndex)
        {
            case 0:

                _currentStoryPageManager = StoryPageManager1;
                StoryPage2Level1.SetActiveRecursively(false);
                break;

            case 1:

                _currentStoryPageManager = StoryPageManager2;
                StoryPage2Level2.SetActiveRecursively(false);
                break;

            case 2:

                _currentStoryPageManager = StoryPageManager3;
                StoryPage2Level3.SetActiveRecursively(false);
                break;

            case 3:

                _currentStoryPageManager = StoryPageManager4;
                StoryPage2Level4.SetActiveRecursively(false);
                break;

            case 4:

                _currentStoryPageManager = StoryPageManager5;
                StoryPage2Level5.SetActiveRecursively(false);
                break;
        }
    }

    /// <summary>
    /// The click sound plays even when no page manager has been chosen.
    /// </summary>
    public void NextButtonSelected()
    {
        // Play SFX.
        _audioController.PlaySound(AudioClipItem.ButtonClick);

        if (_currentStoryPageManager != null)
        {
            // Move screen Forward.
            bool couldMove = _currentStoryPageManager.MoveForward();

            // MoveForward's result decides whether the next button stays usable; a false result
            // greys it out.
            if (couldMove)
            {
                NextButton.controlIsEnabled = true;
                NextButton.SetState((int)UIButton.CONTROL_STATE.NORMAL);
            }
            else
            {
                NextButton.controlIsEnabled = false;
                NextButton.SetState((int)UIButton.CONTROL_STATE.DISABLED);
            }

            // The previous button is re-enabled after every press that reaches here, whether or
            // not the move succeeded.
            PrevButton.controlIsEnabled = true;
            PrevButton.SetState((int)UIButton.CONTROL_STATE.NORMAL);
        }
    }

    /// <summary>
    /// Mirror of NextButtonSelected: MoveBack's result drives the previous button, and the next
    /// button is always re-enabled.
    /// </summary>
    public void PreviousButtonSelected()
    {
        // Play SFX.
        _audioController.PlaySound(AudioClipItem.ButtonClick);

        if (_currentStoryPageManager != null)
        {
            // Move screen Back.
            bool couldMove = _currentStoryPageManager.MoveBack();

            if (couldMove)
            {
                PrevButton.controlIsEnabled = true;
                PrevButton.SetState((int)UIButton.CONTROL_STATE.NORMAL);
            }
            else
            {
                PrevButton.controlIsEnabled = false;
                PrevButton.SetState((int)UIButton.CONTROL_STATE.DISABLED);
            }

            NextButton.controlIsEnabled = true;
            NextButton.SetState((int)UIButton.CONTROL_STATE.NORMAL);
        }
    }

    /// <summary>
    /// Does nothing when there are no subscribers or eventArgs is null.
    /// </summary>
    protected void OnScreenDismissed(EventArgs eventArgs)
    {
        if (GameScreenDismissed != null && eventArgs != null)
            GameScreenDismissed(this, eventArgs);
    }

    #endregion

    #region Callback Methods

    /// <summary>
    /// Hides the current screen, backgrounds and controls like HideStory, but skips the other story
    /// screens and then notifies subscribers.
    /// </summary>
    private void CloseButtonSelected()
    {
        // Play SFX.
        _audioController.PlaySound(AudioClipItem.ButtonClick);

        _currentStoryScreen.SetActiveRecursively(false);
        HideBackgroundSprites();
        HideStoryScreenControls();

        OnScreenDismissed(EventArgs.Empty);
    }

    #endregion


    #region Public Methods

    /// <summary>
    /// Hides without raising GameScreenDismissed, so subscribers are not told.
    /// </summary>
    public void HideStory()
    {
        _currentStoryScreen.SetActiveRecursively(false);

        foreach (GameObject storyScreen in StoryLevlScreens)
        {
            // Skips screens that are already inactive, so the current screen deactivated above is
            // not touched twice.
            if (storyScreen.active)
                storyScreen.SetActiveRecursively(false);
        }

        HideBackgroundSprites();
        HideStoryScreenControls();
    }


    /// <summary>
    /// Deactivates the whole button objects, not just their enabled flag, so
    /// DisplayStoryScreenControls must run before they can be seen again.
    /// </summary>
    public void HideStoryScreenControls()
    {
        NextButton.gameObject.SetActiveRecursively(false);
        PrevButton.gameObject.SetActiveRecursively(false);
        CloseButton.gameObject.SetActiveRecursively(false);
    }

    public void DisplayStoryScreenControls()
    {
        NextButton.gameObject.SetActiveRecursively(true);
        PrevButton.gameObject.SetActiveRecursively(true);
        CloseButton.gameObject.SetActiveRecursively(true);
    }


    /// <summary>
    /// DisplayStory calls this together with DisplayStoryScreenControls each time a story is shown.
    /// </summary>
    public void DisplayBackgroundSprites()
    {
        foreach (GameObject background in BackgroundSprites)
        {
            background.SetActiveRecursively(true);
        }
    }

    /// <summary>
    /// Called by both CloseButtonSelected and HideStory.
    /// </summary>
    public void HideBackgroundSprites()
    {
        foreach (GameObject background in BackgroundSprites)
        {
            background.SetActiveRecursively(false);
        }
    }

    #endregion
}
