/*
 * Drives the caveman's behaviour as a per-frame state machine: each Update steps a shared
 * UpdateBasedTimer, refreshes distance and height flags about the player, picks a state, then runs
 * that state's movement or attack step. Patrol walks the segment between two waypoints by moving
 * the transform directly, while long-range attack slides along the same segment and chase moves
 * through the CharacterController. Every transition goes through ChangeState, which reconfigures
 * the timer and reports to the EvilCaveManController delegate. Init must run after Delegate and
 * both waypoints are assigned, and EnableAI starts the timer that Idle, Patrol and the attack
 * states wait on.
 */
using UnityEngine;

public class EvilCaveManAIController : MonoBehaviour {	
	/// <summary>
	/// Timer durations in seconds; Idle and Patrol are randomised upward from their base by
	/// ChangeState, and long-range attacks pick a delay between the min and max.
	/// </summary>
	private const float kIdleDuration = 2.5f;
	private const float kPatrolDuration = 15f;
	private const float kLongRangeAttackMinDelay = 1f;
	private const float kLongRangeAttackMaxDelay = 2.5f;
	private const float kShortRangeAttackDelay = 0.5f;
	
	/// <summary>
	/// Checked by Update each frame; while false neither the timer nor the AI advances.
	/// </summary>
	public bool _isAIEnabled;
	public EvilCaveManController Delegate;
	public Transform Waypoint0;
	public Transform Waypoint1;
	
	// Navigation stuff
	// Caching navigation variables
	private Vector3 _waypoint0Position;
	private Vector3 _waypoint1Position;
	private Vector3 _waypointMidPosition;
	/// <summary>
	/// Plane through the segment midpoint whose normal points from waypoint 0 toward waypoint 1,
	/// used to tell which end a projected point lies beyond.
	/// </summary>
	private Plane _waypointMidPlane;
	private Vector3 _waypointLine;
	private Vector3 _waypointLineDirection;
	private float _waypointLineLength;
	private float _waypointLineHalfLength;
	// End of caching navigation variables
	
	// End of navigation stuff
	
	private UpdateBasedTimer _AITimer;
	/// <summary>
	/// Latched by the timer event and consumed by whichever state reads it first, so one firing
	/// triggers one reaction.
	/// </summary>
	private bool _aiTimerFired;
	
	/// <summary>
	/// Set to RunSpeed on entering Chase, then accelerated and clamped each chase step.
	/// </summary>
	float _chaseSpeed;
	
	private CharacterController _caveManCharacterController;
	private Transform _caveManTransform;
	private Transform _playerTransform;
	
	// Used by the AI to select and act based on the correct state
	private float _currentSpeed;
	public float WalkSpeed = 2f;
	private float RunSpeed = 7f;
	private float WalkAcceleration = 1f;
	private float RunAcceleration = 2f;
	
	/// <summary>
	/// Index of the waypoint the caveman last started from; the destination is always the other
	/// one.
	/// </summary>
	private int _curWaypointIndex;
	private Vector3 _destinationWaypointPosition;
	private Vector3 _curNavigationDirection;
	/// <summary>
	/// Distance left on the current patrol leg; patrol turns around once it drops below zero.
	/// </summary>
	private float _distanceToCover;
	private float _maxNavigationDistance;
	private float ViewDistance = 80f;
	private float AttackDistance = 1.1f;
	private float ChaseDistance = 30f;
	private float _chaseAcceleration = 1f;
	private bool _isTargetInViewDistance;
	private bool _isTargetInChaseDistance;
	private bool _isTargetInAttackDistance;
	private bool _isTargetInTerrainLevel;
	/// <summary>
	/// Player position minus caveman position, recomputed every CheckPlayerStatus and reused as the
	/// attack and chase direction.
	/// </summary>
	private Vector3 _attackTargetDisplacement;
	private float _health;
	/// <summary>
	/// True when the next attack step should strike; each strike clears it until the timer fires
	/// again.
	/// </summary>
	private bool _isWeaponActive = true;
	private EvilCaveManAIState kDefaultState = EvilCaveManAIState.Patrol;
	private EvilCaveManAIState _state;
	// End of AI stuff
		
	
	
	// This is only to know that the caveman is on the player's left so that
	// it will inverse the pushing and sliding direction
	public bool _isTargetAtLeft;

	// Sliding speed, configurable from the inspector
	public float _slidingSpeed = 2.0f;
	/// <summary>
	/// False after arriving in long-range attack from Chase or ShortRangeAttack, which makes the
	/// attack step re-enter the waypoint line before sliding.
	/// </summary>
	private bool isInWaypointsLine = false;
	private Vector3 destination;

	
	public float CurrentSpeed {
		get { return _currentSpeed; }
	}
	
	public void SetHealth(float health) {
		_health = health;
	}
	
	public EvilCaveManAIState State {
		get {
			return _state;
		}
		set {
			_state = value;
		}
	}
	
	/// <summary>
	/// Caches the player, the delegate's CharacterController and transform, resets health and
	/// state, wires the timer event, and precomputes the waypoint segment geometry so the per-frame
	/// steps don't recompute it.
	/// </summary>
	public void Init() {
		_playerTransform = Delegate.PlayerGameObject.transform;
		
		_caveManCharacterController = Delegate.GetComponent<CharacterController>();
		_caveManTransform = _caveManCharacterController.transform;
		_health = 100;
		// Add Timer handler
		_state = kDefaultState;
		// The timer is created but not started here; EnableAI starts it.
		_AITimer = new UpdateBasedTimer();
		kDefaultState = EvilCaveManAIState.Patrol;
		
		_AITimer.Duration = kPatrolDuration;
		_AITimer.TimerFired += CaveMan_TimerFired;
		
		_aiTimerFired = false;
		
		// Initialize Navigation
		_maxNavigationDistance = Vector3.Distance(Waypoint0.position, Waypoint1.position);
		
		// Patrol moves the transform directly, so the controller stays off until a state that uses
		// Move enables it.
		DisableCharacterController();
		
		// Navigation again
		_waypoint0Position = Waypoint0.position;
		_waypoint1Position = Waypoint1.position;
		_waypointMidPosition = (_waypoint0Position + _waypoint1Position) * 0.5f;
		_waypointLine = _waypoint1Position - _waypoint0Position;
		_waypointLineDirection = _waypointLine.normalized;
		_waypointLineLength = Vector3.Distance(_waypoint0Position, _waypoint1Position);
		_waypointLineHalfLength = _waypointLineLength * 0.5f;
		_waypointMidPlane = new Plane(_waypointLineDirection, _waypointMidPosition);
		// Runs last because it reads the cached waypoint positions and snaps the caveman onto the
		// nearer one.
		SetClosestWaypoint();
	}
	
	void Start () {
	}
	
	
	/// <summary>
	/// Once Dead, the early return freezes the AI, so the Dead transition and its delegate
	/// notification happen only once.
	/// </summary>
	void Update () {
		if (!_isAIEnabled || _state == EvilCaveManAIState.Dead) {
			return;
		}
		
		// Stepping the timer first lets a firing this frame be seen by the state logic in the same
		// frame.
		_AITimer.Step();
		AIStep();
	}
	
	
	
	
	/// <summary>
	/// AI follows here...
	/// </summary>
		
	private void AIStep() {
		// State is chosen before the step runs, so a new state acts in the frame it is entered;
		// Idle and Dead have no per-frame work.
		AIUpdateState();
		switch (_state) {
		case EvilCaveManAIState.Idle:
			break;
		case EvilCaveManAIState.Patrol:
			AIPatrolStep();
			break;
		case EvilCaveManAIState.LongRangeAttack:
			AILongRangeAttackStep();
			break;
		case EvilCaveManAIState.ShortRangeAttack:
			AIShortRangeAttackStep();
			break;
		case EvilCaveManAIState.Chase:
			AIChaseStep();
			break;
		}
	}
		
	/// <summary>
	/// Each branch tries the closest engagement first: short-range attack, then chase, then
	/// long-range attack, with a fallback back to Patrol in some states.
	/// </summary>
	private void AIUpdateState() {
		if (_health <= 0) {
			ChangeState(_state, EvilCaveManAIState.Dead);
		}
		else {
			CheckPlayerStatus();
		}
		switch (_state) {
		
		case EvilCaveManAIState.Idle:
			if (_isTargetInTerrainLevel &&
			   _isTargetInAttackDistance) {
				ChangeState(_state, EvilCaveManAIState.ShortRangeAttack);
			}
			else if (_isTargetInTerrainLevel &&
					_isTargetInChaseDistance) {
				ChangeState(_state, EvilCaveManAIState.Chase);
			}
			
			else if (_isTargetInViewDistance) { 
				ChangeState(_state, EvilCaveManAIState.LongRangeAttack);
			}
			// This check comes after the proximity checks, so a fired timer overrides a transition
			// made above in the same frame.
			if (_aiTimerFired) {
				_aiTimerFired = false;
				ChangeState(_state, EvilCaveManAIState.Patrol);
			}
			break;
			
		case EvilCaveManAIState.Patrol:
			// Unlike Idle, entering short-range attack from Patrol does not require the player to
			// be at terrain level.
			if (_isTargetInAttackDistance) {
				ChangeState(_state, EvilCaveManAIState.ShortRangeAttack);
			}
			else if (_isTargetInTerrainLevel &&
					_isTargetInChaseDistance) {
				ChangeState(_state, EvilCaveManAIState.Chase);
			}
			else if (_isTargetInViewDistance) { 
				ChangeState(_state, EvilCaveManAIState.LongRangeAttack);
			}
			if (_aiTimerFired) {
				_aiTimerFired = false;
				ChangeState(_state, EvilCaveManAIState.Idle);
			}
			break;
		case EvilCaveManAIState.LongRangeAttack:
			if (_isTargetInAttackDistance) {
				ChangeState(_state, EvilCaveManAIState.ShortRangeAttack);
			}
			else if (_isTargetInTerrainLevel && _isTargetInChaseDistance) {
				ChangeState(_state, EvilCaveManAIState.Chase);
			}
			// This may happen when the player goes away in long range attack
			else if (!_isTargetInViewDistance) {
				ChangeState(_state, EvilCaveManAIState.Patrol);
			}
			break;
		case EvilCaveManAIState.ShortRangeAttack:
			// Chase distance excludes attack distance, so this fires once the player steps just
			// beyond AttackDistance on the terrain.
			if (_isTargetInTerrainLevel &&
			   _isTargetInChaseDistance) {
				ChangeState(_state, EvilCaveManAIState.Chase);
			}
			else if (!_isTargetInTerrainLevel 
			    && !_isTargetInAttackDistance 
				&& _isTargetInViewDistance)
			{
				ChangeState(_state, EvilCaveManAIState.LongRangeAttack);
			}
			break;
		case EvilCaveManAIState.Chase:
			// The chase ends either in melee range on the terrain or, when the player drops below
			// terrain level but is still visible, in long-range attack.
			if (_isTargetInTerrainLevel && _isTargetInAttackDistance) {
				ChangeState(_state, EvilCaveManAIState.ShortRangeAttack);
			}
			else if (!_isTargetInTerrainLevel && _isTargetInViewDistance) {
				ChangeState(_state, EvilCaveManAIState.LongRangeAttack);
			}
			break;
		}
	}
	
	/// <summary>
	/// Course of every AI step
	/// </summary>
	private void CheckPlayerStatus() {
		// All flags are cleared first so a player beyond ViewDistance leaves every flag false.
		_isTargetInViewDistance = false;
		_isTargetInAttackDistance = false;
		_isTargetInChaseDistance = false;
		_isTargetInTerrainLevel = false;
		_attackTargetDisplacement = _playerTransform.position - _caveManTransform.position;
		
		// Find distance
		float distanceToTarget = Vector3.Distance(_caveManTransform.position, _playerTransform.position);
		// Get the hero's height relative to the most negative edge of the terrain,
		// which is defined by the first waypoint (0 -- in this point the hero is at terrain level)
		// Whatever value greater than zero is above terrain level
		float relativeHeightToTerrainLevelFromHero = _playerTransform.position.y - _waypoint0Position.y;
		
		// Is the target too far?
		if (distanceToTarget <= ViewDistance) {
			_isTargetInViewDistance = true;
			
			// Check if the target is above terrain level by using the saved waypoint
			if (relativeHeightToTerrainLevelFromHero >= 0f) {
				// The target is on the terrain level or above it
				_isTargetInTerrainLevel = true;
			}
			
			// Attack and chase flags are mutually exclusive: at 0.8 units only attack is set, at
			// 20 units only chase is set, and at 50 units only view is set.
			if (distanceToTarget <= AttackDistance) {
				_isTargetInAttackDistance = true;
			}
			
			else if (distanceToTarget <= ChaseDistance) {
				_isTargetInChaseDistance = true;
			}
		}
	}
	
	
	/// <summary>
	/// A tie goes to waypoint 0.
	/// </summary>
	private void SetClosestWaypoint() {
		if (Vector3.Distance(_caveManTransform.position, _waypoint0Position) <=
				Vector3.Distance(_caveManTransform.position, Waypoint1.position))
		{
			SetWaypoint(0);
		}
		else {
			SetWaypoint(1);
		}
	}
	
	/// <summary>
	/// Teleports the caveman onto the chosen waypoint, faces it toward the other one and restarts a
	/// full-length leg.
	/// </summary>
	private void SetWaypoint(int index) {
		// We need this to be set to an index i
		if (index == 0)
		{
			_curWaypointIndex = 0;
			_caveManTransform.position = _waypoint0Position;
			_destinationWaypointPosition = _waypoint1Position;
		}
		else
		{
			_curWaypointIndex = 1;
			_caveManTransform.position = _waypoint1Position;
			_destinationWaypointPosition = _waypoint0Position;
		}
		
		_curNavigationDirection = (_destinationWaypointPosition - _caveManTransform.position).normalized;
		_caveManTransform.rotation = Quaternion.LookRotation(_curNavigationDirection);
		_distanceToCover = _maxNavigationDistance;
		isInWaypointsLine = true;
	}
	
	
	
	/// <summary>
	/// Course of any state going here
	/// </summary>
	
	
	
	private void AIPatrolStep() {
		// When the leg is used up, the caveman snaps onto the destination waypoint and heads back;
		// with a 10-unit segment and WalkSpeed 2 each leg takes about 5 seconds.
		if (_distanceToCover < 0) {
			if (_curWaypointIndex == 0) {
				SetWaypoint(1);
			}
			else {
				SetWaypoint(0);
			}
			
		}
		
		// Frame-rate independent step, subtracted from the remaining distance so overshoot is
		// corrected by the snap on the next frame.
		float step = WalkSpeed * Time.deltaTime;
		_caveManTransform.Translate(_curNavigationDirection * step, Space.World);
		_distanceToCover -= step;
		_currentSpeed = WalkSpeed;
	}
	/// <summary>
	/// Slides along the waypoint segment to stay level with the player while throwing boulders at
	/// randomised intervals, always facing the player.
	/// </summary>
	private void AILongRangeAttackStep() {
		// Get into line
		if (!isInWaypointsLine) {
			// Re-entry from Chase or ShortRangeAttack arms the weapon so the first throw happens
			// immediately.
			ProjectPlayerPosOnWaypointLine();
			_currentSpeed = RunSpeed;
			isInWaypointsLine = true;
			_isWeaponActive = true;
			
		}
		
		AISlide();
		if (_aiTimerFired) {
			_aiTimerFired = false;
			_isWeaponActive = true;
		}
		// Each throw restarts the timer with a new random 1 to 2.5 second delay; the next throw
		// waits for that timer to fire.
		if (_isWeaponActive) {
			Delegate.AttackFromLongRange(_attackTargetDisplacement.normalized);
			_AITimer.StopTimer();
			_AITimer.Duration = UnityEngine.Random.Range(kLongRangeAttackMinDelay, kLongRangeAttackMaxDelay);
			_AITimer.StartTimer();
			_isWeaponActive = false;
		}
		
		_caveManTransform.LookAt(_playerTransform);
		
		
	}
	
	/// <summary>
	/// Strikes when armed, then restarts the timer with the duration ChangeState set on entry, so
	/// later strikes wait for each firing.
	/// </summary>
	private void AIShortRangeAttackStep() {
		if (_aiTimerFired) {
			_aiTimerFired = false;
			_isWeaponActive = true;
		}
		if (_isWeaponActive) {
			Delegate.AttackFromShortRange();
			_AITimer.StopTimer();
			_AITimer.StartTimer();
			_isWeaponActive = false;
		}
	}
		
	private Vector3 _playerPointOnWaypointLine;
	
	/// <summary>
	/// Finds the point on the waypoint segment closest to the player by projecting onto the
	/// infinite line, then clamps it to the nearer end if it falls outside.
	/// </summary>
	private void ProjectPlayerPosOnWaypointLine() {
		Vector3 direction = (_playerTransform.position - _waypoint0Position);
		_playerPointOnWaypointLine = _waypoint0Position + Vector3.Project(direction, _waypointLine);
		// Check they are not on the same side
		if (Vector3.Distance(_playerPointOnWaypointLine, _waypointMidPosition) > _waypointLineHalfLength) {
			// With waypoints at x=0 and x=10 and the player projecting to x=14, the distance to
			// the midpoint is 9, above the half-length of 5, and the positive side of the plane
			// clamps it to waypoint 1.
			if (_waypointMidPlane.GetSide(_playerPointOnWaypointLine)) {
				_playerPointOnWaypointLine = _waypoint1Position;
			}
			else {
				_playerPointOnWaypointLine = _waypoint0Position;
			}
			
		}
	}
	
	/// <summary>
	/// Moves toward the player's projected point at _slidingSpeed; within 0.05 units it stops to
	/// avoid jittering around the target.
	/// </summary>
	private void AISlide() {
		ProjectPlayerPosOnWaypointLine();
		Vector3 playerPositionDisplacement = _playerPointOnWaypointLine - _caveManTransform.position;
		if (playerPositionDisplacement.magnitude < 0.05f) {
			_currentSpeed = 0f;
		}
		else {
			_currentSpeed = _slidingSpeed;
			Vector3 step = playerPositionDisplacement.normalized * _currentSpeed * Time.deltaTime;
			// This is for being able to apply the force correctly
			step += Physics.gravity;
			// Physics.gravity is added unscaled by deltaTime, so each Move also carries the full
			// gravity vector downward.
			_caveManCharacterController.Move(step);
		}
	}
		
	/// <summary>
	/// Moves straight at the player, including any height difference, and turns to face the
	/// displacement.
	/// </summary>
	private void AIChaseStep() {
		Vector3 chaseStep = _attackTargetDisplacement.normalized * _chaseSpeed * Time.deltaTime;
		chaseStep += Physics.gravity;
		_caveManCharacterController.Move(chaseStep);
		_caveManTransform.rotation = Quaternion.LookRotation(_attackTargetDisplacement);
		
		_chaseSpeed += _chaseAcceleration * Time.deltaTime;
		// Chase speed starts at RunSpeed, the clamp's upper bound, so with positive acceleration
		// it stays at 7 for the whole chase.
		_chaseSpeed = Mathf.Clamp(_chaseSpeed, WalkSpeed, RunSpeed);
		
		_currentSpeed = _chaseSpeed;
	}
		
	/// <summary>
	/// The state is assigned before notifying, and per-state setup runs afterward, so during the
	/// notification CurrentSpeed still holds the previous state's speed.
	/// </summary>
	private void ChangeState(EvilCaveManAIState fromState, EvilCaveManAIState toState) {
		_state = toState;
		Delegate.NotifyAIStateChanged(fromState, toState);
		switch (toState) {
		case EvilCaveManAIState.Idle:
			_currentSpeed = 0f;
			_AITimer.StopTimer();
			_AITimer.Duration = UnityEngine.Random.Range(kIdleDuration, kIdleDuration + 0.5f);
			_AITimer.StartTimer();
			break;
		case EvilCaveManAIState.Patrol:
			_AITimer.StopTimer();
			_AITimer.Duration = UnityEngine.Random.Range(kPatrolDuration, kPatrolDuration + 2);
			_AITimer.StartTimer();
			break;
		case EvilCaveManAIState.LongRangeAttack:
			// Both Chase and long-range attack move through the CharacterController, so it is
			// switched on here.
			EnableCharacterController();
			if (fromState == EvilCaveManAIState.Chase ||
				fromState == EvilCaveManAIState.ShortRangeAttack) {
				isInWaypointsLine = false;
			}
			else {
				// From Idle or Patrol the timer is stopped and armed; the first throw in the
				// attack step restarts it with a fresh delay.
				isInWaypointsLine = true;
				_currentSpeed = 0f;
				_AITimer.StopTimer();
				_isWeaponActive = true;
				_AITimer.Duration = UnityEngine.Random.Range(kLongRangeAttackMinDelay, kLongRangeAttackMaxDelay);
			}
			break;
		case EvilCaveManAIState.ShortRangeAttack:
			_currentSpeed = 0f;
			_AITimer.StopTimer();
			_isWeaponActive = true;
			// The timer is stopped here and only started by the first strike in the short-range
			// step.
			_AITimer.Duration = kShortRangeAttackDelay;
			break;
		case EvilCaveManAIState.Chase:
			_AITimer.StopTimer();
			EnableCharacterController();
			_chaseSpeed = RunSpeed;
			break;
		case EvilCaveManAIState.Dead:
			_currentSpeed = 0f;
			_AITimer.StopTimer();
			break;
		}
	}
	
	/// <summary>
	/// Only records the firing; the state logic decides what it means on the next AI step.
	/// </summary>
	void CaveMan_TimerFired (object sender, System.EventArgs args)
	{
		_aiTimerFired = true;
	}
	
	/// <summary>
	/// Integer overload used by EvilCaveManController; it stores the same field as the float
	/// version.
	/// </summary>
	public void SetHealth(int health) {
		_health = health;
	}
	
	/// <summary>
	/// Also starts the timer, which Init leaves stopped.
	/// </summary>
	public void EnableAI() {
		_isAIEnabled = true;
		_AITimer.StartTimer();
	}
	public void DisableAI() {
		_isAIEnabled = false;
		_AITimer.StopTimer();
		// Resets the state directly without ChangeState, so the delegate is not notified.
		_state = kDefaultState;
	}
	
	private void EnableCharacterController() {
		_caveManCharacterController.enabled = true;
		_caveManCharacterController.detectCollisions = true;
	}
	
	/// <summary>
	/// Collision detection is switched off before the controller is disabled.
	/// </summary>
	private void DisableCharacterController() {
		_caveManCharacterController.detectCollisions = false;
		_caveManCharacterController.enabled = false;
	}
	
	private void MoveTransformTowards(Vector3 targetPosition, float deltaTime) {
		
	}
	
	private void MoveCharacterTowards(Vector3 targetPosition, float deltaTime) {
		
	}
}
