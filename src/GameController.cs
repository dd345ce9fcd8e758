/*
 * Runs one play session of a five-level game. It loads the saved GameState, spawns the player,
 * dinosaurs, herbs and stones, and on the last level also the cave man, cave woman, traps and
 * bridge. It then relays input, weapon, damage and death events between the player, enemies,
 * camera and HUD. StartGame or RestartGame must run before play, because they build the enemy
 * arrays that most handlers walk. Dinosaur kills add bones toward a per-level goal; reaching it
 * folds the level's accuracy, stealth, time and kill share into cumulative stats and raises
 * LevelCompleted after a delay. Player death and the level-5 boss outcomes raise GameCompleted
 * instead.
 */
using UnityEngine;
using System;
using System.Collections;

public class GameController : MonoBehaviour {

	public	Vector3			DinoToPlayerOffset;

    public	GameStoryController _gameStoryController;
	public	HUDController	_hudController;

    /// <summary>
    /// One controller per dinosaur spawn point of the current level, rebuilt by SpawnDinosaurs; the
    /// scent-killer, death and kill handlers walk it directly, so they depend on a spawn having run
    /// first.
    /// </summary>
    private DinosaurController[] _dinosaurControllers;
    /// <summary>
    /// Assigned only when level 5 spawns the cave man; other members reach it on level-5 paths,
    /// usually behind a LevelCompleted == 4 or null check.
    /// </summary>
    private EvilCaveManController _evilCaveManController;
    /// <summary>
    /// Assigned only when level 5 spawns the cave woman, and used on the same level-5 paths as the
    /// cave man controller.
    /// </summary>
    private CaveWomanController _caveWomanController;
	private WeaponController _weaponController;
	public	InputController	_inputController;
	public	PlayerController _playerController;
	public	CharacterController _character;
	public	CameraController _gameCameraController;

	public	GameObject		CameraGameObject;
	public	CameraViewType	CameraType;

	public	DinosaurSpawnPoint[] DinosaurSpawnPointLevel1;
	public	DinosaurSpawnPoint[] DinosaurSpawnPointLevel2;
	public	DinosaurSpawnPoint[] DinosaurSpawnPointLevel3;
	public	DinosaurSpawnPoint[] DinosaurSpawnPointLevel4;
	public	DinosaurSpawnPoint[] DinosaurSpawnPointLevel5;
    public  HealingHerbSpawnPoint[] HealingHerbSpawnPointLevel1;
    public  HealingHerbSpawnPoint[] HealingHerbSpawnPointLevel2;
    public  HealingHerbSpawnPoint[] HealingHerbSpawnPointLevel3;
    public  HealingHerbSpawnPoint[] HealingHerbSpawnPointLevel4;
    public  HealingHerbSpawnPoint[] HealingHerbSpawnPointLevel5;
    public  StoneSpawnPoint[] StoneSpawnPointLevel1;
    public  StoneSpawnPoint[] StoneSpawnPointLevel2;
    public  StoneSpawnPoint[] StoneSpawnPointLevel3;
    public  StoneSpawnPoint[] StoneSpawnPointLevel4;
    public  StoneSpawnPoint[] StoneSpawnPointLevel5;
    public  TrapSpawnPoint[] TrapSpawnPoints;
    public  EvilCaveManSpawnPoint EvilCaveManSpawnPoint;
    public  CaveWomenSpawnPoint CaveWomenSpawnPoint;

	/// <summary>
	/// Starts as five empty slots; SpawnPlayer picks among whatever entries the array holds when
	/// play starts.
	/// </summary>
	public	PlayerSpawnPoint[] PlayerSpawnPoints = new PlayerSpawnPoint[5];
	
	public	GameObject	TrexPrefab;
	public	GameObject	VelociPrefab;
	public	GameObject	CompyPrefab;
	public	GameObject	StegoPrefab;
	public	GameObject	PetroPrefab;
    public  GameObject EvilCaveManPrefab;
    public  GameObject CaveWomenPrfab;
    public  GameObject HealingHerbPrefab;
    public  GameObject TrapPrefab;
    public  GameObject StonePrefab;
    public  GameObject BridgeGameObject;
    
	/// <summary>
	/// Each spawn group hangs under one container object, so a respawn can remove the whole
	/// previous group with a single Destroy.
	/// </summary>
	private	GameObject	_dinosaursParentGameObject;
    private GameObject _stonesParentGameObject;
    private GameObject _trapsParentGameObject;
    private GameObject _herbsParentGameObject;
	private	GameObject _evilCaveMan;
    private GameObject _caveWoman;
	private Vector3		_moveVector;
	private Vector3		_rotation;
    private GameState _gameState;
	private	SettingsData	_currentSettings;
    /// <summary>
    /// Keyed by DinosaurController, holding that dinosaur's latest GetStealth result boxed as an
    /// object; CalculateOverallStealth averages the values.
    /// </summary>
    private Hashtable _dinosaurStealthList;
    /// <summary>
    /// Incremented each time a weapon reports it is ready again, so it counts completed uses;
    /// _noOfHits counts landed hits, and accuracy is hits over tries.
    /// </summary>
    private int _noOfTries;
    private int _noOfHits;
    private float _accuracy;
    /// <summary>
    /// Seconds of unpaused play, added in Update; only StartGame sets it back to zero, and
    /// CalculateTimePercentage adds it to the cumulative TimeTaken.
    /// </summary>
    private float _timeSpentInLevel;
	private bool	_isGamePaused;
    /// <summary>
    /// Kills since the last level change; it is added to the cumulative kill count and zeroed when
    /// a level completes, and it also feeds CalculateKillPercentage.
    /// </summary>
    private int _noOfKillsInCurrentLevel;
    /// <summary>
    /// Set to the number of dinosaur spawn points, and used as the denominator of the kill
    /// percentage.
    /// </summary>
    private int _noOfDinosInCurrentLevel;
    /// <summary>
    /// Most recent dinosaur that bit the player; RisePlayerDead uses it to stage the death scene,
    /// and it is cleared when the death is not a dinosaur's doing.
    /// </summary>
    private DinosaurController _lastBitingDino;
    /// <summary>
    /// Parallel to _dinosaurControllers: records which AIs were running before a club finisher, so
    /// ClubDinosaur re-enables only those afterwards.
    /// </summary>
    private bool[] _dinosaurAIStates;
    /// <summary>
    /// Positions in the biting dinosaur's local space where the player's body is placed during the
    /// death scene, one per dinosaur type.
    /// </summary>
    private Vector3 VelociToPlayerOffset = new Vector3(0f, 0f, 2.15f);
    private Vector3 PteroToPlayerOffset = new Vector3(0f, -1.5f, 2.15f);
    private Vector3 StegoToPlayerOffset = new Vector3(2f, 0f, 7.15f);
    private Vector3 CompyToPlayerOffset = new Vector3(-0.1132202f, 0.037901f, 1.340637f);
    private Vector3 TrexToPlayerOffset = new Vector3(1.61596f, 0.204943f, 6.723889f);
    /// <summary>
    /// Euler angles given to the player in the T-Rex death scene; the dinosaur's rotation is zeroed
    /// first, so multiplying by it leaves these angles unchanged.
    /// </summary>
    private Vector3 TrexToPlayerAngleOffset = new Vector3(0f, 191.4326f, 0f);
    /// <summary>
    /// Bones needed to finish each level; GoalPercentage is the current level's bones divided by
    /// the matching goal. On level 5 the goal only drives the HUD figure, because reaching it does
    /// not complete that level.
    /// </summary>
    private float TARGET_GOAL_FOR_LEVEL_1 = 10000f;
    private float TARGET_GOAL_FOR_LEVEL_2 = 25000f;
    private float TARGET_GOAL_FOR_LEVEL_3 = 50000f;
    private float TARGET_GOAL_FOR_LEVEL_4 = 75000f;
    private float TARGET_GOAL_FOR_LEVEL_5 = 10000f;
    /// <summary>
    /// Delays before GameCompleted and LevelCompleted are raised, so the death animations can play
    /// out first.
    /// </summary>
    private float PLAYER_DEATH_ANIMATION_TIME = 3f;// in SECs
    private float DINO_DEATH_ANIMATION_TIME = 4f;// in SECs
    private float _sensitivity = 1f;
    private float _musicVolume = 1f;
    private float _sfxVolume = 1f;
    /// <summary>
    /// Both positions serve the club finisher: where the dinosaur died, and where the player stood
    /// so they can be put back afterwards.
    /// </summary>
    private Vector3 _lastDeadDinosaurPosition = Vector3.zero;
    private Vector3 _playerPositionAtDinosaurDeath = Vector3.zero;
    public GameObject LoadingText;

    public event SceneDismissedEventHandler SceneDismissed;
    public event LevelCompletedEventHandler LevelCompleted;
    public event PlayerDeadEventHandler PlayerDead;
    public event GameCompletedEventHandler GameCompleted;
    public event PlayerPickedItemEventHandler PlayerPickedItem;

    /// <summary>
    /// Size of the scratch buffers that the reload fallback fills with candidate weapons.
    /// </summary>
    private const int INVENTORY_WEAPONS_COUNT = 6;
    private const int HEALTH_VALUE = 75;

	/// <summary>
	/// Start runs once per component, so each subscription is made once and no handler is added
	/// twice across restarts. The loading text is hidden until a scene dismissal shows it.
	/// </summary>
	void Start () 
    {
        LoadingText.SetActiveRecursively(false);
		
        _playerController.ScentKillerModeEntered += new ScentKillerModeEnteredEventHandler (PlayerController_ScentKillerModeEntered);
		_playerController.ScentKillerModeExited += new ScentKillerModeExitedEventHandler (PlayerController_ScentKillerModeExited);
		_playerController.UnderwaterModeEntered += new UnderwaterModeEnteredEventHandler(PlayerController_UnderwaterModeEntered);
		_playerController.UnderwaterModeExited += new UnderwaterModeExitedEventHandler(PlayerController_UnderwaterModeExited);
		_playerController.PlayerDead += new PlayerDeadEventHandler(PlayerController_PlayerDead);
        _playerController.BridgeModeEntered += new BridgeModeEnteredEventHandler(PlayerController_BridgeModeEntered);
        _playerController.BridgeModeExited += new BridgeModeExitedEventHandler(PlayerController_BridgeModeExited);

		// Only the input controller is null-checked; the player controller above must be assigned
		// in the inspector.
		if (_inputController != null) 
        {
			_inputController.PlayerMoved += new PlayerMovedEventHandler (InputController_PlayerMoved);
			_inputController.LookDirectionChanged += new LookDirectionChangedEventHandler (InputController_LookDirectionChanged);
            _inputController.Tapped += new TappedEventHandler(InputController_Tapped);
		}
	}
    protected void OnLevelCompleted(EventArgs eventArgs)
    {
        // The null test skips raising the event when nothing is subscribed; raising an event with
        // no handlers would throw.
        if (LevelCompleted != null)
        {
            LevelCompleted(this, eventArgs);
        }
    }

    protected void OnPlayerPickedItem(PlayerPickedItemEventArgs eventArgs)
    {
        if (PlayerPickedItem != null)
        {
            // The pickup sound plays only when some listener is subscribed, so with no subscriber
            // the pickup is silent.
            _playerController.PlayerAudioController.PlaySound(PlayerSound.PickupObject);
            PlayerPickedItem(this, eventArgs);
        }
    }

    protected void OnGameCompleted(GameCompletedEventArgs eventArgs)
    {
        if (GameCompleted != null)
        {
            GameCompleted(this, eventArgs);
        }
    }

    protected void OnSceneDismissed(SceneNavigationEventArgs eventArgs)
    {
        if (SceneDismissed != null)
        {
            // The coroutine is started by name, and the event itself is raised only after the
            // loading delay.
            StartCoroutine("DismissSceneWithDelay", eventArgs);
        }
    }

    // Async Loading screen
    private IEnumerator DismissSceneWithDelay(SceneNavigationEventArgs eventArgs)
    {
        // Hides the HUD and shows the loading text before the wait, so the text is on screen while
        // the next scene is being prepared.
        _hudController.HideHUD();
        LoadingText.SetActiveRecursively(true); 
        // WaitForSeconds counts scaled time, so while Time.timeScale is 0 this wait, and the
        // dismissal, does not finish.
        yield return new WaitForSeconds(0.7f);
        SceneDismissed(this, eventArgs);
    }

	void Update()
	{
		// Time.deltaTime is already 0 while timeScale is 0; the flag keeps the timer stopped even
		// if time were running during a pause.
		if (!_isGamePaused)
        {
			_timeSpentInLevel+=Time.deltaTime;    
        }
	}

	// PUBLIC METHODS ==========================================================

	public void StartGame()
	{
		// Reset runs first, while _gameState still holds the previous load, because its level-5
		// check reads that state; SetupInitialGameState then reloads it.
		Reset ();

        SetupInitialGameState();

        _timeSpentInLevel = 0f;
	}

    public GameState GameState
    {
        get
        {
            return _gameState;
        }
        set
        {
            _gameState = value;
        }
    }

	public float GetAccuracy()
	{
        // With 4 tries and 3 hits this gives 75. With no tries, 0 / 0 gives NaN, which fails the >
        // 100 test and is returned as is; hits with no tries give infinity, which is clamped to
        // 100.
        _accuracy = ((float)_noOfHits / _noOfTries) * 100;
		if (_accuracy > 100) 
        {
			_accuracy = 100;
		}
		return _accuracy;
	}

    public void SetupInitialGameState()
    {
        // Each call replaces the in-memory state with the stored one, and the same object is
        // handed to the HUD and player, so all three read and write one shared state.
        _gameState = PersistenceManager.LoadGameState();
        _currentSettings = PersistenceManager.GetSettings();

        _hudController.GameState = _gameState;
        _playerController.GameState = _gameState;

        _playerController.Sensitivity = _currentSettings.Sensitivity;

        // LevelCompleted counts finished levels, so a stored 0 plays level 1 and a stored 4 plays
        // level 5, the boss level.
        var curLevel = this.GameState.LevelCompleted + 1;
        
        if (_gameCameraController != null)
        {
            _gameCameraController.SwitchToMode(this.CameraType, true);    
        }

        // The player is placed before enemies spawn, so level 5's cave man receives the player
        // object and runs InitAI with the player already at a spawn point.
        SpawnPlayer();
        SpawnEnemies(curLevel);
        // The bridge object is active on level 5 only, and is switched off for every other level.
        if (curLevel == 5)
        {
            this.BridgeGameObject.SetActiveRecursively(true);
        }
        else
        {
            this.BridgeGameObject.SetActiveRecursively(false);
        }
        SpawnHealingHerb(curLevel);
        SpawnStones(curLevel);
        _inputController.Enable();
        _hudController.HideCrossHair();
        _hudController.UpdateGoalLevel();
        _hudController.UpdateHealthLevel();
        _hudController.EnableAttackButton();
        _hudController.DisplayAttackButton();

        // Volume is applied after spawning, so the newly created dinosaur, cave man and cave woman
        // controllers all receive it.
        SetSfxVolume();
	}

    private void SpawnPlayer()
    {
        // The int overload of Random.Range excludes its upper bound, so the index runs from 0 to
        // Length - 1.
        int randSpawnPointIndex = UnityEngine.Random.Range(0, this.PlayerSpawnPoints.Length);

        // The camera is disabled while the player is moved, then re-enabled and switched to first
        // person with matching controls.
        _gameCameraController.DisableCamera();
        _playerController.Spawn(this.PlayerSpawnPoints[randSpawnPointIndex].Position, this.PlayerSpawnPoints[randSpawnPointIndex].Orientation);
        _playerController.SwitchToWeapon(InventoryItemType.Club);
        // Clearing the flag means a later death counts as a dinosaur kill, unless something sets
        // the flag again.
        _playerController.IsNonDinoDeath = false;
        _hudController.HideAttackButtonForSeconds(1f);
        _gameCameraController.EnableCamera();
        _inputController.SetupControls(CameraViewType.FirstPerson);
        _gameCameraController.SwitchToMode(CameraViewType.FirstPerson, false);
    }

	public void InputController_PlayerMoved(object sender, PlayerMovedEventArgs eventArgs)
	{	
		_playerController.MoveBy (eventArgs.PositionDelta);
	}

	public void InputController_LookDirectionChanged (object sender, LookDirectionChangedEventArgs eventArgs)
	{
		_playerController.OrientBy (eventArgs.LookDirection);
	}

    public void InputController_Tapped (object sender, TapEventArgs eventArgs)
    {
        Vector2 tapPoint = eventArgs.TapPoint;
        Vector3 tapPoint3D = new Vector3(tapPoint.x, tapPoint.y, 0.0f);
        
        // The tap becomes a ray from the game camera through that screen point; only colliders
        // within 5 units count, so items must be picked up from close range.
        Camera cameraComponent = _gameCameraController.CameraGameObject.GetComponent<Camera>();
        Ray cameraRay = cameraComponent.ScreenPointToRay(tapPoint3D);

        RaycastHit hit;
        if (Physics.Raycast(cameraRay, out hit, 5))
        {
            var hitGameObjectTag = hit.collider.gameObject.tag;

            // Only objects tagged Rocks or Herb are pickable; any other hit, or no hit, does
            // nothing.
            if (hitGameObjectTag == "Rocks" || hitGameObjectTag == "Herb")
            {
                var pickEventArgs = new PlayerPickedItemEventArgs();
                if (hitGameObjectTag == "Rocks")
                {
                    pickEventArgs.PickedItemType = InventoryItemType.Rock;
                }
                else if (hitGameObjectTag == "Herb")
                {
                    pickEventArgs.PickedItemType = InventoryItemType.HealingHerb;
                }

                // Unity destroys the object at the end of the frame, so it is gone from the scene
                // once the pickup event has been handled.
                Destroy(hit.collider.gameObject);
                OnPlayerPickedItem(pickEventArgs);
            }
        }
    }

	public void PositionGameCamera()
	{
        // Forces first-person mode with the flag set to true, unlike the false used when spawning.
        _gameCameraController.SwitchToMode(CameraViewType.FirstPerson, true);
	}

	public void ToggleCameraView()
	{
        // Only the input layout changes here, after a 0.75 second delay; the camera mode itself is
        // switched elsewhere.
        StartCoroutine("_ToggleCameraView");
	}

    private IEnumerator _ToggleCameraView()
    {
        yield return new WaitForSeconds(0.75f);
        
        _inputController.SetupControls(this.CameraType);
    }

    public void PauseGame()
	{
        // A timeScale of 0 also freezes every WaitForSeconds coroutine, such as a pending
        // level-completed or death event, until ResumeGame.
        Time.timeScale = 0;
        _inputController.Disable();
        _isGamePaused = true;
	}

	public void ResumeGame()
	{
        Time.timeScale = 1;
        _inputController.Enable();
        _isGamePaused = false;
	}

	public void RestartGame()
	{
        // Restores normal time first, because a restart can be requested from the paused state.
        // Unlike StartGame, it leaves _timeSpentInLevel running.
        Time.timeScale = 1;
		Reset ();

        SetupInitialGameState();
	}

	// INSPECTOR METHODS =======================================================

    public void DinosaurController_Killed (object sender, DinosaurKilledEventArgs eventArgs)
    {
        var bonesAwarded = 0;
        // The goal defaults to level 1's value and is replaced by the level switch below; a level
        // outside 1 to 5 keeps that default.
        float targetGoalforLevel = this.TARGET_GOAL_FOR_LEVEL_1;
        DinosaurController dinoController = (DinosaurController)sender;
        var curLevel = this.GameState.LevelCompleted + 1;

        _playerController.PlayerAudioController.PlaySound (PlayerSound.CollectDinoBones);

        // Only club kills record where the dinosaur died, and only club kills use that position,
        // for the finisher below.
        if (eventArgs.KilledWith == InventoryItemType.Club)
        {
            _lastDeadDinosaurPosition = dinoController.CurrentPosition;
        }

        // Every dinosaur's stealth is refreshed on each kill, so the table holds current values
        // when UpdateStats averages them at level end.
        if (_dinosaurControllers != null)
        {
            foreach (DinosaurController dc in _dinosaurControllers)
            {
                _dinosaurStealthList[dc] = dc.DinoAIController.GetStealth();
            }
        }

        switch (curLevel)
        {
            case 1:
                targetGoalforLevel = this.TARGET_GOAL_FOR_LEVEL_1;
                break;
            case 2:
                targetGoalforLevel = this.TARGET_GOAL_FOR_LEVEL_2;
                break;
            case 3:
                targetGoalforLevel = this.TARGET_GOAL_FOR_LEVEL_3;
                break;
            case 4:
                targetGoalforLevel = this.TARGET_GOAL_FOR_LEVEL_4;
                break;
            case 5:
                targetGoalforLevel = this.TARGET_GOAL_FOR_LEVEL_5;
                break;
        }

        // Bones per type; an unlisted type awards 0 but still counts as a kill.
        switch (dinoController.DinoType)
        {
            case DinosaurType.TRex:
                bonesAwarded = 5000;
                break;
            case DinosaurType.Stegosaurus:
                bonesAwarded = 4000;
                break;
            case DinosaurType.Velociraptor:
                bonesAwarded = 1000;
                break;
            case DinosaurType.Compsognathus:
                bonesAwarded = 250;
                break;
            case DinosaurType.Pterodactyl:
                bonesAwarded = 3000;
                break;
            default:
                break;
        }

        this.GameState.DinoBonesTotal += bonesAwarded;
        this.GameState.DinoBonesCurrentLevel += bonesAwarded;
        // Example on level 1: two T-Rex kills give 10000 bones, 10000 / 10000 * 100 = 100 percent,
        // which completes the level.
        this.GameState.GoalPercentage = (this.GameState.DinoBonesCurrentLevel / targetGoalforLevel) * 100f;
        _hudController.UpdateGoalLevel();
        _noOfKillsInCurrentLevel++;

        // The goal check ignores level 5, which ends only through the cave man or cave woman
        // handlers.
        if (this.GameState.GoalPercentage >= 100 && curLevel != 5)
        {
            foreach (DinosaurController dc in _dinosaurControllers)
            {
                dc.DinoAIController.DisableAI();
            }
            // LevelCompleted is incremented before UpdateStats, because the stat methods treat a
            // value of 1 as the first finished level and size their budgets by it. The kill
            // counter is zeroed only after the stats have read it.
            this.GameState.CumulativeLevelStats.NumberOfKills += _noOfKillsInCurrentLevel;
            this.GameState.LevelCompleted++;
            // Zeroing the current-level bones is also the signal ClubDinosaur checks to tell that
            // a kill finished the level.
            this.GameState.DinoBonesCurrentLevel = 0f;
            this.GameState.GoalPercentage = 0f;
            this.UpdateStats();
            _noOfKillsInCurrentLevel = 0;
            _hudController.HideHUD();
            _hudController.HideButtons();
            _inputController.Disable();
            
            // LevelCompleted is raised after the dinosaur death animation time, not at once.
            StartCoroutine(RiseLevelCompleted(DINO_DEATH_ANIMATION_TIME));
        }

        // The club finisher runs when the club is the equipped weapon, the kill was made with it
        // and the player is alive; it can also run on a level-completing kill, in which case
        // ClubDinosaur stops early.
        if (_gameState.CurrentWeapon.ItemType == InventoryItemType.Club &&
            eventArgs.KilledWith == InventoryItemType.Club && 
			_gameState.Health > 0)
        {
            _playerPositionAtDinosaurDeath = _playerController.PlayerGameObject.transform.position;
            
            // Each AI's on or off state is saved at the matching index before all AIs are
            // disabled, so the finisher is not interrupted by attacks.
            var index = 0;
            foreach (DinosaurController dc in _dinosaurControllers)
            {
                _dinosaurAIStates[index] = dc.DinoAIController._isAIEnabled;
                dc.DinoAIController.DisableAI();
                index++;
            }

            // Collisions are turned off and the player is lifted 1 unit above the carcass, so the
            // character controller does not collide with the body while the third-person club
            // animation plays.
            _playerController.PlayerGameObject.GetComponent<CharacterController>().detectCollisions = false;
            _playerController.PlayerGameObject.transform.position = new Vector3(_lastDeadDinosaurPosition.x, _lastDeadDinosaurPosition.y + 1, _lastDeadDinosaurPosition.z);
            _gameCameraController.SwitchToMode(CameraViewType.ThirdPerson, false);
            _inputController.Disable();
            _hudController.DisableAttackButton ();
            _hudController.HideAttackButton ();
            _hudController.HideButtons();
            // Started by name, passing the dead dinosaur's controller as its single argument.
            StartCoroutine("ClubDinosaur", dinoController);
        }
        
        // Refreshes _accuracy from the current hit and try counts.
        GetAccuracy ();
    }

    public void EvilCaveManController_Killed (object sender, EvilCaveManKilledEventArgs evilCaveManKilledArgs)
    {
        _inputController.Disable();
        _hudController.HideHUD();
        _hudController.HideAttackButton();

        // Beating the cave man finishes level 5, so LevelCompleted becomes 5 before UpdateStats
        // adds level 5's budget and points.
        this.GameState.LevelCompleted++;

        this.UpdateStats();

        var args = new GameCompletedEventArgs();
        args.Reason = Reason.CaveManDead;

        // This raises GameCompleted with CaveManDead as the reason, not LevelCompleted.
        OnGameCompleted(args);
    }

    public void EvilCaveManController_HurtPlayer (object sender, PlayerHurtEventArgs eventArgs)
    {
        // Only club and boulder hits are passed on as damage. Once health is 0, the last biter is
        // cleared, so the death scene is not staged around a dinosaur.
        if (_gameState.Health > 0)
        {
            if (eventArgs.PlayerDamageType == PlayerDamageType.ClubHit)
            {
                 _playerController.SufferDamage(PlayerDamageType.ClubHit);
            }
            else if (eventArgs.PlayerDamageType == PlayerDamageType.BoulderHit)
            {
                 _playerController.SufferDamage(PlayerDamageType.BoulderHit);
            }
        }
        else
        {
            _lastBitingDino = null;
        }

        // The health bar and hurt flash are updated even when no damage was applied.
        _hudController.UpdateHealthLevel ();
        _hudController.ShowHurtFlash();
    }

    public void CaveWomanController_Killed (object sender, CaveWomanKilledEventArgs eventArgs)
    {
        _inputController.Disable();
        _hudController.HideHUD();
        _hudController.HideAttackButton();
        // The game ends with CaveWomanDead; the cave man's AI is stopped, and no stats are updated
        // on this path.
        _caveWomanController.HideHealthBar();
        _evilCaveManController.DisableAI();

        var args = new GameCompletedEventArgs();
        args.Reason = Reason.CaveWomanDead;
        OnGameCompleted(args);
    }
	
	// PRIVATE METHODS =========================================================

	private void SpawnEnemies(int level)
	{
        // Dinosaurs spawn on every level; level 5 adds the cave man, whose player reference must
        // be set before InitAI, then the cave woman and the traps.
        SpawnDinosaurs(level);

        if (level == 5)
        {
            this.SpawnEvilCaveMan();
            _evilCaveManController.PlayerGameObject = _playerController.PlayerGameObject;
            _evilCaveManController.InitAI();
            this.SpawnCaveWoman();
            this.SpawnTraps();
        }
	}

	/// <summary>
	/// Builds the current level's dinosaurs from the level's spawn points, rebuilding every
	/// per-dinosaur array and the stealth table to match, and subscribes this controller to each
	/// dinosaur's events.
	/// </summary>
	private void SpawnDinosaurs(int level)
    {
        int size = 0;

        if (_dinosaursParentGameObject)
        {
			// Destroy takes effect at the end of the frame, so the old dinosaurs linger for that
			// frame beside the new container.
			UnityEngine.Object.Destroy(_dinosaursParentGameObject);	
		}
		
		_dinosaursParentGameObject = new GameObject("DinosaursContainer");

		DinosaurSpawnPoint[] spawnPoints;

        // A level outside 1 to 5 falls back to level 1's spawn points.
        switch (level)
        {
            case 1:
                size = DinosaurSpawnPointLevel1.Length;
                spawnPoints = DinosaurSpawnPointLevel1;
                break;
            case 2:
                size = DinosaurSpawnPointLevel2.Length;
                spawnPoints = DinosaurSpawnPointLevel2;
                break;
            case 3:
                size = DinosaurSpawnPointLevel3.Length;
                spawnPoints = DinosaurSpawnPointLevel3;
                break;
            case 4:
                size = DinosaurSpawnPointLevel4.Length;
                spawnPoints = DinosaurSpawnPointLevel4;
                break;
            case 5:
                size = DinosaurSpawnPointLevel5.Length;
                spawnPoints = DinosaurSpawnPointLevel5;
                break;
            default:
                size = DinosaurSpawnPointLevel1.Length;
                spawnPoints = DinosaurSpawnPointLevel1;
                break;
        }

        // The controller array, saved AI states and stealth table are all sized or filled per
        // spawn point, so index i refers to the same dinosaur in each.
        _noOfDinosInCurrentLevel = size;
		_dinosaurControllers = new DinosaurController[size];
        _dinosaurAIStates = new bool[_noOfDinosInCurrentLevel];
        _dinosaurStealthList = new Hashtable();

		// Each spawn point's DinoType picks the prefab; every instance sits at the spawn position
		// with identity rotation, under the container.
		for(int i=0;i<spawnPoints.Length;i++)
        {
            DinosaurType dinoType = spawnPoints[i].DinoType;

            switch (dinoType)
            {
                case DinosaurType.TRex:

                    GameObject go = (GameObject)Instantiate(TrexPrefab, spawnPoints[i].Position, Quaternion.identity);
			        go.transform.parent = _dinosaursParentGameObject.transform;
                    DinosaurController dinoController = (DinosaurController)go.GetComponent(typeof(DinosaurController));
			        _dinosaurControllers[i] = dinoController;
                    _dinosaurStealthList.Add(dinoController, dinoController.DinoAIController.GetStealth());
                    break;

                case DinosaurType.Velociraptor:

                    go = (GameObject)Instantiate(VelociPrefab, spawnPoints[i].Position, Quaternion.identity);
                    go.transform.parent = _dinosaursParentGameObject.transform;
                    dinoController = (DinosaurController)go.GetComponent(typeof(DinosaurController));
                    _dinosaurControllers[i] = dinoController;
                    _dinosaurStealthList.Add(dinoController, dinoController.DinoAIController.GetStealth());
                    break;

                case DinosaurType.Compsognathus:

                    go = (GameObject)Instantiate(CompyPrefab, spawnPoints[i].Position, Quaternion.identity);
                    go.transform.parent = _dinosaursParentGameObject.transform;
                    dinoController = (DinosaurController)go.GetComponent(typeof(DinosaurController));
                    _dinosaurControllers[i] = dinoController;
                    _dinosaurStealthList.Add(dinoController, dinoController.DinoAIController.GetStealth());
                    break;

                case DinosaurType.Stegosaurus:

                    go = (GameObject)Instantiate(StegoPrefab, spawnPoints[i].Position, Quaternion.identity);
                    go.transform.parent = _dinosaursParentGameObject.transform;
                    dinoController = (DinosaurController)go.GetComponent(typeof(DinosaurController));
                    // Stegosaurus instances start with IsAttacked cleared.
                    dinoController.DinoAIController.IsAttacked = false;
                    _dinosaurControllers[i] = dinoController;
                    _dinosaurStealthList.Add(dinoController, dinoController.DinoAIController.GetStealth());
                    break;

                case DinosaurType.Pterodactyl:
                    go = (GameObject)Instantiate(PetroPrefab, spawnPoints[i].Position, Quaternion.identity);
                    go.transform.parent = _dinosaursParentGameObject.transform;
                    dinoController = (DinosaurController)go.GetComponent(typeof(DinosaurController));
                    _dinosaurControllers[i] = dinoController;
                    _dinosaurStealthList.Add(dinoController, dinoController.DinoAIController.GetStealth());
                    break;

                default:
                    Debug.Log("new Type Dino found !");
                    break;

            }

            // Each dinosaur gets this controller's bite, kill and death handlers, the player's
            // transform as its AI target, and its own CharacterController for movement.
            _dinosaurControllers[i].BitPlayer		+= new BitPlayerEventHandler(DinosaurController_BitPlayer);
            _dinosaurControllers[i].Killed			+= new DinosaurKilledEventHandler(DinosaurController_Killed);
            _dinosaurControllers[i].DinoAIController.Target = _playerController.PlayerGameObject.transform;
            _dinosaurControllers[i].DinoAIController.DinoCharacterController = (CharacterController)_dinosaurControllers[i].GetComponent(typeof(CharacterController));
            _dinosaurControllers[i].DeathStarted += new DinosaurDeathStartedEventHandler(DinosaurController_DeathStarted);
            _dinosaurControllers[i].DeathEnded += new DinosaurDeathEndedEventHandler(DinosaurController_DeathEnded);
		}
	}

    /// <summary>
    /// Replaces the herb group with one herb per spawn point of the level; a level outside 1 to 5
    /// uses level 1's points. Picked herbs come back when a level is set up again.
    /// </summary>
    private void SpawnHealingHerb(int level)
    {
        if (_herbsParentGameObject)
        {
            UnityEngine.Object.Destroy(_herbsParentGameObject);
        }

        _herbsParentGameObject = new GameObject("HealingHerbsContainer");

        HealingHerbSpawnPoint[] spawnPoints;

        switch (level)
        {
            case 1:

                spawnPoints = HealingHerbSpawnPointLevel1;
                break;
            case 2:
                spawnPoints = HealingHerbSpawnPointLevel2;
                break;
            case 3:
                spawnPoints = HealingHerbSpawnPointLevel3;
                break;
            case 4:
                spawnPoints = HealingHerbSpawnPointLevel4;
                break;
            case 5:
                spawnPoints = HealingHerbSpawnPointLevel5;
                break;
            default:
                spawnPoints = HealingHerbSpawnPointLevel1;
                break;
        }

        int length = spawnPoints.Length;

        GameObject go;

        for (int i = 0; i < length; i++)
        {
            go = (GameObject)Instantiate(HealingHerbPrefab, spawnPoints[i].Position, Quaternion.identity);
            go.transform.parent = _herbsParentGameObject.transform;
        }
    }

    /// <summary>
    /// Same pattern as the herbs: the old stone group is destroyed and one stone is placed per
    /// spawn point of the level, falling back to level 1.
    /// </summary>
    private void SpawnStones(int level)
    {
        if (_stonesParentGameObject)
        {
            UnityEngine.Object.Destroy(_stonesParentGameObject);
        }

        _stonesParentGameObject = new GameObject("StonesContainer");

        StoneSpawnPoint[] spawnPoints;

        switch (level)
        {
            case 1:
                spawnPoints = StoneSpawnPointLevel1;
                break;
            case 2:
                spawnPoints = StoneSpawnPointLevel2;
                break;
            case 3:
                spawnPoints = StoneSpawnPointLevel3;
                break;
            case 4:
                spawnPoints = StoneSpawnPointLevel4;
                break;
            case 5:
                spawnPoints = StoneSpawnPointLevel5;
                break;
            default:
                spawnPoints = StoneSpawnPointLevel1;
                break;
        }

        int length = spawnPoints.Length;

        GameObject go;
        for (int i = 0; i < length; i++)
        {
            go = (GameObject)Instantiate(StonePrefab, spawnPoints[i].Position, Quaternion.identity);
            go.transform.parent = _stonesParentGameObject.transform;
        }
    }

    /// <summary>
    /// Traps use one spawn list and are called only for level 5; unlike herbs and stones, each trap
    /// takes its spawn point's orientation.
    /// </summary>
    private void SpawnTraps()
    {
        if (_trapsParentGameObject)
        {
            UnityEngine.Object.Destroy(_trapsParentGameObject);
        }

        _trapsParentGameObject = new GameObject("TrapsContainer");
        int length = this.TrapSpawnPoints.Length;

        GameObject go;
        for (int i = 0; i < length; i++)
        {
            go = (GameObject)Instantiate(TrapPrefab, this.TrapSpawnPoints[i].Position, this.TrapSpawnPoints[i].Orientation);
            go.transform.parent = _trapsParentGameObject.transform;
        }
    }

    /// <summary>
    /// A previous cave man is destroyed before a new one is created, and the Killed and HurtPlayer
    /// subscriptions are made on each new instance.
    /// </summary>
    private void SpawnEvilCaveMan()
    {
        if (_evilCaveMan)
        {
            UnityEngine.Object.Destroy(_evilCaveMan);
        }
        
        _evilCaveMan = (GameObject)Instantiate(this.EvilCaveManPrefab, this.EvilCaveManSpawnPoint.Position, Quaternion.identity);
        _evilCaveManController = _evilCaveMan.GetComponent<EvilCaveManController>();
        _evilCaveManController.Killed += new EvilCaveManKilledEventHandler(this.EvilCaveManController_Killed);
        _evilCaveManController.HurtPlayer += new HurtPlayerEventHandler(this.EvilCaveManController_HurtPlayer);
    }

    /// <summary>
    /// As with the cave man, a previous cave woman is destroyed first, and the Killed subscription
    /// is made on the new instance.
    /// </summary>
    private void SpawnCaveWoman()
    {
        if (_caveWoman)
        {
            UnityEngine.Object.Destroy(_caveWoman);
        }

        _caveWoman = (GameObject)Instantiate(this.CaveWomenPrfab, this.CaveWomenSpawnPoint.Position, Quaternion.identity);
        _caveWomanController = _caveWoman.GetComponent<CaveWomanController>();
        _caveWomanController.Killed += new CaveWomanKilledEventHandler(this.CaveWomanController_Killed);
    }

    public void UseInventoryItem (InventoryItemType inventoryItem)
    {
        // A type not found in the inventory maps to slot 0.
        var selectedItemIndex = GetInventoryIndexFromType (inventoryItem);

	
		switch (inventoryItem) 
        {
			case InventoryItemType.ScentKiller:
				// The spray effect starts here; the player controller's scent-killer events then
				// toggle dinosaur smell through the handlers below.
				_hudController.EnableSprayEffect (true);
                _playerController.UseScentKiller();
				break;
			
            case InventoryItemType.HealingHerb:
                _playerController.UseHealingHerb();
                // A herb can push health past 100, so it is clamped back to 100 before the HUD is
                // redrawn.
                if (_gameState.Health > 100f)
                {
                    _gameState.Health = 100f;
                }

                _hudController.UpdateHealthLevel ();
				break;

			case InventoryItemType.Club:
                // Each weapon case points CurrentWeapon at the inventory slot, so ammo counts stay
                // shared with the inventory. The same first-person camera offset is set for every
                // weapon.
                _gameState.CurrentWeapon = _gameState.Inventory[selectedItemIndex];
                _gameCameraController.CalculateFirstPersonPosition(0.7f, -0.5917f);
                _playerController.SwitchToWeapon(InventoryItemType.Club);
				break;

			case InventoryItemType.Rock:
                _gameState.CurrentWeapon = _gameState.Inventory[selectedItemIndex];
                _gameCameraController.CalculateFirstPersonPosition(0.7f, -0.5917f);
                _playerController.SwitchToWeapon(InventoryItemType.Rock);
				break;

			case InventoryItemType.Spear:
                _gameState.CurrentWeapon = _gameState.Inventory[selectedItemIndex];
                _gameCameraController.CalculateFirstPersonPosition(0.7f, -0.5917f);
                _playerController.SwitchToWeapon(InventoryItemType.Spear);
				break;

            case InventoryItemType.RageArrow:
                _gameState.CurrentWeapon = _gameState.Inventory[selectedItemIndex];
                _gameCameraController.CalculateFirstPersonPosition(0.7f, -0.5917f);
                _playerController.SwitchToWeapon(InventoryItemType.RageArrow);
                break;

            case InventoryItemType.RageBroadHeadTipArrow:
                _gameState.CurrentWeapon = _gameState.Inventory[selectedItemIndex];
                _gameCameraController.CalculateFirstPersonPosition(0.7f, -0.5917f);
                _playerController.SwitchToWeapon(InventoryItemType.RageBroadHeadTipArrow);
                break;
            case InventoryItemType.RagePremiumFireTipArrow:
                _gameState.CurrentWeapon = _gameState.Inventory[selectedItemIndex];
                _gameCameraController.CalculateFirstPersonPosition(0.7f, -0.5917f);
                _playerController.SwitchToWeapon(InventoryItemType.RagePremiumFireTipArrow);
                break;
        }

        // The attack button is hidden for 2 seconds after any item use. The crosshair shows for
        // every weapon except the club, which is aimed at close range.
        _hudController.HideAttackButtonForSeconds(2);
        
        if (_gameState.CurrentWeapon.ItemType != InventoryItemType.Club)
        {
			_hudController.ShowCrossHair();
		} 
        else 
        {
			_hudController.HideCrossHair();
		}
	}
	
    /// <summary>
    /// Entering scent-killer mode turns off smell for every dinosaur; exiting turns it back on. The
    /// loop assumes the dinosaur array exists.
    /// </summary>
    public void PlayerController_ScentKillerModeEntered (object sender, EventArgs eventArgs)
	{
		_hudController.StartScentKillerMode();

		for (int i=0;i<_dinosaurControllers.Length;i++)
        {
			_dinosaurControllers[i].DinoAIController.IsSmellEnabled = false;
		}
	}

	public void PlayerController_ScentKillerModeExited (object sender, EventArgs eventArgs)
	{
		_hudController.StopScentKillerMode();

		for (int i=0;i<_dinosaurControllers.Length;i++) 
        {
			_dinosaurControllers[i].DinoAIController.IsSmellEnabled = true;
		}
	}

	/// <summary>
	/// Underwater, all attack, jump, inventory and action buttons are hidden and the weapon is put
	/// away.
	/// </summary>
	public void PlayerController_UnderwaterModeEntered (object sender, EventArgs eventArgs)
	{
		_hudController.StartUnderwaterMode();
		
        _hudController.DisableAttackButton ();
		_hudController.HideAttackButton ();
		_hudController.HideJumpButton();
		_hudController.HideButtons();
        _hudController.HideInventory();

        // The crosshair is hidden only for weapons that show it; the club never shows it.
        if (_gameState.CurrentWeapon.ItemType != InventoryItemType.Club)
        {
            _hudController.HideCrossHair();
        }
        HideWeapon();
	}

	public void PlayerController_UnderwaterModeExited (object sender, EventArgs eventArgs)
	{
		_hudController.StopUnderwaterMode();

        // When the player surfaces onto the bridge, the bridge layout is restored: jump button on,
        // inventory hidden, attack enabled but hidden, and the weapon stays put away. Off the
        // bridge the full HUD and the weapon come back.
        if (_playerController.IsBridgeModeActive)
        {
            _hudController.HideInventory();
            _hudController.EnableAttackButton();
            _hudController.HideAttackButton();
            _hudController.ShowJumpButton();
        }
        else
        {
            _hudController.ShowInventory();
            _hudController.DisplayAttackButton();
            _hudController.EnableAttackButton();
            _hudController.ShowButtons();

            if (_gameState.CurrentWeapon.ItemType != InventoryItemType.Club)
            {
                _hudController.ShowCrossHair();
            }

            ShowWeapon();
        }
	}

	/// <summary>
	/// On player death the HUD is hidden, the camera orbits, the underwater and scent-killer
	/// overlays are stopped, input is turned off and every health bar is hidden; GameCompleted
	/// follows after the death animation time.
	/// </summary>
	public void PlayerController_PlayerDead (object sender, EventArgs eventArgs)
	{
		_hudController.HideHUD();
		_gameCameraController.SwitchToMode (CameraViewType.Orbit, true);
		_playerController.Death();
		_hudController.StopUnderwaterMode();
		_hudController.StopScentKillerMode();
		_inputController.Disable();

		foreach (DinosaurController dino in _dinosaurControllers) 
        {
			dino.HideHealthBar();
		}
        // A LevelCompleted of 4 means level 5 is being played, the only level where the cave man
        // and cave woman exist.
        if (GameState.LevelCompleted == 4)
        {
            _evilCaveManController.HideHealthBar();
            _evilCaveManController.DisableAI();
            _caveWomanController.HideHealthBar();
        }
		StartCoroutine (RisePlayerDead (PLAYER_DEATH_ANIMATION_TIME));
	}

    /// <summary>
    /// On the bridge the attack button and inventory give way to the jump button, and the weapon is
    /// hidden; exiting reverses each of these steps.
    /// </summary>
    public void PlayerController_BridgeModeEntered (object sender, EventArgs args)
    {
        _hudController.HideAttackButton();
        _hudController.ShowJumpButton();
        _hudController.HideInventory();

        _playerController.HideWeapon();
    }

    public void PlayerController_BridgeModeExited (object sender, EventArgs args)
    {
        _hudController.HideJumpButton();
        _hudController.DisplayAttackButton();
        _hudController.ShowInventory();

        _playerController.ShowWeapon();
    }

    /// <summary>
    /// The attack button stays disabled from the start of a weapon use until the weapon reports it
    /// is ready again, which blocks overlapping attacks.
    /// </summary>
    public void WeaponController_WeaponUsageStarted (object sender, WeaponUseEventArgs args)
    {
        _hudController.DisableAttackButton();
    }

    public void WeaponController_WeaponReadyForUse (object sender, WeaponUseEventArgs args)
    {
        // A try is counted only when a use cycle ends, so a hit reported during that cycle pairs
        // with this try.
        _noOfTries++;
        _hudController.EnableAttackButton();
    }

    public void WeaponController_WeaponReadyForReload(object sender, WeaponUseEventArgs args)
    {
        // if current weapon has ammo then, reload it!
        if (this.GameState.CurrentWeapon.Count > 0)
        {
            // The current weapon still has ammo, so it is reloaded in place.
            _playerController.ReloadWeapon();
        }
        else
        {
            // else look for another weapon
            // in our game we are checking in reverse - natural weapons order
            InventoryItem[] pendingNaturalInventoryItem = new InventoryItem[INVENTORY_WEAPONS_COUNT];
            // The inventory is walked from its last slot to its first. Herbs, scent killers and
            // the bow are skipped, and each remaining item is copied into the buffer together with
            // its inventory slot. The first buffer entry with ammo is then equipped, so items at
            // higher slots win.
            int index = 0;
            int[] pendingIndices = new int[INVENTORY_WEAPONS_COUNT];
            for (int i = _gameState.Inventory.Length - 1; i >= 0; i--)
            {
                if (_gameState.Inventory[i].ItemType != InventoryItemType.HealingHerb &&
                     _gameState.Inventory[i].ItemType != InventoryItemType.ScentKiller &&
                        _gameState.Inventory[i].ItemType != InventoryItemType.Bow)
                {
                    // Buffer entries are created on first use and then overwritten, so the buffer
                    // holds copies; CurrentWeapon is later taken from the inventory itself by the
                    // saved index.
                    if (pendingNaturalInventoryItem[index] == null)
                    {
                        pendingNaturalInventoryItem[index] = new InventoryItem(_gameState.Inventory[i].ItemType, _gameState.Inventory[i].Count);
                    }
                    pendingNaturalInventoryItem[index].ItemType = _gameState.Inventory[i].ItemType;
                    pendingNaturalInventoryItem[index].Count = _gameState.Inventory[i].Count;
                    pendingIndices[index] = i;
                    index++;

                }
            }

            // now see which of the weapons have ammo in a reverse order
            // as we need to show arrow before rage arrows
            for (int i = 0; i < pendingNaturalInventoryItem.Length; i++)
            {
                // Stops at the first candidate with Count above 0; if no candidate has ammo, the
                // current weapon is left unchanged.
                if ((pendingNaturalInventoryItem != null) && pendingNaturalInventoryItem[i].Count > 0)
                {
                    var selectedItemIndex = pendingIndices[i];
                    _gameState.CurrentWeapon = _gameState.Inventory[selectedItemIndex];
                    _playerController.SwitchToWeapon(_gameState.CurrentWeapon.ItemType);
                    
                    _hudController.HideAttackButtonForSeconds(2);

                    if (_gameState.CurrentWeapon.ItemType != InventoryItemType.Club)
                    {
                        _hudController.ShowCrossHair();
                    }
                    else
                    {
                        _hudController.HideCrossHair();
                    }
                    break;
                }
            }
        }
    }

    public void WeaponController_WeaponHit(object sender, WeaponHitEventArgs eventArgs)
    {
        // Every reported hit counts toward accuracy, whatever its target.
        _noOfHits++;
        
        switch (eventArgs.Target.TargetType)
        {
            case WeaponTargetType.Dinosaur:
                // Dinosaur hits go to the controller on the hit object together with the player's
                // position; cave man and cave woman hits go to the stored level-5 controllers.
                eventArgs.Target.TargetGameObject.GetComponent<DinosaurController>().SufferDamage(eventArgs.Weapon, _playerController.PlayerGameObject.transform.position);
                break;
            
            case WeaponTargetType.EvilCaveMan:
                _evilCaveManController.SufferDamage(eventArgs.Weapon);
                break;
            
            case WeaponTargetType.CaveWoman:
                this._caveWomanController.SufferDamage(eventArgs.Weapon);
                break;
        }
    }

	public void ShowWeapon()
    {
		_playerController.ShowWeapon();
	}
	
	public void HideWeapon()
    {
		_playerController.HideWeapon();
	}

    public void DinosaurController_BitPlayer(object sender, PlayerBitEventArgs args)
    {
        // The biter is recorded even when health is already 0, so the death scene can use the last
        // dinosaur that bit.
        _lastBitingDino = (DinosaurController)sender;
		// Bites after health reaches 0 do no further damage and leave the HUD unchanged.
		if (_gameState.Health > 0)
        {
            switch (args.DinoType)
            {
                case DinosaurType.Compsognathus:
                    _playerController.SufferDamage(PlayerDamageType.CompsognathusBite);
                    break;
                case DinosaurType.Stegosaurus:
                    _playerController.SufferDamage(PlayerDamageType.StegosaurusBite);
                    break;
                case DinosaurType.TRex:
                    _playerController.SufferDamage(PlayerDamageType.TRexBite);
                    break;
                case DinosaurType.Velociraptor:
                    _playerController.SufferDamage(PlayerDamageType.VelociraptorBite);
                    break;
                case DinosaurType.Pterodactyl:
                    _playerController.SufferDamage(PlayerDamageType.PterodactylBite);
                    break;
                default:
                    Debug.Log("Something bit Player");
                    break;
            }

			_hudController.UpdateHealthLevel ();
            _hudController.ShowHurtFlash();
		}
        else
        {
			return;
		}
	}

	/// <summary>
	/// Stages the death scene, then raises GameCompleted with PlayerDead after the given delay.
	/// When a dinosaur caused the death, the player is posed in its mouth, it plays its eating
	/// animation and every dinosaur AI is stopped. Otherwise only the generic death animation
	/// plays.
	/// </summary>
	private IEnumerator RisePlayerDead(float time)
	{
        _playerController.Disable();

        // A death flagged as non-dinosaur drops the biter, so the generic branch runs.
        if (_playerController.IsNonDinoDeath == true)
		{
			_lastBitingDino = null;	
		}
        
        if (_lastBitingDino != null)
        {
            if (_lastBitingDino.DinoType == DinosaurType.TRex)
            {
                // The T-Rex gets a wider orbit camera than the other dinosaurs, and its own
                // offset, angle and blood effect.
                _gameCameraController.SetUpOrbitCam(10f, 8f, -5f);
                Transform dinoTransform = _lastBitingDino.gameObject.transform;
                // The dinosaur's rotation is zeroed before TransformPoint, so each offset is
                // applied along the world axes from the dinosaur's position.
                dinoTransform.rotation = Quaternion.Euler(0, 0, 0);
                _playerController.PlayerGameObject.transform.position = dinoTransform.TransformPoint(TrexToPlayerOffset);
                _playerController.PlayerGameObject.transform.eulerAngles = dinoTransform.rotation*TrexToPlayerAngleOffset;
                _playerController.TRexEatingPlayer();
                _playerController.ShedBlood(1);
            }
            else
            {
                // For the other types, the player is moved to that type's offset; a type without
                // an offset leaves the player where they died.
                _gameCameraController.SetUpOrbitCam(3f, 4f, -3f);
                Transform dinoTransform = _lastBitingDino.gameObject.transform;
                dinoTransform.rotation = Quaternion.Euler(0, 0, 0);
                if (_lastBitingDino.DinoType == DinosaurType.Velociraptor)
                {
                    _playerController.PlayerGameObject.transform.position = dinoTransform.TransformPoint(VelociToPlayerOffset);
                }
                else if (_lastBitingDino.DinoType == DinosaurType.Compsognathus)
                {
                    _playerController.PlayerGameObject.transform.position = dinoTransform.TransformPoint(CompyToPlayerOffset);
                }
                else if (_lastBitingDino.DinoType == DinosaurType.Stegosaurus)
                {
                    _playerController.PlayerGameObject.transform.position = dinoTransform.TransformPoint(StegoToPlayerOffset);
                }
                else if (_lastBitingDino.DinoType == DinosaurType.Pterodactyl)
                {
                    _playerController.PlayerGameObject.transform.position = dinoTransform.TransformPoint(PteroToPlayerOffset);
                }

                // With the dinosaur's rotation at identity, this sets the player's angles to (0,
                // 180, 0).
                _playerController.PlayerGameObject.transform.eulerAngles = dinoTransform.rotation * new Vector3(0, 180, 0); ;
                _playerController.OtherDinosEatingPlayer();
            }

            _lastBitingDino.EatPlayer();

            // All AIs are stopped so no other dinosaur moves in during the scene.
            foreach(DinosaurController dinoController in _dinosaurControllers)
            {
                dinoController.DinoAIController.DisableAI();
            }
        }
        else
        {
            _playerController.OtherDinosEatingPlayer();
        }

        // The delay is counted in scaled time, so a pause taken during the scene also holds back
        // GameCompleted.
        yield return new WaitForSeconds(time);
		
		var eventArgs = new GameCompletedEventArgs ();
		eventArgs.Reason = Reason.PlayerDead;
		OnGameCompleted (eventArgs);
	}

    /// <summary>
    /// Raises LevelCompleted after the delay, giving the last dinosaur's death animation time to
    /// finish.
    /// </summary>
    private IEnumerator RiseLevelCompleted(float time)
    {
        yield return new WaitForSeconds(time);
        OnLevelCompleted(EventArgs.Empty);
    } 

	public void UseCurrentWeapon()
	{
		_playerController.UseWeapon();
	}

	public void JumpSelected()
	{
		_playerController.Jump ();
	}

    /// <summary>
    /// Fixed inventory slots by type: club 0, rock 1, spear 2, herb 3, scent killer 4, and the
    /// three arrow types 6, 7 and 8.
    /// </summary>
    public void AddInventoryItem (InventoryItemType inventoryItem)
    {
        var selectedItemIndex = -1;
         switch (inventoryItem)
        {
			case InventoryItemType.Club:
				selectedItemIndex = 0;
				break;

			case InventoryItemType.Rock:
				selectedItemIndex = 1;
				break;

			case InventoryItemType.Spear:
				selectedItemIndex = 2;
				break;

			case InventoryItemType.HealingHerb:
				selectedItemIndex = 3;
				break;

			case InventoryItemType.ScentKiller:
				selectedItemIndex = 4;
				break;

            case InventoryItemType.RageArrow:
                selectedItemIndex = 6;
                break;

            case InventoryItemType.RagePremiumFireTipArrow:
                selectedItemIndex = 7;
                break;

            case InventoryItemType.RageBroadHeadTipArrow:
                selectedItemIndex = 8;
                break;
        }

        _gameState.Inventory[selectedItemIndex].Count++;
    }

	public void ResetWeapons()
	{
		_playerController.ResetAllWeaponControllers();
        // The cave man's boulder weapon is reset only on level 5, where that controller exists.
        if (_gameState != null && _gameState.LevelCompleted == 4 && _evilCaveManController != null)
        {
            _evilCaveManController.ResetBoulderWeaponController();
        }
	}

    /// <summary>
    /// Club finisher: plays the club animation in third person at the carcass, then returns the
    /// player to the saved position in first person. If the level is still running, input and the
    /// attack button come back, then, after a short pause, the AIs that had been running.
    /// </summary>
    private IEnumerator ClubDinosaur(DinosaurController DeadDino)
    {
        // The player is moved onto the dead dinosaur's position here, replacing the raised
        // position set in the kill handler.
        _playerController.PlayerGameObject.transform.position = DeadDino.CurrentPosition;
            _playerController.ClubEnemyInThirdPerson();
        
		yield return new WaitForSeconds (2.5f);
        // The player is restored to where they stood before the finisher, and collisions are
        // switched back on before first person resumes.
        _playerController.PlayerGameObject.transform.position = _playerPositionAtDinosaurDeath;
        _playerController.PlayerGameObject.GetComponent<CharacterController>().detectCollisions = true;
        _gameCameraController.SwitchToMode (CameraViewType.FirstPerson, true);
        _playerController.SwitchToFirstPerson();
        // A kill that completed the level leaves input and buttons off for the next story.
        if (this.GameState.DinoBonesCurrentLevel == 0f) yield break;
        _inputController.Enable();
		_hudController.DisplayAttackButton();;
		_hudController.EnableAttackButton();

        // AIs wake 0.8 seconds after control returns, giving the player a moment before dinosaurs
        // act again.
        yield return new WaitForSeconds(0.8f);
        var index = 0;
        foreach (DinosaurController dc in _dinosaurControllers)
        {
            // Only AIs that were running before the finisher resume; ones already disabled stay
            // off.
            if (_dinosaurAIStates[index])
            {
                dc.DinoAIController.EnableAI();
            }
            index++;
        }

		_hudController.ShowButtons();
    }

	/// <summary>
	/// Resets the dinosaurs, the level-5 characters, HUD, player and weapons, clears the stealth
	/// table, and zeroes the hit, try and kill counters. Spawned objects stay in place until the
	/// next spawn replaces them.
	/// </summary>
	public void Reset()
	{
        if (_dinosaurControllers != null)
        {
            foreach (DinosaurController dinoController in _dinosaurControllers)
            {
                dinoController.Reset();
            }
        }

		if (_dinosaurStealthList != null) 
        {
			_dinosaurStealthList.Clear ();
		}
        // The level check reads the state loaded for the previous round, since StartGame and
        // RestartGame call Reset before reloading.
        if (_gameState != null && _gameState.LevelCompleted == 4)
        {
            if (_evilCaveManController != null)
            {
                _evilCaveManController.Reset();
            }

            if (_caveWomanController != null)
            {
                _caveWomanController.Reset();
            }
        }

		_hudController.ResetHUD ();
		_playerController.Reset ();
		ResetWeapons ();
        _noOfHits = 0;
        _noOfTries = 0;
        _accuracy = 0;
        _noOfKillsInCurrentLevel = 0;
	}

    /// <summary>
    /// Pushes the saved SFX volume to each dinosaur, to the player and, on level 5, to the cave man
    /// and cave woman; it needs _currentSettings, which SetupInitialGameState loads first.
    /// </summary>
    private void SetSfxVolume()
    {
        if (_dinosaurControllers != null)
        {
            foreach (DinosaurController dinoController in _dinosaurControllers)
            {
                dinoController.SetSfxVolume(_currentSettings.SFXVolume);
            }
        }
        if (_gameState != null && _gameState.LevelCompleted == 4)
        {

            if (_evilCaveManController != null)
            {
                _evilCaveManController.SetSfxVolume(_currentSettings.SFXVolume);
            }

            if (_caveWomanController != null)
            {
                _caveWomanController.SetSfxVolume(_currentSettings.SFXVolume);
            }
        }

        _playerController.SetSfxVolume(_currentSettings.SFXVolume);
    }

    /// <summary>
    /// Returns the first slot whose item type matches, or 0 when none does, so an unknown type
    /// resolves to slot 0.
    /// </summary>
    public int GetInventoryIndexFromType (InventoryItemType inventoryItem)
    {
        var index = 0;

        for (var i = 0; i < _gameState.Inventory.Length; i++)
        {
            if (_gameState.Inventory[i].ItemType == inventoryItem)
            {
                index = i;
                break;
            }
        }

        return index;
    }

    /// <summary>
    /// Callers increment LevelCompleted first; the steps then fold the finished level into the
    /// running averages. Points are computed last, because they read the other four results.
    /// </summary>
    public void UpdateStats ()
    {
        CalculateOverallStealth();
        CalculateTimePercentage();
        CalculateAccuracyPercentage();
        CalculateKillPercentage();
        CalculateTotalPointsWithRating();
    }

    /// <summary>
    /// Writes fixed perfect stats for a skipped level instead of measuring play: the first level
    /// sets every percentage to 100, later levels average each with 100, and LevelCompleted is
    /// incremented here.
    /// </summary>
    private void DummyUpdateStats()
    {
        this.GameState.CumulativeLevelStats.NumberOfKills += 25;
        if (this.GameState.LevelCompleted == 0)
        {
            this.GameState.CumulativeLevelStats.Stealth = 100f;
            this.GameState.CumulativeLevelStats.Accuracy = 100f;
            this.GameState.CumulativeLevelStats.TimePercentage = 100f;
            this.GameState.CumulativeLevelStats.KillPercentage = 100f;
            this.GameState.CumulativeLevelStats.TimeTaken = this.GameState.CumulativeLevelStats.TimeTaken + _timeSpentInLevel;
            this.GameState.CumulativeLevelStats.Rating = 1;
            this.GameState.CumulativeLevelStats.Points = 10000f;
        }
        else
        {
            this.GameState.CumulativeLevelStats.Stealth = (this.GameState.CumulativeLevelStats.Stealth + 100) / 2;
            this.GameState.CumulativeLevelStats.Accuracy = (this.GameState.CumulativeLevelStats.Accuracy + 100) / 2;
            this.GameState.CumulativeLevelStats.TimePercentage = (this.GameState.CumulativeLevelStats.TimePercentage +100) / 2;
            this.GameState.CumulativeLevelStats.KillPercentage = (this.GameState.CumulativeLevelStats.KillPercentage + 100) / 2;
            this.GameState.CumulativeLevelStats.Rating = (this.GameState.CumulativeLevelStats.Rating + 1) / 2;
            this.GameState.CumulativeLevelStats.Points += 10000f;
        }
        this.GameState.LevelCompleted++;
    }

    /// <summary>
    /// Sets Points from the cumulative percentages and Rating as Points over the points available.
    /// Example with LevelCompleted 2: the pool is 1000 + 2000 = 3000, so each quarter-share is 750.
    /// With kills, stealth and accuracy at 100 and time at 40: (75000 + 75000 + 75000 + 750 * 60) /
    /// 100 = 2700 points, and the rating is 2700 / 3000 = 0.9.
    /// </summary>
    public void CalculateTotalPointsWithRating()
    {
        float[] POINTS_FOR_EACH_LEVEL = new float[5];
        float STEALTH_WEIGHTEDAGE = 0.25f;
        float ACCURACY_WEIGHTEDAGE = 0.25f;
        float TIMEPERCENTAGE_WEIGHTEDAGE = 0.25f;
        float KILLPERCENTAGE_WEIGHTEDAGE = 0.25f;
        POINTS_FOR_EACH_LEVEL[0] = 1000;
        POINTS_FOR_EACH_LEVEL[1] = 2000;
        POINTS_FOR_EACH_LEVEL[2] = 3000;
        POINTS_FOR_EACH_LEVEL[3] = 4000;
        POINTS_FOR_EACH_LEVEL[4] = 5000;
        float POINTS_FOR_ALLTHELEVELS = 0;
        // Only finished levels add to the pool; LevelCompleted at 0 would leave it at 0.
        for (int i = 0; i < this.GameState.LevelCompleted; i++)
        {
            POINTS_FOR_ALLTHELEVELS += POINTS_FOR_EACH_LEVEL[i];
        }

        float STEALTH_WEIGHTEDPOINTS = POINTS_FOR_ALLTHELEVELS * STEALTH_WEIGHTEDAGE;
        float ACCURACY_WEIGHTEDPOINTS = POINTS_FOR_ALLTHELEVELS * ACCURACY_WEIGHTEDAGE;
        float TIMEPERCENTAGE_WEIGHTEDPOINTS = POINTS_FOR_ALLTHELEVELS * TIMEPERCENTAGE_WEIGHTEDAGE;
        float KILLPERCENTAGE_WEIGHTEDPOINTS = POINTS_FOR_ALLTHELEVELS * KILLPERCENTAGE_WEIGHTEDAGE;
        // The time term uses 100 minus TimePercentage, so using less of the time budget scores
        // more.
        this.GameState.CumulativeLevelStats.Points = ((STEALTH_WEIGHTEDPOINTS * _gameState.CumulativeLevelStats.KillPercentage) + (ACCURACY_WEIGHTEDPOINTS * _gameState.CumulativeLevelStats.Stealth) + (TIMEPERCENTAGE_WEIGHTEDPOINTS * _gameState.CumulativeLevelStats.Accuracy) + (KILLPERCENTAGE_WEIGHTEDPOINTS * (100 - _gameState.CumulativeLevelStats.TimePercentage))) / 100;
        this.GameState.CumulativeLevelStats.Rating = this.GameState.CumulativeLevelStats.Points / POINTS_FOR_ALLTHELEVELS;
    }

    /// <summary>
    /// Averages the stealth values of the current level's dinosaurs. The first finished level sets
    /// the cumulative figure, and later ones average it with the new value, so the most recent
    /// level carries half the weight.
    /// </summary>
    private void CalculateOverallStealth()
    {
        float totalStealth = 0;

        var dinoStealthValues = _dinosaurStealthList.Values;
        // Each boxed value is unboxed as double, so GetStealth's result must have been stored as a
        // double. An empty table gives 0 / 0, which is NaN.
        foreach (double value in dinoStealthValues)
        {
            totalStealth += (float)value;
        }

        // Running average example: levels scoring 80, 60 and 100 give 80, then 70, then 85.
        if (this.GameState.LevelCompleted == 1)
        {
            this.GameState.CumulativeLevelStats.Stealth = (totalStealth / _dinosaurStealthList.Count);
        }
        else
        {
            this.GameState.CumulativeLevelStats.Stealth = (this.GameState.CumulativeLevelStats.Stealth + (totalStealth / _dinosaurStealthList.Count)) / 2;
        }
    }

    /// <summary>
    /// Each finished level adds a budget of 1200 seconds; the cumulative play time is compared
    /// against the sum of those budgets.
    /// </summary>
    private void CalculateTimePercentage()
    {

        float[] TIMETAKEN_FOR_EACH_LEVEL = new float[5];
        float TOTALTIMETAKEN_FOR_ALLTHELEVELS = 0;

        TIMETAKEN_FOR_EACH_LEVEL[0] = 1200;
        TIMETAKEN_FOR_EACH_LEVEL[1] = 1200;
        TIMETAKEN_FOR_EACH_LEVEL[2] = 1200;
        TIMETAKEN_FOR_EACH_LEVEL[3] = 1200;
        TIMETAKEN_FOR_EACH_LEVEL[4] = 1200;

        for (int i = 0; i < this.GameState.LevelCompleted; i++)
        {
            TOTALTIMETAKEN_FOR_ALLTHELEVELS += TIMETAKEN_FOR_EACH_LEVEL[i];
        }


        
        this.GameState.CumulativeLevelStats.TimeTaken = this.GameState.CumulativeLevelStats.TimeTaken + _timeSpentInLevel; // seconds
        // Example after level 1: 300 seconds of play gives 300 / 1200 * 100 = 25 percent.
        // Exceeding the budget gives more than 100, which is not clamped.
        this.GameState.CumulativeLevelStats.TimePercentage = (float)(this.GameState.CumulativeLevelStats.TimeTaken / TOTALTIMETAKEN_FOR_ALLTHELEVELS) * 100;
    }

    /// <summary>
    /// Computes this level's accuracy the same way as GetAccuracy, then folds it into the
    /// cumulative figure: it is set on the first finished level and averaged in afterwards.
    /// </summary>
    private void CalculateAccuracyPercentage()
    {
        _accuracy = ((float)_noOfHits / _noOfTries) * 100;
        
        if (_accuracy > 100)
        {
            _accuracy = 100;
        }

        if (this.GameState.LevelCompleted == 1)
        {
            this.GameState.CumulativeLevelStats.Accuracy =  _accuracy;
        }
        else
        {
            this.GameState.CumulativeLevelStats.Accuracy = (this.GameState.CumulativeLevelStats.Accuracy + _accuracy) / 2;
        }
    }

    private void CalculateKillPercentage()
    {
        // Example: 4 kills among 8 spawned dinosaurs gives 50. The first finished level sets the
        // cumulative figure, and later levels average it in.
        var currentKillPercent = ((float)_noOfKillsInCurrentLevel / _noOfDinosInCurrentLevel) * 100;
        
        if (this.GameState.LevelCompleted == 1)
        {
            this.GameState.CumulativeLevelStats.KillPercentage = currentKillPercent;
        }
        else
        {
            this.GameState.CumulativeLevelStats.KillPercentage = (this.GameState.CumulativeLevelStats.KillPercentage + currentKillPercent) / 2;
        }
    }

    // DEBUG
    private void SkipLevelSelected()
    {
        // Skips any level but the last: dinosaur AI is stopped, perfect stats are written, and
        // LevelCompleted is raised at once, without the animation delay.
        if (this.GameState.LevelCompleted != 4)
        {
            foreach (DinosaurController dc in _dinosaurControllers)
            {
                dc.DinoAIController.DisableAI();
            }
            this.DummyUpdateStats();
           
            _hudController.HideHUD();
            _hudController.HideButtons();
            _inputController.Disable();

            OnLevelCompleted(EventArgs.Empty);
        }
    }

    public void DinosaurController_DeathStarted(object sender, EventArgs eventArgs)
    {

    }

    public void DinosaurController_DeathEnded(object sender, EventArgs eventArgs)
    {

    }
}
