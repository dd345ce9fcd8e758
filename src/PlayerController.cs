/*
 * Drives a first-person player in Unity: each frame it moves a CharacterController from queued
 * input, jump state, gravity and any log the player stands on, then picks a walk, jog or run
 * status from the squared speed to choose footstep audio. It also times the scent-killer and
 * underwater effects, and raises the drowning death when the underwater time runs out. Weapon
 * controllers are built from prefabs on first use, cached by weapon type and wired to the game
 * controller's events. Update does nothing until Enable or Reset is called, because Start clears
 * the active flag. MoveBy and OrientBy take per-frame input, and the move vector is used up and
 * zeroed every frame.
 */
using UnityEngine;
using System;
using System.Collections;

public delegate void BridgeModeEnteredEventHandler(object sender, EventArgs eventArgs);
public delegate void BridgeModeExitedEventHandler(object sender, EventArgs eventArgs);

public class PlayerController : MonoBehaviour {
	public GameObject PlayerGameObject;
	public ParticleSystem BloodEffect;
	public WeaponAudioController AllWeaponsAudioController;
	public PlayerAudioController PlayerAudioController;

	private InventoryItemType _currentWeaponInventoryType;
	private WeaponController _currentWeaponController = null;
	private GameObject _currentWeaponGameObject = null;

	public GameObject RockWeaponControllerPrefab;
	public GameObject BowWeaponControllerPrefab;
	public GameObject SpearWeaponControllerPrefab;
	public GameObject ClubWeaponControllerPrefab;

    /// <summary>
    /// Set and cleared only by NotifyBridgeEntered, NotifyBridgeExited and Reset.
    /// </summary>
    public bool IsBridgeModeActive;

    /// <summary>
    /// Set to true on deaths by drowning, trap, boulder or club. No code here sets it back to
    /// false, so readers must clear it themselves.
    /// </summary>
    public bool IsNonDinoDeath;

	// MOVE
	private float MovementSpeedFactorX;
	private float MovementSpeedFactorY;

	// LOOK
	public float LookSensitivityX;
	public float LookSensitivityY;

	//JUMP
	private bool _isJumping = false;
	/// <summary>
	/// Holds the current vertical jump speed, not a height. It starts at JumpHeight and Gravity
	/// lowers it every airborne frame.
	/// </summary>
	private float _jumpHeight;

	// LOG
	private bool _isPlayerOnWoodenLog;
	/// <summary>
	/// The log-carry state: the log, the player's last position in the log's local space and in
	/// world space. Update compares the two to find how far the log moved the player.
	/// </summary>
	private Transform _logTransform;
	private Vector3 _lastRelativePlayerPositionOnLog;
	private Vector3 _lastWorldPlayerPositionOnLog;
	private Vector3 _lastLogVelocity;

	private Transform _playerTransform;
	private CharacterController _character = null;

	/// <summary>
	/// Accumulated pitch in degrees, kept between minimumLookAngleY and maximumLookAngleY by
	/// OrientBy.
	/// </summary>
	private float rotationY = 0F;
	private Vector3 _moveDirection;

	private CameraViewType _currentCameraView = CameraViewType.FirstPerson;

	/// <summary>
	/// Seconds since UseScentKiller; Update ends the effect once this reaches
	/// SCENTKILLER_EFFECT_DURATION.
	/// </summary>
	private bool _isScentKillerActive = false;
	private float _scentKillerActiveSince = 0f;

	/// <summary>
	/// Seconds spent underwater, capped at MAXIMUM_UNDERWATER_DURATION, at which point the player
	/// drowns.
	/// </summary>
	private bool _isPlayerUnderWater = false;
	private float _playerUnderwaterSince = 0f;

	public PlayerAnimationController _playerAnimationController;

    private SettingsData _currentSettings;

	/// <summary>
	/// Movement/audio state that Update uses to decide when to switch sounds. UnderWater is set by
	/// NotifyUnderWaterEnter.
	/// </summary>
	public PlayerStatus _playerCurrentStaus = PlayerStatus.None;
	/// <summary>
	/// Maps WeaponType to its WeaponController. All three arrow item types share the single Bow
	/// entry.
	/// </summary>
	private Hashtable _weaponControllers = new Hashtable();

    /// <summary>
    /// Thresholds compared against the squared velocity, not the speed. They are fixed once in
    /// Start from the Sensitivity value at that moment.
    /// </summary>
    private float MAX_WALK_SPEED;
    private float MIN_WALK_SPEED;
    private float MAX_JOG_SPEED;
    private float MAX_RUN_SPEED;

	private EvilCaveManController _evilCaveManController;
	private CaveWomanController _caveWomenController;
	private DinosaurController _dinosaurController;
    public GameController gameController;

    public GameState GameState;


	#region Constant Variables
    private float BASE_RESOLUTION_X = 960f;
    private float BASE_RESOLUTION_Y = 640f;

	private float _speedFactorX = 1f;
	private float _speedFactorY = 1f;
	
	private float MAXIMUM_MOVE_SPEED_X = 7.0f;
	private float MAXIMUM_MOVE_SPEED_Y = 7.0f;
	private float MAXIMUM_LOOK_SPEED_X = 5.0f;
	private float MAXIMUM_LOOK_SPEED_Y = 5.0f;

	/// <summary>
	/// Added after the resolution-scaled maximums, so the move and look factors never fall below
	/// these floors.
	/// </summary>
	private float MIN_MOVE_SPEED = 3f;
	private float MIN_LOOK_SPEED = 1.5f;

	private bool _isPlayerControllerActive = true;

	public float Gravity = 10.0F;
	public float JumpHeight = 5F;
	public float JumpDistance = 3f;
	
	public float minimumLookAngleY = -60.0f;
	public float maximumLookAngleY = 60.0f;
	
	/// <summary>
	/// Durations are in seconds. UNDERWATER_DECELERATION multiplies the move factors, so 0.05
	/// leaves 5% of normal speed.
	/// </summary>
	private float SCENTKILLER_EFFECT_DURATION  = 20f;
    private float MAXIMUM_UNDERWATER_DURATION = 20f;
    private float UNDERWATER_DECELERATION = 0.05f;

    private float _sensitivity = 1f;
    #endregion Constant Variables

    #region Events and Delegates

    public event ScentKillerModeEnteredEventHandler ScentKillerModeEntered;
    public event ScentKillerModeExitedEventHandler ScentKillerModeExited;

    public event UnderwaterModeEnteredEventHandler UnderwaterModeEntered;
    public event UnderwaterModeExitedEventHandler UnderwaterModeExited;

    public event PlayerDeadEventHandler PlayerDead;

    public event BridgeModeEnteredEventHandler BridgeModeEntered;
    public event BridgeModeExitedEventHandler BridgeModeExited;
    
    #endregion Events and Delegates

    /// <summary>
    /// Setting this only stores the value. Look sensitivity changes the next time
    /// SetLookAndMoveSpeed runs (Spawn, Reset, underwater exit); the speed thresholds do not change
    /// after Start.
    /// </summary>
    public float Sensitivity
    {
        get
        {
            return _sensitivity;
        }
        set
        {
            _sensitivity = value;
        }
    }

	/// <summary>
	/// Leaves the controller inactive; Enable or Reset must be called before Update moves the
	/// player. The speed thresholds use the Sensitivity value as of this call.
	/// </summary>
	void Start()
	{
		_isPlayerControllerActive = false;

        ChangeSpeedBasedOnResolution();

        MAX_WALK_SPEED = 30f * _sensitivity;
        MIN_WALK_SPEED = 0.5f * _sensitivity;
        MAX_JOG_SPEED = 45f * _sensitivity;
        MAX_RUN_SPEED = 1200f * _sensitivity;

		_character = PlayerGameObject.GetComponent<CharacterController>();
		_playerTransform = PlayerGameObject.transform;

		_playerCurrentStaus = PlayerStatus.None;
	}

	/// <summary>
	/// Matches a few exact screen sizes and overrides the maximum move and look speeds for them;
	/// any other size keeps the defaults of 7 and 5. For example, a height of 640 gives move 9 and
	/// look 5.
	/// </summary>
	private void ChangeSpeedBasedOnResolution()
    {
        float screenWidth = Screen.width;
        float screenHeight = Screen.height;

        if (screenWidth == 480 || screenHeight == 480)
        {
            // iphone 3, 4
            MAXIMUM_MOVE_SPEED_X = 8.0f;
            MAXIMUM_MOVE_SPEED_Y = 8.0f;
            MAXIMUM_LOOK_SPEED_X = 3.5f;
            MAXIMUM_LOOK_SPEED_Y = 3.5f;
        }
        else if (screenHeight == 720 || screenHeight == 540)
        {
            // iphone 5
            MAXIMUM_MOVE_SPEED_X = 8f;
            MAXIMUM_MOVE_SPEED_Y = 8f;

            MAXIMUM_LOOK_SPEED_X = 3.5f;
            MAXIMUM_LOOK_SPEED_Y = 3.5f;
        }
        else if (screenHeight == 640 || screenHeight == 768 || screenHeight == 1536)
        {
            // ipad 2 and 3, ipad mini
            MAXIMUM_MOVE_SPEED_X = 9f;
            MAXIMUM_MOVE_SPEED_Y = 9f;

            MAXIMUM_LOOK_SPEED_X = 5f;
            MAXIMUM_LOOK_SPEED_Y = 5f;
        }

        SetLookAndMoveSpeed();
	}
	
	/// <summary>
	/// With _speedFactor 1 and sensitivity 1, move max 9 gives 9 + 3 = 12 and look max 5 gives 5 +
	/// 1.5 = 6.5. Calling this also undoes the underwater slowdown.
	/// </summary>
	private void SetLookAndMoveSpeed()
	{
		MovementSpeedFactorX = MAXIMUM_MOVE_SPEED_X * _speedFactorX * 1f + MIN_MOVE_SPEED;
		MovementSpeedFactorY = MAXIMUM_MOVE_SPEED_Y * _speedFactorY * 1f + MIN_MOVE_SPEED;
		
		LookSensitivityX = MAXIMUM_LOOK_SPEED_X * _speedFactorX * _sensitivity + MIN_LOOK_SPEED;
		LookSensitivityY = MAXIMUM_LOOK_SPEED_Y * _speedFactorY * _sensitivity + MIN_LOOK_SPEED;
	}

	void Update()
	{
		if (_isPlayerControllerActive)
		{
			if (_isPlayerUnderWater)
			{
				PlayerAudioController.UnderWaterSoundSource.volume = 1;
			}

			// Turns the log's motion since the last frame into a velocity. The last log-local
			// point, moved back into world space, minus the last world position, divided by
			// deltaTime, is added to the move vector.
			if (!_isJumping && _isPlayerOnWoodenLog && _logTransform != null)
			{
				_moveDirection += (_logTransform.TransformPoint(_lastRelativePlayerPositionOnLog) - _lastWorldPlayerPositionOnLog) / Time.deltaTime;
			}

			// JUMP
			if (_isJumping)
			{
				// A jump moves forward at JumpDistance with vertical speed _jumpHeight. With
				// JumpHeight 5 and Gravity 10 the rise stops after 0.5 s. The jump ends on the
				// first grounded frame after moving.
				if (!_character.isGrounded)
				{
					_jumpHeight -= Gravity * Time.deltaTime;
				}
				Vector3 playerStepPosition = (_character.transform.forward * JumpDistance + new Vector3(0, _jumpHeight, 0));
				playerStepPosition = playerStepPosition * Time.deltaTime;
				_character.Move(playerStepPosition);
				if (_character.isGrounded)
				{
					_jumpHeight = 0;
					_isJumping = false;
				}
			}
			else if(_moveDirection.sqrMagnitude != Physics.gravity.sqrMagnitude)
			{
				_moveDirection += Physics.gravity;
				_moveDirection.y -= Physics.gravity.y * Time.deltaTime;
				_character.Move(_moveDirection * Time.deltaTime);
				_moveDirection = Vector3.zero;
			}
			else
			{
				_moveDirection += Physics.gravity;
				_moveDirection.y -= Physics.gravity.y * Time.deltaTime;
				_character.Move(_moveDirection * Time.deltaTime);
			}
			
			// Snapshots are taken after moving, so next frame's difference measures only the log's
			// own motion.
			if (!_isJumping && _isPlayerOnWoodenLog && _logTransform != null)
			{
				_lastWorldPlayerPositionOnLog = _playerTransform.position;
				_lastRelativePlayerPositionOnLog = _logTransform.InverseTransformPoint(_playerTransform.position);
			}

			// The input is used up every frame, so MoveBy must be called each frame to keep
			// walking.
			_moveDirection = Vector3.zero;
			
			// Bands on squared speed at sensitivity 1: below 0.5 idle, below 30 walk, below 45
			// jog, above that run. A value of exactly 45 matches no band and leaves the status
			// unchanged.
			if (_character.velocity.sqrMagnitude < MIN_WALK_SPEED)
			{
				if (_playerCurrentStaus != PlayerStatus.None)
				{
					// Underwater audio is kept when the player stops moving underwater.
					if (_playerCurrentStaus != PlayerStatus.UnderWater)
					{
						PlayerAudioController.StopSound();
					}
					
					_playerCurrentStaus = PlayerStatus.None;
					PlayerAudioController.PlayerAudioSource.pitch = 1f;
				}
			}
			else if (_character.velocity.sqrMagnitude < MAX_WALK_SPEED)
			{
				// Walk starts its sound once on entering the state. The jog and run branches below
				// restart the Run sound whenever the source has stopped.
				if (_playerCurrentStaus == PlayerStatus.None || _playerCurrentStaus == PlayerStatus.Runnig || _playerCurrentStaus == PlayerStatus.Jogging)
				{
					_playerCurrentStaus = PlayerStatus.Walking;
					PlayerAudioController.PlayerAudioSource.pitch = 1f;
					PlayerAudioController.PlaySound(PlayerSound.Walk);
				}
			}
			else if (_character.velocity.sqrMagnitude < MAX_JOG_SPEED)
			{
				if (_playerCurrentStaus == PlayerStatus.None || _playerCurrentStaus == PlayerStatus.Walking || _playerCurrentStaus == PlayerStatus.Runnig)
				{
					_playerCurrentStaus = PlayerStatus.Jogging;					
                    PlayerAudioController.StopSound();
				}
				PlayerAudioController.PlayerAudioSource.pitch = 1f;

				if (!PlayerAudioController.PlayerAudioSource.isPlaying)
				{
					PlayerAudioController.PlaySound(PlayerSound.Run);
				}
			}
			else if (((_character.velocity.sqrMagnitude > MAX_JOG_SPEED && 
				_character.velocity.sqrMagnitude < MAX_RUN_SPEED)))
			{
				if (_playerCurrentStaus == PlayerStatus.None || _playerCurrentStaus == PlayerStatus.Walking || _playerCurrentStaus == PlayerStatus.Jogging)
				{
					_playerCurrentStaus = PlayerStatus.Runnig;						
				}
				PlayerAudioController.PlayerAudioSource.pitch = 1f;

				if (!PlayerAudioController.PlayerAudioSource.isPlaying)
				{
					PlayerAudioController.PlaySound(PlayerSound.Run);
				}
			}
			else if (_character.velocity.sqrMagnitude > MAX_RUN_SPEED)
			{
				if (_playerCurrentStaus == PlayerStatus.None || _playerCurrentStaus == PlayerStatus.Walking || _playerCurrentStaus == PlayerStatus.Jogging)
				{
                    _playerCurrentStaus = PlayerStatus.Runnig;
				}
				PlayerAudioController.PlayerAudioSource.pitch = 1f;

				if (!PlayerAudioController.PlayerAudioSource.isPlaying)
				{
					PlayerAudioController.PlaySound(PlayerSound.Run);
				}
			}
		}

		// SCENT KILLER
		if (_isScentKillerActive)
		{
			if (_scentKillerActiveSince < SCENTKILLER_EFFECT_DURATION)
			{
				_scentKillerActiveSince += Time.deltaTime;
			}
			else
			{
				_isScentKillerActive = false;
				OnScentKillerModeExited(EventArgs.Empty);
			}
		}

		// Also runs while disabled. Once the timer reaches 20 s, health is set to 0, so the health
		// check lets the drowning death fire only once.
		if (_isPlayerUnderWater)
		{
			if (_playerUnderwaterSince < MAXIMUM_UNDERWATER_DURATION)
			{
				_playerUnderwaterSince += Time.deltaTime;
			}

			// player drowns
			if (_playerUnderwaterSince >= MAXIMUM_UNDERWATER_DURATION && GameState.Health > 0)
			{
				GameState.Health = 0;

				IsNonDinoDeath = true;

				OnPlayerDead(EventArgs.Empty);
				
				_playerCurrentStaus = PlayerStatus.None;

                PlayerAudioController.StopSound();
                PlayerAudioController.UnderWaterSoundSource.Stop();
			}
		}
    }

    /// <summary>
    /// Ignored in the air. Input x strafes and y moves forward, in the player's local space; e.g.
    /// (1, 0.5) with factors 12 gives local (12, 0, 6) before rotation.
    /// </summary>
    public void MoveBy(Vector3 position)
    {
        if (_character.isGrounded)
        {
			_moveDirection = new Vector3(position.x * MovementSpeedFactorX, 0, position.y * MovementSpeedFactorY);
            _moveDirection = PlayerGameObject.transform.TransformDirection(_moveDirection);
        }
    }

    /// <summary>
    /// Starts the coroutine by name, so the method name string must match ShedBloodWithDelay.
    /// </summary>
    public void ShedBlood(float time)
    {
        StartCoroutine("ShedBloodWithDelay", time);
    }

    private IEnumerator ShedBloodWithDelay(float time)
    {
        yield return new WaitForSeconds(time);

        BloodEffect.Play();
    }

	/// <summary>
	/// Yaw builds on the current Euler y. Pitch is accumulated separately and negated, because a
	/// positive x rotation in Unity tilts the view down.
	/// </summary>
	public void OrientBy(Vector3 orientation)
	{
		float rotationX = PlayerGameObject.transform.localEulerAngles.y + orientation.x * LookSensitivityX;
		rotationY += orientation.y * LookSensitivityY;
		rotationY = Mathf.Clamp(rotationY, minimumLookAngleY, maximumLookAngleY);
		
		PlayerGameObject.transform.localEulerAngles = new Vector3(-rotationY, rotationX, 0);
	}
	
	private IEnumerator StopJumping()
	{
		yield return new WaitForSeconds(0.5f);
		_isJumping = false;
	}
	
	public void Enable()
	{
		_isPlayerControllerActive = true;
	}

	public void Disable()
	{
		_isPlayerControllerActive = false;
	}
	
	/// <summary>
	/// Only starts from the ground; Update clears _isJumping on landing.
	/// </summary>
	public void Jump()
	{
		if (_character.isGrounded)
		{
			_isJumping = true;
			_jumpHeight = JumpHeight;
		}
	}

	/// <summary>
	/// Casts Enemy according to enemyType, so a mismatched pair throws InvalidCastException.
	/// Pterodactyls only get their health bar shown; other dinosaurs also get AI, animation and
	/// audio started.
	/// </summary>
	public void NotifyEnemySensed(object Enemy, EnemyType enemyType)
	{
		if (enemyType == EnemyType.Dinosaur)
		{
			_dinosaurController = (DinosaurController) Enemy;
			_dinosaurController.ShowHealthBar();

			if (_dinosaurController.DinoType != DinosaurType.Pterodactyl)
			{
				_dinosaurController.DinoAIController.EnableAI();
				_dinosaurController.StartAnimation();
				_dinosaurController.EnableAudio();
			}
		}
		else if (enemyType == EnemyType.EvilCaveman)
		{
			_evilCaveManController = (EvilCaveManController) Enemy;
			_evilCaveManController.ShowHealthBar();
		}
		else if (enemyType == EnemyType.CaveWomen)
		{
			_caveWomenController = (CaveWomanController) Enemy;
			_caveWomenController.ShowHealthBar();
		}
	}

	/// <summary>
	/// Mirrors NotifyEnemySensed: it hides the health bar and, except for pterodactyls, stops
	/// animation, AI and audio.
	/// </summary>
	public void NotifyEnemyExited(object Enemy, EnemyType enemyType)
	{
		if (enemyType == EnemyType.Dinosaur)
		{
			DinosaurController dinosaurController = (DinosaurController) Enemy;
			dinosaurController.HideHealthBar();

			if (dinosaurController.DinoType != DinosaurType.Pterodactyl)
			{
				dinosaurController.StopAnimation();
				dinosaurController.DinoAIController.DisableAI();
				dinosaurController.DisableAudio();
			}
		}
		else if (enemyType == EnemyType.EvilCaveman)
		{
			_evilCaveManController = (EvilCaveManController) Enemy;
			_evilCaveManController.HideHealthBar();
		}
		else if (enemyType == EnemyType.CaveWomen)
		{
			_caveWomenController = (CaveWomanController) Enemy;
			_caveWomenController.HideHealthBar();
		}
	}

	/// <summary>
	/// Instantiates the prefab for the weapon type and injects the shared weapon audio controller.
	/// It returns null for an unhandled type or if the instance is not a GameObject. gameController
	/// must be assigned before this runs, since its handlers are subscribed to every weapon built.
	/// </summary>
	private WeaponController ConstructWeaponController(WeaponType weaponType)
	{
		WeaponController weaponController = null;
		GameObject weaponControllerGameObject = null;

		switch (weaponType)
		{
			case WeaponType.Bow:
				weaponControllerGameObject = Instantiate(BowWeaponControllerPrefab) as GameObject;
				
				if (weaponControllerGameObject != null)
				{
					BowWeaponController weaponControllerInstance = weaponControllerGameObject.GetComponent<BowWeaponController>();
					weaponControllerInstance.WeaponAudioController = AllWeaponsAudioController;

					// Weapons have references to particle systems as children so do references.
					// Hack: Assigning the bow gameobject here, couldn't come up with any other smart solution.
					_playerAnimationController.BowGameObject = weaponControllerInstance.BowGameObject;

					weaponController = weaponControllerInstance;
				}

				break;

			case WeaponType.Rock: 
				weaponControllerGameObject = Instantiate(RockWeaponControllerPrefab) as GameObject; 
				
				if (weaponControllerGameObject != null)
				{
					RockWeaponController weaponControllerInstance = weaponControllerGameObject.GetComponent<RockWeaponController>();
					weaponControllerInstance.WeaponAudioController = AllWeaponsAudioController;
					weaponController = weaponControllerInstance;
				}
				
				break;

			case WeaponType.Spear: 
				weaponControllerGameObject = Instantiate(SpearWeaponControllerPrefab) as GameObject; 
				
				if (weaponControllerGameObject != null)
				{
					SpearWeaponController weaponControllerInstance = weaponControllerGameObject.GetComponent<SpearWeaponController>();
					weaponControllerInstance.WeaponAudioController = AllWeaponsAudioController;
					weaponController = weaponControllerInstance;
				}
				
				break;

			case WeaponType.StoneClub: 
				weaponControllerGameObject = Instantiate(ClubWeaponControllerPrefab) as GameObject; 
				
				if (weaponControllerGameObject != null)
				{
					ClubWeaponController weaponControllerInstance = weaponControllerGameObject.GetComponent<ClubWeaponController>();
					weaponControllerInstance.WeaponAudioController = AllWeaponsAudioController;
					weaponController = weaponControllerInstance;
					// Only the club also reports hits back here, so the player animation can
					// reverse the swing.
					weaponController.WeaponHit += WeaponController_WeaponHit;
				}
				
				break;
		}
		
		if (weaponController != null)
		{
			weaponController.WeaponUsageStarted += gameController.WeaponController_WeaponUsageStarted;
			weaponController.WeaponReadyForUse += gameController.WeaponController_WeaponReadyForUse;
			weaponController.WeaponReadyForReload += gameController.WeaponController_WeaponReadyForReload;
			weaponController.WeaponHit += gameController.WeaponController_WeaponHit;
		}

		return weaponController;
	}

	public void WeaponController_WeaponHit(object sender, WeaponHitEventArgs eventArgs)
    {
        _playerAnimationController.ReverseClubAnimation();
    }

	/// <summary>
	/// Refreshes the launch position and direction from the player's current transform. For arrows
	/// it also tells the shared bow which arrow type to fire.
	/// </summary>
	private void UpdateWeaponController(WeaponController weaponController, InventoryItemType weaponInventoryType)
	{
		switch (weaponInventoryType)
		{
			case InventoryItemType.Rock: 
				RockWeaponController rockWeaponController = (RockWeaponController) weaponController;
				rockWeaponController.ThrowFromPosition = PlayerGameObject.transform.position;
				rockWeaponController.ThrowDirection = PlayerGameObject.transform.forward;
				break;

			case InventoryItemType.Spear: 
				SpearWeaponController spearWeaponController = (SpearWeaponController) weaponController;
				spearWeaponController.ThrowFromPosition = PlayerGameObject.transform.position;
				spearWeaponController.ThrowDirection = PlayerGameObject.transform.forward;
				break;

			case InventoryItemType.RageArrow: 
			case InventoryItemType.RagePremiumFireTipArrow: 
			case InventoryItemType.RageBroadHeadTipArrow:
				BowWeaponController bowWeaponController = (BowWeaponController) weaponController;
				bowWeaponController.FireFromPosition = PlayerGameObject.transform.position;
				bowWeaponController.FireDirection = PlayerGameObject.transform.forward;
				bowWeaponController.ArrowType = weaponInventoryType;
				break;

			case InventoryItemType.Club:
				break;
		}
	}

	/// <summary>
	/// Resets only the controllers that have already been constructed; types never selected are
	/// skipped.
	/// </summary>
	public void ResetAllWeaponControllers()
	{
		for (int index = 0; index < 4; index++)
		{
			WeaponType weaponType = WeaponType.Rock;
			WeaponController weaponController = null;
			
			switch (index)
			{
				case 0: weaponType = WeaponType.StoneClub; break;
				case 1: weaponType = WeaponType.Rock; break;
				case 2: weaponType = WeaponType.Spear; break;
				case 3: weaponType = WeaponType.Bow; break;
			}
			
			if (_weaponControllers.ContainsKey(weaponType))
			{
				weaponController = _weaponControllers[weaponType] as WeaponController;
				weaponController.Reset();
			}
		}
	}
	
	/// <summary>
	/// Replaces the launch origin with the animated wrist position. The cast follows the current
	/// item type, so a weapon must have been selected.
	/// </summary>
	public void NotifyPlayerWristPosition(Vector3 position)
	{
		switch (_currentWeaponInventoryType)
		{
			case InventoryItemType.Rock: 
				((RockWeaponController) _currentWeaponController).ThrowFromPosition = position; 
				break;
			
			case InventoryItemType.Spear: 
				((SpearWeaponController) _currentWeaponController).ThrowFromPosition = position; 
				break;
			
			case InventoryItemType.RageArrow:
			case InventoryItemType.RagePremiumFireTipArrow:
			case InventoryItemType.RageBroadHeadTipArrow:
				((BowWeaponController) _currentWeaponController).FireFromPosition = position; 
				break;
			
			case InventoryItemType.Club:
				break;
		}
	}

	/// <summary>
	/// Any item type not listed maps to StoneClub.
	/// </summary>
	private WeaponType GetWeaponType(InventoryItemType weapon)
	{
		WeaponType weaponType = WeaponType.StoneClub;
		
		switch (weapon)
		{
			case InventoryItemType.Rock : weaponType = WeaponType.Rock; break;
			case InventoryItemType.Club : weaponType = WeaponType.StoneClub; break;
			case InventoryItemType.Spear : weaponType = WeaponType.Spear; break;
			case InventoryItemType.RageArrow :
			case InventoryItemType.RagePremiumFireTipArrow :
			case InventoryItemType.RageBroadHeadTipArrow:
				weaponType = WeaponType.Bow; 
				break;
		}
		
		return weaponType;
	}

	#region Public methods

    /// <summary>
    /// Returns early only when the same item is selected again and already cached. Switching
    /// between arrow types reuses the one bow controller but still goes through the unprepare,
    /// reset and prepare steps. The old weapon is hidden before the new one is prepared.
    /// </summary>
    public void SwitchToWeapon(InventoryItemType weaponInventoryType)
    {
		WeaponType selectedWeaponType = GetWeaponType(weaponInventoryType);

		if (weaponInventoryType == _currentWeaponInventoryType &&
		    _weaponControllers.ContainsKey(selectedWeaponType))
		{
			return;
		}

		WeaponController selectedWeaponController = null;
		
		if (_weaponControllers.ContainsKey(selectedWeaponType))
		{
			selectedWeaponController = _weaponControllers[selectedWeaponType] as WeaponController;
		}
		else
		{
			selectedWeaponController = ConstructWeaponController(selectedWeaponType);
			_weaponControllers[selectedWeaponType] = selectedWeaponController;
		}

		if (selectedWeaponController != null)
		{
			// hide previous weapon
            if (_currentWeaponGameObject != null)
            {
				_currentWeaponController.UnPrepareWeaponAfterUse();
                _currentWeaponController.Reset();
                _currentWeaponGameObject.SetActiveRecursively(false);
            }

			_currentWeaponController = selectedWeaponController;
            _currentWeaponInventoryType = weaponInventoryType;

			UpdateWeaponController(_currentWeaponController, _currentWeaponInventoryType);

			// show current weapon
			// set animation to watch
			_currentWeaponGameObject = _currentWeaponController.PrepareWeaponForUse();
			UpdatePlayerAnimationController(_currentWeaponGameObject, _currentWeaponInventoryType);
			_playerAnimationController.SwitchToWeapon(_currentWeaponInventoryType);
		}
	}

	public void Death()
	{
		_playerAnimationController.Death();
	}
	
	private void UpdatePlayerAnimationController(GameObject currentWeapon, InventoryItemType weapon)
	{
		switch (weapon)
		{
			case InventoryItemType.Club: _playerAnimationController.ClubGameObject = currentWeapon; break;
			case InventoryItemType.Rock: _playerAnimationController.RockGameObject = currentWeapon; break;
			case InventoryItemType.Spear: _playerAnimationController.SpearGameObject = currentWeapon; break;
			case InventoryItemType.RageArrow: _playerAnimationController.RageArrowGameObject = currentWeapon; break;
			case InventoryItemType.RageBroadHeadTipArrow: _playerAnimationController.RageBroadHeadTipArrowGameObject = currentWeapon; break;
			case InventoryItemType.RagePremiumFireTipArrow: _playerAnimationController.RagePremiumFireTipGameObject = currentWeapon; break;
		}
	}

	/// <summary>
	/// Needs a weapon from SwitchToWeapon first, since _currentWeaponController starts null. The
	/// aim is refreshed from the current pose before the animation and the weapon fire.
	/// </summary>
	public void UseWeapon()
	{
		UpdateWeaponController(_currentWeaponController, _currentWeaponInventoryType);
		_playerAnimationController.UseWeapon();
		_currentWeaponController.UseWeapon();
	}

	/// <summary>
	/// Prepares a fresh weapon object and hands it to the animation controller under the current
	/// item type.
	/// </summary>
	public void ReloadWeapon()
	{
		GameObject loadedWeapon = _currentWeaponController.PrepareWeaponForUse();
		UpdatePlayerAnimationController(loadedWeapon, _currentWeaponInventoryType);
		_playerAnimationController.ReloadWeapon();
	}

    public void ShowWeapon()
    {
        _playerAnimationController.ShowWeapon();
    }

    public void HideWeapon()
    {
        _playerAnimationController.HideWeapon();
    }

	/// <summary>
	/// Adds 25 and caps at 100; e.g. 90 becomes 115 and then 100. The sound plays even at full
	/// health.
	/// </summary>
	public void UseHealingHerb()
	{
		PlayerAudioController.PlaySound(PlayerSound.UseHealingHerb);

		if (GameState.Health < 100)
		{
			GameState.Health += 25;
		}

		if (GameState.Health > 100)
		{
			GameState.Health = 100;
		}
	}

	/// <summary>
	/// Restarts the 20 s timer if the effect is already active, and raises the entered event again.
	/// </summary>
	public void UseScentKiller()
	{
		_isScentKillerActive = true;
		_scentKillerActiveSince = 0f;

		OnScentKillerModeEntered(EventArgs.Empty);
	}

	protected void OnScentKillerModeEntered(EventArgs eventArgs)
	{
		PlayerAudioController.PlaySound(PlayerSound.EnterScentKiller);

		if (ScentKillerModeEntered != null)
		{
			ScentKillerModeEntered(this, eventArgs);
		}
	}
	
	protected void OnScentKillerModeExited(EventArgs eventArgs)
	{
		PlayerAudioController.PlaySound(PlayerSound.ExitScentKiller);

		_isScentKillerActive = false;
		_scentKillerActiveSince = 0f;

		if (ScentKillerModeExited != null)
		{
			ScentKillerModeExited(this, eventArgs);
		}
	}

	/// <summary>
	/// The speed cut applies only on the first entry, so repeated calls do not compound it. For
	/// example, a move factor of 12 becomes 0.6.
	/// </summary>
	public void NotifyUnderWaterEnter()
	{
        PlayerAudioController.StopSound();

		if (!_isPlayerUnderWater)
		{
			OnUnderWaterModeEntered(EventArgs.Empty);
			
			if (_playerCurrentStaus != PlayerStatus.UnderWater)
			{
				_playerCurrentStaus = PlayerStatus.UnderWater;
				
				MovementSpeedFactorX = MovementSpeedFactorX * UNDERWATER_DECELERATION;
				MovementSpeedFactorY = MovementSpeedFactorY * UNDERWATER_DECELERATION;

				PlayerAudioController.PlaySound(PlayerSound.StayUnderWater);
			}
		}
	}
	
	/// <summary>
	/// SetLookAndMoveSpeed restores the normal speeds that the underwater entry reduced.
	/// </summary>
	public void NotifyUnderWaterExit()
	{
		if (_isPlayerUnderWater)
		{
			PlayerAudioController.UnderWaterSoundSource.Stop();
            PlayerAudioController.PlaySound(PlayerSound.Run);

			_playerCurrentStaus = PlayerStatus.None;
			
			SetLookAndMoveSpeed();
			
			OnUnderWaterModeExited(EventArgs.Empty);
		}
	}

	/// <summary>
	/// Passing null counts as stepping off. The position snapshots are taken now so that the first
	/// carried frame adds no motion.
	/// </summary>
	public void NotifyPlayerSteppedOnLog(Transform whichLog)
	{
		if (whichLog != null)
		{
			_isPlayerOnWoodenLog = true;
			_logTransform = whichLog;
			
			_lastWorldPlayerPositionOnLog = _playerTransform.position;
			_lastRelativePlayerPositionOnLog = whichLog.InverseTransformPoint(_playerTransform.position);
		}
		else
		{
			_isPlayerOnWoodenLog = false;
		}
	}
	
	public void NotifyPlayerSteppedOutLog()
	{
		_isPlayerOnWoodenLog = false;
	}

	/// <summary>
	/// Only acts while health is above 0, so a second trap trigger does nothing.
	/// </summary>
	public void NotifyPlayerSteppedOnTrap(TrapController trap)
	{
		if (GameState.Health > 0)
		{
            PlayerAudioController.PlaySound(PlayerSound.DeathByTrap);
			trap.ActivateTrap();
			GameState.Health = 0;

			IsNonDinoDeath = true;

			OnPlayerDead(EventArgs.Empty);
		}
	}

	/// <summary>
	/// The flag is set only while alive, but the event is raised either way.
	/// </summary>
	protected void OnUnderWaterModeEntered(EventArgs eventArgs)
	{
		if (!_isPlayerUnderWater && GameState.Health > 0)
		{
			_isPlayerUnderWater = true;
		}

		if (UnderwaterModeEntered != null)
		{
			UnderwaterModeEntered(this, eventArgs);
		}
	}
	
	protected void OnUnderWaterModeExited(EventArgs eventArgs)
	{
		_isPlayerUnderWater = false;
		_playerUnderwaterSince = 0f;
		
		if (UnderwaterModeExited != null)
		{
			UnderwaterModeExited(this, eventArgs);
		}
	}

    /// <summary>
    /// Health loss per damage type, e.g. a TRex bite takes 30 to 5. Unlisted types cost 0 but still
    /// play the hurt sound and vibrate. Any hit that leaves health at 0 or below plays the death
    /// sound and raises PlayerDead.
    /// </summary>
    public void SufferDamage(PlayerDamageType damageType)
    {
        PlayerAudioController.PlaySound(PlayerSound.Hurt);

		int healthLoss = 0;
		
		switch (damageType)
		{
            case PlayerDamageType.CompsognathusBite          : healthLoss = 5; break;
            case PlayerDamageType.VelociraptorBite           : healthLoss = 10; break;
            case PlayerDamageType.TRexBite                   : healthLoss = 25; break;
		    case PlayerDamageType.StegosaurusBite            : healthLoss = 15; break;
            case PlayerDamageType.PterodactylBite            : healthLoss = 5; break;
            case PlayerDamageType.ClubHit                    : healthLoss = 5; break;
            case PlayerDamageType.BoulderHit                 : healthLoss = 35; break;
		}

		GameState.Health -= healthLoss;

        if ((damageType == PlayerDamageType.BoulderHit || damageType == PlayerDamageType.ClubHit) && GameState.Health <= 0)
        {
            IsNonDinoDeath = true;
        }

		iPhoneUtils.Vibrate();

		if (GameState.Health <= 0)
        {
            PlayerAudioController.PlaySound(PlayerSound.Death);
			OnPlayerDead(EventArgs.Empty);
		}
    }

	/// <summary>
	/// Reactivates the player if needed, restores normal speeds, clears the underwater state,
	/// switches to first person and places the player.
	/// </summary>
	public void Spawn(Vector3 position, Quaternion orientation)
	{
		if (!PlayerGameObject.active)
		{
			PlayerGameObject.SetActiveRecursively(true);
		}

		SetLookAndMoveSpeed();
		
		_playerUnderwaterSince = 0;

		SwitchToFirstPerson();

		PlayerGameObject.transform.position = position;
		PlayerGameObject.transform.rotation = orientation;

        SwitchToFirstPerson();

		_isPlayerUnderWater = false;
	}
	
	protected void OnPlayerDead(EventArgs eventArgs)
	{
		if (PlayerDead != null)
		{
			PlayerDead(this, eventArgs);
		}
	}

	public void ClubEnemyInThirdPerson()
	{
		_playerAnimationController.ClubEnemyInThirdPerson();
	}

	public void TRexEatingPlayer()
	{
		_playerAnimationController.TRexEatingPlayer();
	}

	public void OtherDinosEatingPlayer()
	{
		_playerAnimationController.OtherDinosEatingPlayer();
	}

	public void SwitchToFirstPerson()
	{
		_playerAnimationController.SwitchToFirstPersonMode();
	}

	/// <summary>
	/// Clears the scent killer without raising its exit event; UseScentKiller resets its timer when
	/// used next. Ends by re-enabling Update.
	/// </summary>
	public void Reset()
	{
		_isPlayerUnderWater = false;
		_isScentKillerActive = false;

		SetLookAndMoveSpeed();
		_playerUnderwaterSince = 0;
        IsBridgeModeActive = false;
		
		_playerCurrentStaus = PlayerStatus.None;
		_playerAnimationController.Reset();

		Enable ();
	}

    public void NotifyBridgeEntered()
    {
        IsBridgeModeActive = true;
        OnBridgeModeEntered(EventArgs.Empty);
    }

    public void NotifyBridgeExited()
    {
        IsBridgeModeActive = false;
        OnBridgeModeExited(EventArgs.Empty);
    }

    protected void OnBridgeModeEntered(EventArgs args)
    {
        if (BridgeModeEntered != null)
        {
            BridgeModeEntered(this, args);
        }
    }

    protected void OnBridgeModeExited(EventArgs args)
    {
        if (BridgeModeExited != null)
        {
            BridgeModeExited(this, args);
        }
    }

    /// <summary>
    /// Sets the shared weapon source directly and passes the value on to the player audio.
    /// </summary>
    public void SetSfxVolume(float volume)
    {
        AllWeaponsAudioController.audio.volume = volume;
        PlayerAudioController.SetSfxVolume(volume);
    }

	#endregion Public methods
}
