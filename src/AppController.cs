/*
 * Persists across scene loads and drives navigation between the splash, menu, transition and game
 * scenes. Each scene's controller raises SceneDismissed, and this class answers by loading the
 * next level. Leaving the menu or the game always passes through the transition scene, and
 * _nextSceneToLoad remembers where to go after it. When a level loads, OnLevelWasLoaded finds that
 * scene's controller by level index and subscribes to it. If the game asks for the "Stats"
 * section, a flag makes the menu open its stats view after a delay.
 */
using System.Collections;
using UnityEngine;

public class AppController : MonoBehaviour
{
    public SplashSceneController SplashController;

    private MenuSceneController _menuSceneController;
    private TransitionSceneController _transitionSceneController;
    private GameController _gameController;
    private GameSceneController _gameSceneController;
    private Scene _nextSceneToLoad;
    private bool _showStats;

    
    void Awake()
    {
        // Keeps this object, along with its event subscriptions and navigation state, alive across
        // level loads.
        DontDestroyOnLoad(this);
    }



    // Use this for initialization
    void Start()
    {
        // The splash scene has no case in OnLevelWasLoaded, so its controller is subscribed here
        // through the inspector reference instead.
        SplashController.SceneDismissed += new SceneDismissedEventHandler(SceneDismissed);
    }

    void OnLevelWasLoaded(int level)
    {
        // Cases match build indices: 1 is transition, 2 is menu and 3 is game. Any other index
        // subscribes nothing.
        switch (level)
        {
            case 2:
                 _menuSceneController = (MenuSceneController)FindObjectOfType(typeof(MenuSceneController));
                _menuSceneController.SceneDismissed += new SceneDismissedEventHandler(SceneDismissed);
                DecideMenuScreen();
                break;
            case 1:
                _transitionSceneController = (TransitionSceneController)FindObjectOfType(typeof(TransitionSceneController));
                _transitionSceneController.SceneDismissed += new SceneDismissedEventHandler(SceneDismissed);
                break;
            case 3:
                _gameController = (GameController)FindObjectOfType(typeof(GameController));
                _gameSceneController = (GameSceneController)FindObjectOfType(typeof(GameSceneController));
                _gameSceneController.SceneDismissed += new SceneDismissedEventHandler(SceneDismissed);
                break;
            default:
                break;
        }
    }

    void Update()
    {
        
    }

    void SceneDismissed(object sender, SceneNavigationEventArgs eventArgs)
    {
        switch (eventArgs.DismissedScene)
        {
            case Scene.SplashScene:
                Application.LoadLevel("MenuScene");
                break;

            case Scene.MenuScene:
                _nextSceneToLoad = Scene.GameScene;
                Application.LoadLevel("TransitionScene");
                break;

            case Scene.GameScene:
                _nextSceneToLoad = Scene.MenuScene;
                if (eventArgs.TargetSection == "Stats")
                {
                    _showStats = true;
                }
                Application.LoadLevel("TransitionScene");
                break;

            case Scene.TransitionScene:
                // The transition scene's own dismissal loads whichever scene was queued before it.
                switch (_nextSceneToLoad)
                {
                    case Scene.MenuScene:
                        Application.LoadLevel("MenuScene");
                        break;

                    case Scene.GameScene:
                        Application.LoadLevel("GameScene");
                        break;
                }
                break;
        }
    }

    void DecideMenuScreen()
    {
        _menuSceneController.SetupMenu();
        _menuSceneController.DisplayMenu();

        if (_showStats == true)
        {
            StartCoroutine("DisplayStats");
            // Clearing the flag stops later menu visits, such as after a plain game exit, from
            // reopening the stats view.
            _showStats = false;
        }  
    }

    IEnumerator DisplayStats()
    {
        yield return new WaitForSeconds(4.5f);
        _menuSceneController.StatsMenuItemSelected();
    }
}
