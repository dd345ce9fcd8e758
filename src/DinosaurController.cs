/*
 * Drives one enemy dinosaur's health, animation, sound and death in response to its AI controller.
 * Start picks a per-species animation controller, damage factor and death delay, then subscribes
 * to the AI's state changes so that entering a state starts the matching animation and, for
 * Attack, an immediate bite. Update repeats bites while the AI stays in Attack and rescales gait
 * speed while chasing. SufferDamage lowers the health value, mirrors it to the health bar and the
 * AI, and at zero starts a timed coroutine that ragdolls and destroys the body before raising
 * Killed with the weapon that made the fatal hit.
 */
using UnityEngine;
using System.Collections;

public delegate void DinosaurDeathStartedEventHandler(object sender, System.EventArgs eventArgs);
public delegate void DinosaurDeathEndedEventHandler(object sender, System.EventArgs eventArgs);
public delegate void DinosaurKilledEventHandler(object sender, DinosaurKilledEventArgs eventArgs);

public class DinosaurDeathEventArgs : System.EventArgs
{
    public InventoryItemType KilledWith;
}



public class DinosaurKilledEventArgs : System.EventArgs
{
    public InventoryItemType KilledWith;
}

public class DinosaurController : MonoBehaviour
{    
    
	/// <summary>
	/// Minimum seconds between repeated bites while the AI stays in Attack; Update compares its
	/// accumulated timer against this.
	/// </summary>
	private const float kAttackAnimationDuration = 3.0f;
    
    public DinosaurType DinoType;
    public GameObject HealthBarGameObject;
    public DinosaurAIController DinoAIController;
    
    private HealthBarController _healthBarController;
    private DinosaurAnimationController _dinosaurAnimationController;
    public DinosaurAudioController DinosaurAudioController;

    private Vector3 _currentClubbingPosition;
    
    private int _health;
    private bool _isHealthBarVisible;
    /// <summary>
    /// Multiplier on each weapon's base damage, set per species in Start; for example 0.3 makes a
    /// club (base 10) deal 3 to a TRex.
    /// </summary>
    private float _damageFactor;
    private float _timeElapsedSinceLastAttack;
    /// <summary>
    /// Seconds the death animation runs before MakeRagdoll swaps in the ragdoll, set per species in
    /// Start.
    /// </summary>
    private float _kDeathDuration;
    
    /// <summary>
    /// Weapon recorded by the fatal hit and read later by MakeRagdoll when it raises Killed.
    /// </summary>
    private InventoryItemType _killingWeapon;
    
    /// <summary>
    /// World position of the child named ClubbingPosition under the animation controller's ragdoll
    /// instance, not of this component's own transform.
    /// </summary>
    public Vector3 CurrentPosition
    {
        get
        {
            return _dinosaurAnimationController.RagdollInstance.transform.FindChild("ClubbingPosition").transform.position;
        }
    }

    /// <summary>
    /// Death events fire in the order DeathStarted on the fatal hit, then DeathEnded and Killed
    /// once the death delay has passed; BitPlayer fires on each bite.
    /// </summary>
    public event DinosaurKilledEventHandler Killed;
    public event BitPlayerEventHandler BitPlayer;
    public event DinosaurDeathStartedEventHandler DeathStarted;
    public event DinosaurDeathEndedEventHandler DeathEnded;
        
	
	void Start()
	{
        _healthBarController = (HealthBarController)HealthBarGameObject.GetComponent(typeof(HealthBarController));
        
        // Each species gets its own animation controller subclass from this object, stored in the
        // base-typed field, plus its damage factor and death delay.
        switch (DinoType)
        {
            case DinosaurType.TRex:
                _dinosaurAnimationController = (TRexDinosaurAnimationController)gameObject.GetComponent(typeof(TRexDinosaurAnimationController));
                _damageFactor = 0.3f;
                _kDeathDuration = 3.7f;
                break;

            case DinosaurType.Compsognathus:
                _dinosaurAnimationController = (CompsognathusDinosaurAnimationController)gameObject.GetComponent(typeof(CompsognathusDinosaurAnimationController));
                _damageFactor = 1.0f;
                _kDeathDuration = 1.0f;
                break;

            case DinosaurType.Pterodactyl:
                _dinosaurAnimationController = (PterodactylDinosaurAnimationController)gameObject.GetComponent(typeof(PterodactylDinosaurAnimationController));
                _damageFactor = 0.6f;
                _kDeathDuration = 2.0f;
                break;

            case DinosaurType.Stegosaurus:
                _dinosaurAnimationController = (StegosaurusDinosaurAnimationController)gameObject.GetComponent(typeof(StegosaurusDinosaurAnimationController));
                _damageFactor = 0.4f;
                _kDeathDuration = 4.0f;
                break;

            case DinosaurType.Velociraptor:
                _dinosaurAnimationController = (VelociraptorDinosaurAnimationController)gameObject.GetComponent(typeof(VelociraptorDinosaurAnimationController));
                _damageFactor = 0.8f;
                _kDeathDuration = 2.0f;
                break;
        }
        
        // After this subscription every AI state change drives animation through
        // DinoAIController_DinosaurEnteredState.
        DinoAIController.DinosaurEnteredState += new DinosaurEnteredStateEventHandler(DinoAIController_DinosaurEnteredState);
    
        // Every dinosaur starts at 100 health, so with a factor of 1.0 a spear (base 30) kills a
        // Compsognathus in four hits: 100, 70, 40, 10, then -20.
        _health = 100;
        _healthBarController.SetHealth(_health);

        // Audio stays off until EnableAudio is called.
        DisableAudio();
	}
	
	void Update()
	{
        // Once dead or at zero health, no more speed updates or bites happen, even while the death
        // coroutine is still waiting.
        if (DinoAIController.State == DinosaurState.Dead || _health <= 0)
        {
            return;
        }
        
		// Refreshed every frame so the walk or run animation tracks the AI's current speed.
		if (DinoAIController.State == DinosaurState.Chase)
		{
			SetSpeed();
		}
        
        if (DinoAIController.State == DinosaurState.Attack)
        {
            if (_health > 0)
            {
                // The timer was zeroed when the Attack state was entered, which already produced
                // the first bite, so the next bite comes just over 3 seconds later and then every
                // 3 seconds after that.
                _timeElapsedSinceLastAttack += Time.deltaTime;
                if (_timeElapsedSinceLastAttack > kAttackAnimationDuration)
                {
                    _timeElapsedSinceLastAttack = 0.0f;
                    _dinosaurAnimationController.Attack();
                    
                    PlayerBitEventArgs playerBitEventArgs = new PlayerBitEventArgs();
                    playerBitEventArgs.DinoType = DinoType;
                    OnBitPlayer(playerBitEventArgs);
                }
            }
        }
	}
	
	/// <summary>
	/// Resetting the attack timer before anything else means a new Attack state always starts its
	/// repeat interval from zero.
	/// </summary>
	void DinoAIController_DinosaurEnteredState(object sender, DinosaurStateEventArgs args)
	{
        _timeElapsedSinceLastAttack = 0.0f;
        
        switch (args.State)
        {
            case DinosaurState.Idle:
                _dinosaurAnimationController.Idle();
                break;
            
            case DinosaurState.Sense:
				_dinosaurAnimationController.Walk();
                break;
            
            case DinosaurState.Wander:
                _dinosaurAnimationController.Walk();
                break;
        
            case DinosaurState.Chase:
				// Run or walk is chosen from the AI's speed at the moment Chase is entered; Update
				// then keeps adjusting it through SetSpeed.
				if (DinoAIController.CurrentSpeed > DinoAIController.WalkSpeed)
                {
                    _dinosaurAnimationController.Run();
                }
                else
                {
                    _dinosaurAnimationController.Walk();
                }
                break;
        
            case DinosaurState.Attack:
                // Entering Attack bites at once, without waiting for the repeat timer in Update; a
                // dinosaur with no health left still plays the animation but sends no bite.
                _dinosaurAnimationController.Attack();
                if (_health > 0)
                {
                    PlayerBitEventArgs playerBitEventArgs = new PlayerBitEventArgs();
                    playerBitEventArgs.DinoType = DinoType;
                    OnBitPlayer(playerBitEventArgs);
                }
                break;

            case DinosaurState.Flee:
                _dinosaurAnimationController.Run();
                break;

			// No animation starts here; EatPlayer plays it when called directly.
			case DinosaurState.EatPlayer:
				break;
			
        }
	}
	
    /// <summary>
    /// Chooses run or walk by whether the AI's speed exceeds walk speed, and scales playback by
    /// that speed relative to the gait's top speed: with WalkSpeed 2, RunSpeed 6 and CurrentSpeed 3
    /// the run plays at 0.5, while CurrentSpeed 1 plays the walk at 0.5.
    /// </summary>
    public void SetSpeed()
    {
		float speedRatio;
        if (DinoAIController.CurrentSpeed > DinoAIController.WalkSpeed) 
        {
        
        	speedRatio = DinoAIController.CurrentSpeed/DinoAIController.RunSpeed;
            _dinosaurAnimationController.SetSpeed(DinosaurWanderState.Run, speedRatio);
        }
        else 
        {
       	
            speedRatio = DinoAIController.CurrentSpeed/DinoAIController.WalkSpeed;
            _dinosaurAnimationController.SetSpeed(DinosaurWanderState.Walk, speedRatio);
        }
    }
    
    public void StartAnimation()
    {
        _dinosaurAnimationController.Idle();
    }

	public void StopAnimation()
	{
		_dinosaurAnimationController.Stop();
	}
	
	public void EatPlayer()
	{
		// Flags the player dead on the AI before the eating animation starts.
		DinoAIController.IsPlayerDead = true;
        _dinosaurAnimationController.EatPlayer();
	}
    
    public Transform GetRootTransform()
    {
        return _dinosaurAnimationController.GetRootTransform();
    }

	public void Spawn(Vector3 point)
	{
	}
    
	/// <summary>
	/// Applies one hit as a base value per weapon times the species damage factor, truncated to an
	/// int. A weapon outside the listed cases deals 0 but still counts as an attack and plays the
	/// hurt reaction. Hits after health reaches zero return early, so the death sequence starts
	/// only once.
	/// </summary>
	public void SufferDamage(InventoryItemType weapon, Vector3 weaponHitDirection)
	{
        if (_health <= 0)
        {
            return;    
        }
        
        int damage = 0;
        switch (weapon)
        {
            case InventoryItemType.Club:
                damage = (int)(10.0f * _damageFactor);
                break;
            
            case InventoryItemType.Rock:
                damage = (int)(20.0f * _damageFactor);
                break;

            case InventoryItemType.Spear:
                damage = (int)(30.0f * _damageFactor);
                break;

            case InventoryItemType.RageArrow:
                damage = (int)(40.0f * _damageFactor);
                break;

            case InventoryItemType.RageBroadHeadTipArrow:
                damage = (int)(60.0f * _damageFactor);
                break;

            case InventoryItemType.RagePremiumFireTipArrow:
                damage = (int)(50.0f * _damageFactor);
                break;
        }
        
        _health -= damage;

        // Health is mirrored to both the bar and the AI so all three hold the same number.
        _healthBarController.SetHealth(_health);
        
        DinoAIController.SetHealth(_health);
        
        // Only sets the flag when it is not already set; later hits leave it as it is.
        if (!DinoAIController.IsAttacked)
        {
            DinoAIController.IsAttacked = true;
        }
        
        if (_health <= 0)
        {
            // The death animation is pushed along the unit direction from the hit point toward
            // this dinosaur's position.
            Vector3 direction = transform.position - weaponHitDirection;
            Vector3 normalizedDirection = direction.normalized;

            _dinosaurAnimationController.Death(normalizedDirection);
            OnDeathStarted(System.EventArgs.Empty);
            // Stored now and read after the death delay, when MakeRagdoll raises Killed.
            _killingWeapon = weapon;
            
            StartCoroutine(MakeRagdoll(normalizedDirection));

        }
        else
        {
            _dinosaurAnimationController.Hurt();
            PlaySound(Sounds.Hurt);
        }
	}

	/// <summary>
	/// Plays the death sound, then notifies Killed subscribers; the null check skips the call when
	/// nobody has subscribed.
	/// </summary>
	public void OnKilled(DinosaurKilledEventArgs eventArgs)
	{
		PlaySound(Sounds.Death);
        if (Killed != null)
        {
			Killed(this, eventArgs);
        }
	}

	public void OnBitPlayer(PlayerBitEventArgs eventArgs)
	{
		// The attack sound plays on every bite, even when nothing listens to BitPlayer.
		PlaySound(Sounds.Attack);
        if (BitPlayer != null)
        {
			BitPlayer(this, eventArgs);
        }
	}
	
	public void ShowHealthBar()
	{
        _healthBarController.ShowHealthBar();
        _healthBarController.IsVisibleToCamera = true;
        _isHealthBarVisible = true;
	}
    
	public void HideHealthBar()
	{
        // The null check lets this run before Start has looked up the health bar controller.
        if (_healthBarController != null)
        {
            _healthBarController.HideHealthBar();
            _healthBarController.IsVisibleToCamera = false;
            _isHealthBarVisible = false;
        }
	}
	
	public void NotifyPlayerDetectionEnded()
	{
        HideHealthBar();
	}

    public void Reset()
    {
        _dinosaurAnimationController.Reset();
    }

    /// <summary>
    /// Maps a generic sound to the current species' clip; any other Sounds value or species plays
    /// nothing.
    /// </summary>
    private void PlaySound(Sounds sound)
    {
        switch (DinoType)
        {
            case DinosaurType.Compsognathus:
                if (sound == Sounds.Attack)
                {
                    DinosaurAudioController.PlaySound(DinosaurSound.ComposgnathusAttack);    
                }
                else if (sound == Sounds.Death)
                {
                    DinosaurAudioController.PlaySound(DinosaurSound.ComposgnathusDeath);    
                }
                else if (sound == Sounds.Hurt)
                {
                    DinosaurAudioController.PlaySound(DinosaurSound.ComposgnathusHurt);    
                }
                break;
            
            case DinosaurType.Pterodactyl:
                if (sound == Sounds.Attack)
                {
                    DinosaurAudioController.PlaySound(DinosaurSound.PterodactylAttack);    
                }
                else if (sound == Sounds.Death)
                {
                    DinosaurAudioController.PlaySound(DinosaurSound.PterodactylDeath);    
                }
                else if (sound == Sounds.Hurt)
                {
                    DinosaurAudioController.PlaySound(DinosaurSound.PterodactylHurt);    
                }
                break;
            
            case DinosaurType.Stegosaurus:
                if (sound == Sounds.Attack)
                {
                    DinosaurAudioController.PlaySound(DinosaurSound.StegosaurusAttack);    
                }
                else if (sound == Sounds.Death)
                {
                    DinosaurAudioController.PlaySound(DinosaurSound.StegosaurusDeath);    
                }
                else if (sound == Sounds.Hurt)
                {
                    DinosaurAudioController.PlaySound(DinosaurSound.StegosaurusHurt);    
                }
                break;
            
            case DinosaurType.TRex:
                if (sound == Sounds.Attack)
                {
                    DinosaurAudioController.PlaySound(DinosaurSound.TrexAttack);    
                }
                else if (sound == Sounds.Death)
                {
                    DinosaurAudioController.PlaySound(DinosaurSound.TrexDeath);    
                }
                else if (sound == Sounds.Hurt)
                {
                    DinosaurAudioController.PlaySound(DinosaurSound.TrexHurt);    
                }
                break;
            
            case DinosaurType.Velociraptor:
                if (sound == Sounds.Attack)
                {
                    DinosaurAudioController.PlaySound(DinosaurSound.VelociraptorAttack);    
                }
                else if (sound == Sounds.Death)
                {
                    DinosaurAudioController.PlaySound(DinosaurSound.VelociraptorDeath);    
                }
                else if (sound == Sounds.Hurt)
                {
                    DinosaurAudioController.PlaySound(DinosaurSound.VelociraptorHurt);    
                }
                break;
        }
    }

    public void SetSfxVolume(float volume)
    {
        DinosaurAudioController.SetSfxVolume(volume);
    }

    /// <summary>
    /// Waits out the species death delay so the death animation can play, then turns the body into
    /// a ragdoll using the dinosaur object's current rotation, raises DeathEnded, destroys that
    /// object and finally raises Killed with the stored weapon. Object.Destroy takes effect at the
    /// end of the frame, so subscribers to Killed run before the object is gone.
    /// </summary>
    IEnumerator MakeRagdoll(Vector3 direction)
    {
        yield return new WaitForSeconds(_kDeathDuration);

        _dinosaurAnimationController.MakeRagdoll(direction, _dinosaurAnimationController.DinosaurGameObject.transform.rotation);
        
        OnDeathEnded(System.EventArgs.Empty);
        
        DestroyDinosaurGameObject();
        
        DinosaurKilledEventArgs eventArgs = new DinosaurKilledEventArgs();
        eventArgs.KilledWith = _killingWeapon;
	   	OnKilled(eventArgs);
    }
    
    protected void OnDeathStarted(System.EventArgs eventArgs)
    {
        if (DeathStarted != null)
        {
            DeathStarted(this, eventArgs);
        }
    }

	protected void OnDeathEnded(System.EventArgs eventArgs)
	{
		if (DeathEnded != null)
        {
			DeathEnded(this, eventArgs);
        }
	}

    public void DestroyDinosaurGameObject()
    {
        // Destroys the object held by the animation controller rather than this component's own
        // game object.
        Object.Destroy(_dinosaurAnimationController.DinosaurGameObject);
    }
    
    public void DisableAudio()
    {
        DinosaurAudioController.enabled = false;
    }

    public void EnableAudio()
    {
        DinosaurAudioController.enabled = true;
    }
}
