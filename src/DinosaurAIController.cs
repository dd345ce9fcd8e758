/*
 * Holds the tuning values, health, state and stealth data shared by dinosaur AI. It leaves
 * EnableAI and DisableAI as empty virtual methods for subclasses. Speed comes from the
 * NavMeshAgent, while stealth is reported only once the dinosaur has entered the player's sphere
 * of influence.
 */
using UnityEngine;

public delegate void DinosaurEnteredStateEventHandler(object sender, DinosaurStateEventArgs args);

public class DinosaurAIController : MonoBehaviour
{
    public DinosaurState State { get { return _state; } }

    public float WalkSpeed = 1.0f;
    public float WalkAcceleration = 1.0f;

    public float RunSpeed = 3.0f;
    public float RunAcceleration = 2.0f;

    public float ArriveDistance = 1.0f;

    public float SightDistance = 2.0f;
    public float SmellDistance = 2.0f;
    public float FleeHealth = 20.0f;

    public bool IsSmellEnabled = true;

    public float _health = 100.0f;
    public bool IsAttacked = true;
    public bool IsPlayerDead = false;

    public bool _isAIEnabled = true;

    public NavMeshAgent Agent;
    public double Stealth;

    public bool _canSmell;
    public bool _canSee;

    public DinosaurState _state;

    /// <summary>
    /// A plain delegate field rather than an event, so assigning with = replaces any existing
    /// handlers.
    /// </summary>
    public DinosaurEnteredStateEventHandler DinosaurEnteredState;

    public CharacterController DinoCharacterController;
    public Transform Target = null;

    protected const float kDefaultStealthValue = 100.0f;
    protected bool EnteredPlayerSphereOfInfluence = false;
    protected double _durationDetected;
    protected double _stealthDuration;

    public void SetHealth(float health)
    {
        this._health = health;
    }

    public float CurrentSpeed
    {
        get
        {
            float currentSpeed = 0;
            // Idle and Dead report 0 even if the agent still has velocity; every other state
            // reports the agent's speed.
            if (this._state != DinosaurState.Idle && this._state != DinosaurState.Dead)
            {
                currentSpeed = Agent.velocity.magnitude;
            }
            return currentSpeed;
        }
    }

    public double GetStealth()
    {
        // Before entering the player's sphere of influence, the fixed default of 100 is returned
        // instead of Stealth.
        if (this.EnteredPlayerSphereOfInfluence)
        {
            return this.Stealth;
        }

        return kDefaultStealthValue;
    }

    public virtual void EnableAI()
    {
    }

    public virtual void DisableAI()
    {
    }
}
