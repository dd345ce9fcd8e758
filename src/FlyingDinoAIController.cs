/*
 * Drives a flying enemy through a per-frame state machine. Start loads an iTween path and measures
 * it, then Update calls AIStep, which settles the state in AIUpdateState before running the Fly or
 * Chase step. While flying, the creature moves along the path by a fraction that grows with an
 * accelerating speed. Once it sees the target, it leaves the path, lerps toward the target and
 * hands movement to the navigation Agent when the height gap is small. AIChangeState is the one
 * place that sets the state, raises DinosaurEnteredState and configures the Agent.
 */
using UnityEngine;

public class FlyingDinoAIController : DinosaurAIController
{
	private const DinosaurState kDefaultState = DinosaurState.Chase;
	private const float kHalfFOVAngle = 90.0f;
		
	private Vector3 _positionInPath = new Vector3(1000, 1000, 1000);
	private bool _isEnabled = true;
	public bool _isRetunToPath = false;
	/// <summary>
	/// Vertical gap, in world units, under which AIChaseStep switches from lerped flight to the
	/// Agent.
	/// </summary>
	private float kMinHeight = 2.0f;
	/// <summary>
	/// Signed y difference to Target, refreshed in AIUpdateState before AIChaseStep reads it.
	/// </summary>
	private float heightFromPlayer;
	
	// Gameobjects data
	public string PathName = string.Empty;
	public string DinoId = string.Empty;
	
	private DinosaurStateEventArgs _args;
	private bool _followPath = true;
	
	// AI Attributes
	private float _followTargetTime;
	private float _fleeFromTargetTime;
	
	private Vector3 _fleeTarget;
	
	// Fly On Path
	public float InitialPathOffset = 0f;
	private Vector3[] _path;
	private float _pathLength;
	/// <summary>
	/// Position along the path as a 0..1 fraction, as iTween.PointOnPath expects.
	/// </summary>
	private float _currentPathPercentage;
	private float _pathDecider;
	public float MaxVelocity = 10f;
	public float Acceleration = 1f;
	private float _initialVelocity;
	private float _finalVelocity;
	private float _unitPathLength;
	
	void Start()
	{
		ArriveDistance = 4f;
		SightDistance = 3000f;
		SmellDistance = 3000f; 
		_pathDecider = Random.value;
		if( PathName == string.Empty ) PathName = "pteroPath1";
		_path = iTweenPath.GetPath(PathName);
		// The Agent stays off while flying; AIChaseStep turns it on only once the creature is
		// close in height.
		Agent.enabled = false;
		_currentPathPercentage = Random.value;
		_state = DinosaurState.Fly;
		if( _path == null )
		{
			return;
		}
		_args = new DinosaurStateEventArgs(_state);
		_pathLength = 0f;
		// Sums the straight-line distances between consecutive waypoints.
		for(int i = 0; i < _path.Length - 1; i++)
		{
			_pathLength += Vector3.Distance(_path[i], _path[i+1]);
		}
		// Multiplying a distance by this gives the matching path fraction, e.g. a 200-unit path
		// gives 0.005 per unit.
		_unitPathLength = 1 / _pathLength;
	}
	
	// Update is called once per frame
	void Update()
	{
		// No AI work when disabled, at zero health, dead, or once the player is dead.
		if(!_isAIEnabled || _health == 0 || _state == DinosaurState.Dead || IsPlayerDead)
		{
			return;
		}
		AIStep();
	}
	
	void AIStep()
	{
		AIUpdateState();
		switch(_state)
		{
		case DinosaurState.Fly:
			AIFlyStep();
			break;
		case DinosaurState.Chase :
			AIChaseStep();
			break;
		case DinosaurState.EatPlayer :
			Debug.Log("player Dead in Flying Dino");
			break;
		}
	}
	
	// Update States
	void AIFlyStep()
	{
		if(_followPath){
			Vector3 position = iTween.PointOnPath(_path, _currentPathPercentage);
			transform.position = position;
			
			// Speed grows by Acceleration per second up to MaxVelocity, e.g. from 0 with
			// Acceleration 1 it reaches 10 after 10 seconds.
			_finalVelocity = _initialVelocity + Acceleration * Time.deltaTime;
			_finalVelocity = Mathf.Min(_finalVelocity, MaxVelocity);
			// At speed 10 on a 200-unit path and deltaTime 0.0167, the fraction advances 10 *
			// 0.005 * 0.0167 ≈ 0.00083.
			_currentPathPercentage += _finalVelocity * _unitPathLength * Time.deltaTime;
			_initialVelocity = _finalVelocity;
			
			// Wraps before reaching 1 so the look-ahead point below, one unit further on, stays
			// within the path.
			if(_currentPathPercentage > 1 - _unitPathLength)
			{
				_currentPathPercentage = 0;
			}
			Vector3 nextPosition = iTween.PointOnPath(_path, _currentPathPercentage + _unitPathLength);
			transform.LookAt(nextPosition);
		}
	}

	// AI StateMachine
	void AIUpdateState()
	{
		// Recomputed each frame; in Chase it stays true, so pursuit continues even outside the
		// view cone.
		_canSee = false;
		if(_health <= 0) {
			AIChangeState(_state, DinosaurState.Dead);
			return;
		}
		if(_state == DinosaurState.Chase) {
			_canSee = true;
		}
		if(_state == DinosaurState.EatPlayer) {
			return;
		}
		
		Vector3 vectorFromPlayer = Target.position - transform.position;
		float sqrDistance = vectorFromPlayer.sqrMagnitude;
		heightFromPlayer = vectorFromPlayer.y;
		
		if(sqrDistance < SightDistance * SightDistance)
		{
			// The view cone spans 180 degrees, half on each side of forward.
			if(Mathf.Abs(Vector3.Angle(transform.forward, vectorFromPlayer)) <= kHalfFOVAngle) {
				_canSee = true;
			}
			else if (_state == DinosaurState.Attack) {
				AIChangeState(_state, DinosaurState.Chase);
			}
		}
		
		if(_canSee) {
			// With ArriveDistance 4, attack starts when the squared distance is at most 16.
			if(sqrDistance <= ArriveDistance * ArriveDistance && !IsPlayerDead) { // In range, and can see Player
				if(_state != DinosaurState.Attack) {
					AIChangeState(_state, DinosaurState.Attack);
				}
				
			}
			else {	// Out of range, but can see Player
				if(_state != DinosaurState.Chase) {
					AIChangeState(_state, DinosaurState.Chase);
				}
			}
		}
		
		// Checked last so it overrides any state chosen above.
		if(IsPlayerDead){
			AIChangeState(_state, DinosaurState.EatPlayer);
		}
	}
	
	// Frame-wise Updates
	void AIChaseStep()
	{
		// Closes a deltaTime share of the remaining gap each frame, so the creature slows as it
		// nears the target.
		if(!Agent.enabled){
			transform.position = Vector3.Lerp(transform.position, Target.position, Time.deltaTime);
			transform.LookAt(Target.position);
			if(Mathf.Abs(heightFromPlayer) < kMinHeight){
				Agent.enabled = true;
			}
		}
		else{
			Agent.SetDestination(Target.position);
		}
		
	}
	
	void ReturnToPath()
	{
		Agent.enabled = false;
		transform.position = Vector3.Lerp(transform.position, _positionInPath, Time.deltaTime);
		transform.LookAt(_positionInPath);
	}
	
	void AIChangeState(DinosaurState fromState, DinosaurState toState)
	{
		_state = toState;
		// The same _args object is reused, so handlers that keep it see its State change on later
		// transitions.
		_args.State = toState;
		if(_health > 0) {
			OnDinosaurEnteredState(_args);
		}
		
		switch(toState)
		{
		case DinosaurState.Fly :
			break;
		case DinosaurState.Chase:
			// Apply chase speed, chase acc
			_followPath = false;
			_state = DinosaurState.Chase;
			Agent.acceleration = RunAcceleration;
			Agent.speed = RunSpeed;
			break;
		case DinosaurState.Attack:
			// Attack and EatPlayer turn the Agent off, so a later Chase resumes lerped flight
			// until the height gap is small again.
			Agent.enabled = false;
			break;
		case DinosaurState.EatPlayer:
			Agent.enabled = false;
			break;
		default:
			break;
		}		
	}
	
	void TrackTime()
	{
		_durationDetected += Time.deltaTime;
		if(_canSmell && !_canSee)
		{
			_stealthDuration += Time.deltaTime;
		}
		
		// Percentage of detected time spent smelled but not seen, e.g. 4 s of 10 s gives 40.
		Stealth = (_stealthDuration / _durationDetected) * 100;
	}	
	
	// Get player stealth percentage
	public double GetStealth()
	{
		// Reports 100 until EnteredPlayerSphereOfInfluence is set, which EnableAI does.
		if(EnteredPlayerSphereOfInfluence)
		{
			return Stealth;	
		}
		return kDefaultStealthValue;
	}
	
	// Events
    protected void OnDinosaurEnteredState(DinosaurStateEventArgs args)
    {
		if(DinosaurEnteredState != null)
		{
			DinosaurEnteredState(this, args);
		}
    }
	
	public override void EnableAI()
	{
		_isAIEnabled = true;
		EnteredPlayerSphereOfInfluence = true;
	}
	public override void DisableAI()
	{
		_isAIEnabled = false;
		if(DinoCharacterController != null)
		{
			DinoCharacterController.enabled = false;
		}
		else
		{
			Debug.Log("No characterController");
		}
	}
}
