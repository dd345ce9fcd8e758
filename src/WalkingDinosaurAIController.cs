/*
 * Runs a per-frame state machine for a dinosaur that moves with a NavMeshAgent or a
 * CharacterController. Each Update while enabled steps a timer, re-evaluates the state from
 * health, player death and whether the target can be smelled or seen, then runs the current
 * state's step and accumulates stealth time. AIChangeState alone raises DinosaurEnteredState and
 * switches the agent, controller and timer for the new state. The timer only sets a flag, which
 * AIUpdateState reads and clears. Start ends by disabling the AI, so EnableAI must be called
 * before the dinosaur acts.
 */
using UnityEngine;

/// <summary>
/// Walking AI Dinosaur Controller
/// </summary>
public class WalkingDinosaurAIController : DinosaurAIController
{
  #region Constants

  private const float kWanderRadius = 50;
  private const float kIdleDuration = 5.0f;
  private const float kWanderDuration = 15.0f;
  private const DinosaurState kDefaultState = DinosaurState.Idle;
  private const float kFollowTargetInterval = 1.0f;
  private const float kFleeFromTargetInterval = 1.0f;
  private const float kFleeDistance = 60f;
  private const float kHalfFOVAngle = 60;
  private const float kDefaultStealthValue = 100;

  #endregion

  #region Member Variables

  public BoxCollider MovementConstraint;
  public string DinoId = string.Empty;
  /// <summary>
  /// Set by the timer event and cleared at the end of every AIUpdateState pass, so each firing is
  /// seen by at most one state evaluation.
  /// </summary>
  private bool _AITimerFired;
  private UpdateBasedTimer _AITimer;
  private Vector3 _waypoint;
  private DinosaurStateEventArgs _args;
  private float _followTargetTime;
  private float _fleeFromTargetTime;
  private Vector3 _fleeTarget;
  private bool _isHerbivore;
  private NavMeshPath _path;
  private NavMeshHit _hit;

  #endregion

  #region Properties

  /// <summary>
  /// Reports zero in Idle and Dead and otherwise the length of the agent's velocity.
  /// </summary>
  public float CurrentSpeed
  { 
    get
    {
      float speed = 0;
      if (_state != DinosaurState.Idle && _state != DinosaurState.Dead)
      {
        speed = Agent.velocity.magnitude;
      }

      return speed;
    }
  }

  #endregion

  #region Events

  protected void OnDinosaurEnteredState(DinosaurStateEventArgs args)
  {
    if (DinosaurEnteredState != null) DinosaurEnteredState(this, args);
  }

  #endregion

  #region Behavior

  private void AIStep()
  {
    AIUpdateState();

    switch (_state)
    {
      case DinosaurState.Idle:
        break;
      case DinosaurState.Sense:
        AISenseStep();
        break;
      case DinosaurState.Wander:
        AIWanderStep();
        break;
      case DinosaurState.Chase:
        AIChaseStep();
        break;
      case DinosaurState.Attack:
        AIAttackStep();
        break;
      case DinosaurState.Flee:
        AIFleeStep();
        break;
    }
  }

  private void AIUpdateState()
  {
    // Both perception flags are recomputed from scratch on every pass.
    _canSmell = false;
    _canSee = false;

    if (_health <= 0.0f)
    {
      AIChangeState(_state, DinosaurState.Dead);
      return;
    }

    if (IsPlayerDead && _state != DinosaurState.EatPlayer)
    {
      AIChangeState(_state, DinosaurState.EatPlayer);
      return;
    }

    // Once eating, the state is re-entered every frame, which raises the entered-state event
    // again; it leaves EatPlayer only when health drops to zero.
    if (_state == DinosaurState.EatPlayer)
    {
      AIChangeState(_state, DinosaurState.EatPlayer);
      return;
    }

    var direction = Target.position - transform.position;
    var sqrDistance = direction.sqrMagnitude;

    // Perception applies only when IsAttacked. Smell also needs IsSmellEnabled, and sight needs
    // SightDistance range and the target within 60 degrees of forward. Squared distances avoid a
    // square root; for example, a SmellDistance of 10 is compared as 100.
    if (IsAttacked && sqrDistance <= SmellDistance*SmellDistance)
    {
      if (IsSmellEnabled)
      {
        _canSmell = true;
      }

      if (sqrDistance <= SightDistance*SightDistance &&
          Mathf.Abs(Vector3.Angle(transform.forward, direction)) <= kHalfFOVAngle)
      {
        _canSee = true;
      }
    }

    if (_canSee)
    {
      // Low but positive health makes a dinosaur that sees the target flee before attack or chase
      // is considered.
      if (_health < FleeHealth && _health > 0.0f)
      {
        if (_state != DinosaurState.Flee)
        {
          AIChangeState(_state, DinosaurState.Flee);
        }
      }
      else if (sqrDistance <= ArriveDistance*ArriveDistance && !IsPlayerDead)
      {
        // Attack needs a navmesh point within 10 units of the target, while chase below uses a
        // tighter 1-unit sample; if either sample fails, the state drops to Idle.
        if (NavMesh.SamplePosition(Target.position, out _hit, 10, -1))
        {
          if (_state != DinosaurState.Attack)
          {
            AIChangeState(_state, DinosaurState.Attack);
          }
        }
        else
        {
          AIChangeState(_state, DinosaurState.Idle);
        }
      }
      else if (NavMesh.SamplePosition(Target.position, out _hit, 1.0f, -1))
      {
        if (_state != DinosaurState.Chase)
        {
          AIChangeState(_state, DinosaurState.Chase);
        }
      }
      else
      {
        AIChangeState(_state, DinosaurState.Idle);
      }
    }
    else if (_canSmell)
    {
      // A fleeing dinosaur that can only smell the target keeps fleeing, because smell never
      // interrupts Flee.
      if (_state != DinosaurState.Flee)
      {
        if (NavMesh.SamplePosition(Target.position, out _hit, 1.0f, -1))
        {
          if (_state != DinosaurState.Sense)
          {
            AIChangeState(_state, DinosaurState.Sense);
          }
        }
        else
        {
          AIChangeState(_state, DinosaurState.Idle);
        }
      }
    }
    else
    {
      // With no perception, Idle and Wander swap only when the timer has fired, while Sense, Chase
      // and Flee fall back to Idle at once.
      switch (_state)
      {
        case DinosaurState.Idle:
          if (_AITimerFired)
          {
            AIChangeState(_state, DinosaurState.Wander);
          }
          break;
        case DinosaurState.Wander:
          if (_AITimerFired)
          {
            AIChangeState(_state, DinosaurState.Idle);
          }
          break;
        case DinosaurState.Sense:
        case DinosaurState.Chase:
          AIChangeState(_state, DinosaurState.Idle);

          break;
        case DinosaurState.Flee:
          AIChangeState(_state, DinosaurState.Idle);
          break;
      }
    }

    _AITimerFired = false;
  }

  private void AIChangeState(DinosaurState fromState, DinosaurState toState)
  {
    _state = toState;
    _args.State = _state;
    // The event is skipped when health is zero or below, so entering Dead raises no event.
    if (_health > 0.0f) OnDinosaurEnteredState(_args);

    switch (_state)
    {
      case DinosaurState.Idle:
        // Idle and Wander restart the timer with their own durations of 5 and 15 seconds, and the
        // other states stop it, so only these two time out.
        _AITimer.Duration = kIdleDuration;
        _AITimer.StartTimer();
        Agent.enabled = false;
        DinoCharacterController.enabled = false;
        break;
      case DinosaurState.Sense:
        _AITimer.StopTimer();
        Agent.enabled = false;
        DinoCharacterController.enabled = true;
        break;
      case DinosaurState.Wander:
        _AITimer.Duration = kWanderDuration;
        _AITimer.StartTimer();
        Agent.enabled = true;
        Agent.speed = WalkSpeed;
        DinoCharacterController.enabled = false;
        break;
      case DinosaurState.Chase:
        _AITimer.StopTimer();
        Agent.enabled = true;
        Agent.speed = RunSpeed;
        DinoCharacterController.enabled = false;
        _followTargetTime = 0.0f;
        break;
      case DinosaurState.Flee:
        _AITimer.StopTimer();
        Agent.enabled = true;
        Agent.speed = RunSpeed;
        // Clearing the path and zeroing _fleeTarget makes FleeFromTarget compute a fresh target on
        // the next step.
        Agent.ResetPath();
        _fleeTarget = Vector3.zero;
        DinoCharacterController.enabled = false;
        break;
      case DinosaurState.Attack:
        _AITimer.StopTimer();
        Agent.enabled = false;
        DinoCharacterController.enabled = false;
        break;
      case DinosaurState.EatPlayer:
        DinoCharacterController.enabled = false;
        break;
      case DinosaurState.Dead:
        Agent.enabled = false;
        DinoCharacterController.enabled = false;
        break;
    }
  }

  private void AISenseStep()
  {
    transform.Rotate(transform.up * 20 * Time.deltaTime);

    if (!_isHerbivore)
    {
      // Non-herbivores creep forward while turning; gravity is added before scaling, so it is also
      // multiplied by WalkSpeed/2 and deltaTime.
      DinoCharacterController.Move((transform.forward + Physics.gravity) * WalkSpeed / 2 * Time.deltaTime);
    }
  }

  private void AIWanderStep()
  {
    float squaredDistance = (transform.position - _waypoint).sqrMagnitude;
    // A zero waypoint means none has been chosen yet; a new one is also picked whenever the agent
    // has no path.
    if (squaredDistance <= 0.0f || _waypoint.Equals(Vector3.zero) || !Agent.hasPath)
    {
      UpdateWanderTarget();
      Agent.SetDestination(_waypoint);
    }
  }

  private void AIChaseStep()
  {
    FollowTarget();
  }

  private void AIAttackStep()
  {
  }

  private void AIFleeStep()
  {
    if (_health > 0.0f)
    {
      FleeFromTarget();
    }
  }

  private void UpdateWanderTarget()
  {
    // The cast to Vector2 keeps the x and y of the random point, which become local x and z,
    // giving a point within 50 units on the local ground plane before conversion to world space.
    var randomPosition = (Vector2)Random.insideUnitSphere * kWanderRadius;
    _waypoint.x = randomPosition.x;
    _waypoint.z = randomPosition.y;    
    _waypoint.y = 0.0f;
    _waypoint = transform.TransformPoint(_waypoint);
  }

  private void UpdateFleeTarget()
  {
    // Target.forward times 60 is treated as a local offset from this dinosaur, then moved to the
    // nearest navmesh point within 10 units if one exists.
    _fleeTarget = Target.forward * kFleeDistance;
    _fleeTarget = transform.TransformPoint(_fleeTarget.x, 0.0f, _fleeTarget.z);

    var sampled = NavMesh.SamplePosition(_fleeTarget, out _hit, 10, -1);
    if (sampled)
    {
      _fleeTarget = _hit.position;
    }

    var foundPath = NavMesh.CalculatePath(transform.position, _fleeTarget, -1, _path);

    // Without a complete path, or if the point is too close, the target is rotated by the target's
    // rotation plus 30 degrees of yaw and left for FleeFromTarget to try again; otherwise the
    // computed path is handed to the agent.
    if (!foundPath || (transform.position - _fleeTarget).sqrMagnitude <= Agent.stoppingDistance || _path.status != NavMeshPathStatus.PathComplete)
    {
      var wFleeRotation = Target.rotation*Quaternion.Euler(new Vector3(0, 30, 0));

      _fleeTarget = wFleeRotation * _fleeTarget;
    }
    else
    {
      Agent.SetPath(_path);
    }
  }

  #endregion

  #region Public Functions

  /// <summary>
  /// This function enables the AI controller
  /// </summary>
  public override void EnableAI()
  {
    _isAIEnabled = true;
    _AITimer.StartTimer();
    EnteredPlayerSphereOfInfluence = true;
  }

  /// <summary>
  /// This function disables the AI controller
  /// </summary>
  public override void DisableAI()
  {
    _isAIEnabled = false;
    Agent.enabled = false;
    DinoCharacterController.enabled = false;
    _AITimer.StopTimer();
    _state = DinosaurState.Idle;
  }

  #endregion

  #region Unity Functions

  private void Start()
  {
    _canSmell = false;
    _canSee = false;
    _isAIEnabled = false;
    // The initial Idle event is raised before DisableAI, which then stops the timer that was just
    // started.
    _health = 100f;
    _state = kDefaultState;
    _waypoint = Vector3.zero;
    _AITimer = new UpdateBasedTimer();
    _AITimer.Duration = kIdleDuration;
    _AITimer.TimerFired += AITimer_TimerFired;
    _AITimer.StartTimer();
    _args = new DinosaurStateEventArgs(_state);
    OnDinosaurEnteredState(_args);
    DisableAI();
    // Dinosaurs that are not IsAttacked count as herbivores and do not creep forward in Sense.
    if (!IsAttacked)
    {
      _isHerbivore = true;
    }
    _path = new NavMeshPath();
  }

  private void AITimer_TimerFired(object sender, System.EventArgs args)
  {
    _AITimerFired = true;
  }

  private void Update()
  {
    if (!_isAIEnabled || _state == DinosaurState.Dead)
      return;

    // The timer is stepped before AIStep, so a firing in this frame is seen by this frame's state
    // evaluation.
    _AITimer.Step();

    AIStep();

    TrackTime();
  }

  private void FollowTarget()
  {
    // The destination is refreshed only when the accumulator is zero, which is about once per
    // second; at 60 fps, for example, it wraps after roughly 60 frames.
    if (_followTargetTime == 0.0f)
    {
      Agent.SetDestination(Target.position);
    }

    _followTargetTime += Time.deltaTime;
    _followTargetTime = _followTargetTime >= kFollowTargetInterval ? 0.0f : _followTargetTime;
  }

  private void FleeFromTarget()
  {
    // A zero flee target or a lost path triggers a new target; if SetDestination or the navmesh
    // sample fails, the target is zeroed so the next frame recomputes it.
    if (_fleeTarget == Vector3.zero || !Agent.hasPath)
    {
      UpdateFleeTarget();
    }

    var setDestination = Agent.SetDestination(_fleeTarget);
    var sampled = NavMesh.SamplePosition(_fleeTarget, out _hit, 10, -1);
    if (!setDestination || !sampled)
    {
      _fleeTarget = Vector3.zero;
    }    

    _fleeFromTargetTime += Time.deltaTime;
    _fleeFromTargetTime = _fleeFromTargetTime >= kFleeFromTargetInterval ? 0.0f : _fleeFromTargetTime;
  }

  private void TrackTime()
  {
    // Stealth is the percentage of tracked time spent smelled but not seen; for example, 3 s of
    // stealth over 12 s tracked gives 25.
    _durationDetected += Time.deltaTime;

    if (_canSmell && !_canSee)
    {
      _stealthDuration += Time.deltaTime;
    }

    Stealth = (_stealthDuration/_durationDetected)*100d;
  }

  #endregion
}
