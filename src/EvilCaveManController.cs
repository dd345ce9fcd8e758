/*
 * Coordinates one caveman: Start caches sibling components and subscribes to boulder hits, and
 * InitAI wires the AI controller to this object and the scene's two posts. Health lives here as an
 * int and is mirrored into the AI, which decides death and calls back NotifyAIStateChanged. That
 * callback drives animation, audio, the health bar and the Killed event, while boulder and club
 * hits become HurtPlayer events.
 */
using UnityEngine;

public class EvilCaveManController : MonoBehaviour {
	public GameObject PlayerGameObject;
	public GameObject HealthBarGameObject;
	private HealthBarController _healthBarController;
	/// <summary>
	/// Authoritative health; SufferDamage copies each new value to the AI controller.
	/// </summary>
	private int _health;
	private bool _isHealthBarVisible;
	
	private EvilCaveManAIController _aiController;
	private EvilCaveManAnimationController _animationController;
	private EvilCavemanAudioController _audioController;
	private bool _isAudioEnabled;
	private BoulderController _boulderController;
	private EvilCaveManClubController _clubController;
	
	public event EvilCaveManKilledEventHandler Killed;
	public event HurtPlayerEventHandler HurtPlayer;
	
	// Use this for initialization
	void Start () {
		_healthBarController = HealthBarGameObject.GetComponent<HealthBarController>();
		// The null check lets Start, InitAI and Spawn each fetch the AI controller, whichever runs
		// first.
		if (_aiController == null) {
			_aiController = gameObject.GetComponent<EvilCaveManAIController>();
		}
		_animationController = gameObject.GetComponent<EvilCaveManAnimationController>();
		if (_audioController == null) {
			_audioController = gameObject.GetComponent<EvilCavemanAudioController>();
		}
		_isAudioEnabled = _audioController != null;
		_boulderController = gameObject.GetComponent<BoulderController>();
		// Boulder hits reach the player through OnHurtPlayer as BoulderHit damage.
		_boulderController.BoulderHit += new BoulderHitEventHandler(BoulderController_BoulderHit);
		
		_healthBarController.SetHealth(100);
		_health = 100;
		
	}
	
	/// <summary>
	/// The waypoints are found by the scene object names "FirstPost" and "SecondPost"; Init needs
	/// them and Delegate set before it runs.
	/// </summary>
	public void InitAI()
	{
		if (_aiController == null)
		{
			_aiController = gameObject.GetComponent<EvilCaveManAIController>();
		}
		
		_aiController.Delegate = this;
		_aiController.Waypoint0 = GameObject.Find("FirstPost").transform;
		_aiController.Waypoint1 = GameObject.Find("SecondPost").transform;
		_aiController.Init();
		_aiController.EnableAI();
	}
	
	/// <summary>
	/// Resets health in both places and moves the caveman, but leaves the AI's enabled state
	/// unchanged.
	/// </summary>
	public void Spawn(Vector3 point)
	{
		_health = 100;
		_healthBarController.SetHealth(_health);
		if (_aiController == null)
		{
			_aiController = gameObject.GetComponent<EvilCaveManAIController>();
		}
		_aiController.SetHealth(100);
		
		transform.position = point;
	}
	
	/// <summary>
	/// Damage is fixed per weapon; types with no case deal 0, and hits after death are ignored.
	/// </summary>
	public void SufferDamage(InventoryItemType weapon) {
		if (_health <= 0) {
			return;
		}
		int damage = 0;
		switch (weapon) {
		case InventoryItemType.Club:
			damage = 10;
			break;
		case InventoryItemType.Rock:
			damage = 20;
			break;
		case InventoryItemType.Spear:
			damage = 30;
			break;
		case InventoryItemType.RageArrow:
			damage = 40;
			break;
		case InventoryItemType.RageBroadHeadTipArrow:
			damage = 60;
			break;
		case InventoryItemType.RagePremiumFireTipArrow:
			damage = 50;
			break;
		}
		
		// Health can go negative: 100 minus a spear (30) and a broadhead arrow (60) leaves 10, and
		// a rock (20) then leaves -10, which the AI turns into Dead on its next update.
		_health -= damage;
		_healthBarController.SetHealth(_health);
		
		if (_aiController != null) {
			_aiController.SetHealth(_health);
		}
		// The hurt sound is skipped for the killing blow, which instead gets the death sound from
		// NotifyAIStateChanged.
		if (_health > 0 && _isAudioEnabled) {
			_audioController.PlaySound(EvilCavemanSound.Hurt);
		}
	}
	
	public void OnKilled(EvilCaveManKilledEventArgs eventArgs) {
		if (Killed != null) {
			Killed(this, eventArgs);
		}
	}
	
	public void AttackFromLongRange(Vector3 direction) {
		// Local point half a unit up and one unit ahead, converted to world space.
		Vector3 pushPoint = transform.TransformPoint(0f, 0.5f, 1f);
		_boulderController.Push(pushPoint, direction);
		_animationController.BoulderHit();
	}
	
	public void AttackFromShortRange() {
		transform.LookAt(PlayerGameObject.transform.position);
		_animationController.ClubHit();
	}
	
	
	/// <summary>
	/// Subscribed in Start; wraps the boulder hit as a BoulderHit hurt event.
	/// </summary>
	public void BoulderController_BoulderHit (object sender, System.EventArgs args)
	{
		PlayerHurtEventArgs playerHurtEventArgs = new PlayerHurtEventArgs();
		playerHurtEventArgs.PlayerDamageType = PlayerDamageType.BoulderHit;
		OnHurtPlayer(playerHurtEventArgs);
	}
	
	public void NotifyPlayerClubHitStarted() {
		PlayerHurtEventArgs playerHurtEventArgs = new PlayerHurtEventArgs();
		playerHurtEventArgs.PlayerDamageType = PlayerDamageType.ClubHit;
		
		OnHurtPlayer(playerHurtEventArgs);
	}
	
	public void NotifyPlayerClubHitEnded() {
	}
	
	public void OnHurtPlayer(PlayerHurtEventArgs eventArgs) {
		if (HurtPlayer != null) {
			HurtPlayer(this, eventArgs);
		}
	}
	
	public void NotifyAIStateChanged(EvilCaveManAIState fromState, EvilCaveManAIState toState) {
		switch (toState) {
		case EvilCaveManAIState.Idle:
			_animationController.Idle();
			break;
		case EvilCaveManAIState.Patrol:
			ShowHealthBar();
			_animationController.Walk();
			break;
		case EvilCaveManAIState.LongRangeAttack:
			break;
		case EvilCaveManAIState.ShortRangeAttack:
			break;
		case EvilCaveManAIState.Chase:
			// Picks run or walk by comparing the AI's current speed with its walk speed.
			if (_aiController.CurrentSpeed > _aiController.WalkSpeed) {
				_animationController.Run();
			}
			else {
				_animationController.Walk();
			}
			break;
		// Plays the death sound, swaps in the ragdoll, hides the health bar and raises Killed, in
		// that order.
		case EvilCaveManAIState.Dead:
			if (_isAudioEnabled) {
				_audioController.PlaySound(EvilCavemanSound.Death);
			}
			_animationController.Death();
			HideHealthBar();
			OnKilled(new EvilCaveManKilledEventArgs());
			break;
		}
	}
	
	public void ResetBoulderWeaponController() {
		_boulderController.Reset();
	}
	
	/// <summary>
	/// Disables the AI and restores the model, removing any ragdoll.
	/// </summary>
	public void Reset() {
		_aiController.DisableAI();
		_animationController.Reset();
	}
	
	/// <summary>
	/// Sets the volume on the AudioSource attached to the audio controller's GameObject.
	/// </summary>
	public void SetSfxVolume(float volume) {
		if (_audioController != null) {
			_audioController.audio.volume = volume;
		}
	}
	
	public void EnableAI() {
		if (_aiController != null) {
			_aiController.EnableAI();
		}
	}
	
	public void DisableAI() {
		if (_aiController != null) {
			_aiController.DisableAI();
		}
	}
	
	public void ShowHealthBar() {
		_healthBarController.ShowHealthBar();
		_isHealthBarVisible = true;
	}
	
	public void HideHealthBar() {
		_healthBarController.HideHealthBar();
		_isHealthBarVisible = false;
	}
	
	public void StartAnimation() {
		
	}
	
	public void NotifyPlayerRangeDetected()
	{
	}
	
	public void NotifyPlayerRangeDetectionEnded()
	{
	}
	
	public void NotifyPlayerDetected() {
	}
	
	public void NotifyPlayerDetectionEnded()
	{
	}
}
