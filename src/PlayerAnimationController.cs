/*
 * Drives the player's first-person weapon visuals and third-person attack clips through legacy
 * Animation components, switching which model hierarchy is active. SwitchToWeapon records the
 * weapon type, hides the weapon models and runs the _SwitchToWeapon coroutine. That coroutine
 * lowers the hands, parents the chosen model to a hand bone at a fixed pose, then raises the hands
 * into that weapon's idle clip. UseWeapon plays the attack for the recorded type and, after a
 * per-weapon delay, reports the right hand's world position to Delegate. _currentWeaponType and
 * _idleAnimationKeyString are the shared state, so UseWeapon, ReloadWeapon, ShowWeapon and
 * SwitchToFirstPersonMode act on whatever weapon was last switched to.
 */
using UnityEngine;
using System.Collections;

public class PlayerAnimationController : MonoBehaviour
{
	#region Public variables
	public GameObject HandsGameObject;
    public PlayerController Delegate;
	public GameObject PlayerFirstPersonGameObject;
	public GameObject PlayerThirdPersonAttackGameObject;
	public GameObject PlayerRagdollGameObject;
	/// <summary>
	/// Hidden from the Inspector; the switch and reload paths reparent these models onto the hand
	/// bones at runtime.
	/// </summary>
	[HideInInspector]
	public GameObject RockGameObject;
	[HideInInspector]
	public GameObject ClubGameObject;
	[HideInInspector]
	public GameObject BowGameObject;
	[HideInInspector]
	public GameObject SpearGameObject;
	[HideInInspector]
	public GameObject RageArrowGameObject;
	[HideInInspector]
	public GameObject RageBroadHeadTipArrowGameObject;
	[HideInInspector]
	public GameObject RagePremiumFireTipGameObject;
	/// <summary>
	/// Hand bones the weapon models are parented to: the bow goes on the left hand, and the club,
	/// rock, spear and each arrow go on the right.
	/// </summary>
	public GameObject LeftHandGameObject;
	public GameObject RightHandGameObject;
	public GameObject RagdollLeftHandGameObject;
	public GameObject RagdollRightHandGameObject;
	#endregion
	
	#region Private variables
	/// <summary>
	/// Added to the right-hand position only when reporting a Spear throw point; for example, a
	/// hand at (1, 2, 3) is reported as (0.92, 2, 3).
	/// </summary>
	private Vector3 offsetFromHand = new Vector3(-0.08f,0,0);
	/// <summary>
	/// Set at once by SwitchToWeapon, before the 0.75 s switch animation finishes, so UseWeapon and
	/// ReloadWeapon act on the new type straight away.
	/// </summary>
	private InventoryItemType _currentWeaponType;
	private GameObject _playerRagdollGameObject;
	/// <summary>
	/// Overwritten per weapon in NotifyWeaponThrowPosition; a type that switch does not list keeps
	/// the last value, which starts at 0.1 s.
	/// </summary>
	private float _weaponThrowDelayTime = 0.1f;
	/// <summary>
	/// Idle clip of the current weapon, replayed after weapon_switch_up by ShowWeapon and
	/// SwitchToFirstPersonMode.
	/// </summary>
	private string _idleAnimationKeyString = "club_idle";
    private float _waitTimeForHandsUpAnimation = 2.5f;
	/// <summary>
	/// Local Y that the first-person rig is snapped back to before switching, using or reloading a
	/// weapon.
	/// </summary>
	private float _defaultYHeight = -1.2f;
	#endregion
	
	#region Private Methods
	// Use this for initialization
	void Start ()
	{
		// Starts in first-person view; each object is skipped when it is unassigned.
		if(PlayerThirdPersonAttackGameObject != null)
            PlayerThirdPersonAttackGameObject.SetActiveRecursively(false);
		if(PlayerFirstPersonGameObject != null)
			PlayerFirstPersonGameObject.SetActiveRecursively(true);
	}
	
	void SetBowWeaponGameObject()
	{
		// Acts only while the bow has no parent, so the bow is attached to the left hand once and
		// later calls do nothing; it is left inactive for the caller to show.
		if(BowGameObject != null && BowGameObject.transform.parent == null && LeftHandGameObject != null)
		{
            BowGameObject.SetActiveRecursively(false);
			BowGameObject.transform.parent = LeftHandGameObject.transform;
			// Resetting local rotation before Rotate makes the Euler offset absolute rather than
			// stacking on whatever rotation the bow already had.
			BowGameObject.transform.localRotation = Quaternion.identity;
			BowGameObject.transform.localPosition = Vector3.zero;
			BowGameObject.transform.localPosition = new Vector3(-0.8392168f, 1.173287f, -0.50047f);
			BowGameObject.transform.Rotate(352.9136f, 102.1073f, 146.3296f);
		}
	}
	
	/// <summary>
	/// Started by name from SwitchToWeapon, so StopCoroutine can cancel a switch still in progress.
	/// It lowers the hands for 0.5 s, attaches the new model while lowered, then after 0.25 s
	/// raises them and queues the idle clip.
	/// </summary>
	IEnumerator _SwitchToWeapon(InventoryItemType weapon)
	{
        // The Hands object stays hidden while the Spear is held and is shown for every other
        // weapon.
        if(weapon == InventoryItemType.Spear)
        {
			HandsGameObject.SetActiveRecursively(false);
        }
		else
		{
			HandsGameObject.SetActiveRecursively(true);
		}
        // The bow is hidden while lowering, and only the arrow cases below show it again.
        PlayerFirstPersonGameObject.animation.Play("weapon_switch_down");
        if(BowGameObject != null)
            BowGameObject.SetActiveRecursively(false);
        yield return new WaitForSeconds(0.5f);
        // Each case records the idle clip, plays it, and parents the model to the right hand at a
        // fixed local pose; a type with no case keeps the previous idle clip and attaches nothing.
        switch (weapon)
        {
        case InventoryItemType.Club:
            _idleAnimationKeyString = "club_idle";
            PlayerFirstPersonGameObject.animation.Play(_idleAnimationKeyString);
            if (RightHandGameObject != null)
            {
                ClubGameObject.active = true;
                ClubGameObject.transform.parent = RightHandGameObject.transform;
                ClubGameObject.transform.localRotation = Quaternion.identity;
                ClubGameObject.transform.localPosition = Vector3.zero;
                ClubGameObject.transform.localPosition = new Vector3(-0.1f, -0.037f, 0.035f);
                ClubGameObject.transform.Rotate(274.29f, 48.42f, 302.79f);
            }
            break;
        case InventoryItemType.Rock:
            _idleAnimationKeyString = "rock_idle";
            PlayerFirstPersonGameObject.animation.Play(_idleAnimationKeyString);
            if (RightHandGameObject != null)
            {
                RockGameObject.active = true;
                RockGameObject.transform.parent = RightHandGameObject.transform;
                RockGameObject.transform.localRotation = Quaternion.identity;
                RockGameObject.transform.localPosition = Vector3.zero;
                RockGameObject.transform.localPosition = new Vector3(-0.08304999f, -0.05595f, -0.03774987f);
                RockGameObject.transform.Rotate(42.749f, 335.2484f, 15.546f);
            }
            break;
        case InventoryItemType.Spear:
            _idleAnimationKeyString = "spear_idle";
            PlayerFirstPersonGameObject.animation.Play(_idleAnimationKeyString);
            // Unlike the club and rock, the spear is activated even when no right hand is
            // assigned.
            SpearGameObject.active = true;
            if (RightHandGameObject != null)
            {
                SpearGameObject.transform.parent = RightHandGameObject.transform;
                SpearGameObject.transform.localRotation = Quaternion.identity;
                SpearGameObject.transform.localPosition = Vector3.zero;
                SpearGameObject.transform.localPosition = new Vector3(1.355865f, -1.582322f, -2.733461f);
                SpearGameObject.transform.Rotate(333.3831f, 331.633f, 188.9362f);
            }
            break;
        case InventoryItemType.RageArrow:
            _idleAnimationKeyString = "bow_idle";
            PlayerFirstPersonGameObject.animation.Play(_idleAnimationKeyString);
            // The three arrow types share bow_idle and the same arrow pose; the bow is attached to
            // the left hand first if it has no parent yet.
            if(BowGameObject.transform.parent == null)
                SetBowWeaponGameObject();
            if (RightHandGameObject != null)
            {
                RageArrowGameObject.SetActiveRecursively(true);
                BowGameObject.SetActiveRecursively(true);
                RageArrowGameObject.transform.parent = RightHandGameObject.transform;
                RageArrowGameObject.transform.localRotation = Quaternion.identity;
                RageArrowGameObject.transform.localPosition = Vector3.zero;
                RageArrowGameObject.transform.localPosition = new Vector3(-0.02373988f, -0.031978f, -0.07430728f);
                RageArrowGameObject.transform.Rotate(357.593f, 275.8403f, 0f);
            }
            break;
        case InventoryItemType.RageBroadHeadTipArrow:
            _idleAnimationKeyString = "bow_idle";
            PlayerFirstPersonGameObject.animation.Play(_idleAnimationKeyString);
            if(BowGameObject.transform.parent == null)
                SetBowWeaponGameObject();
            if (RightHandGameObject != null)
            {
                BowGameObject.SetActiveRecursively(true);
                RageBroadHeadTipArrowGameObject.SetActiveRecursively(true);
                RageBroadHeadTipArrowGameObject.transform.parent = RightHandGameObject.transform;
                RageBroadHeadTipArrowGameObject.transform.localRotation = Quaternion.identity;
                RageBroadHeadTipArrowGameObject.transform.localPosition = Vector3.zero;
                RageBroadHeadTipArrowGameObject.transform.localPosition = new Vector3(-0.02373988f, -0.031978f, -0.07430728f);
                RageBroadHeadTipArrowGameObject.transform.Rotate(357.593f, 275.8403f, 0f);
            }
            break;
        case InventoryItemType.RagePremiumFireTipArrow:
            _idleAnimationKeyString = "bow_idle";
            PlayerFirstPersonGameObject.animation.Play(_idleAnimationKeyString);
            if(BowGameObject.transform.parent == null)
                SetBowWeaponGameObject();
            if (RightHandGameObject != null)
            {
                BowGameObject.SetActiveRecursively(true);
                RagePremiumFireTipGameObject.SetActiveRecursively(true);
                RagePremiumFireTipGameObject.transform.parent = RightHandGameObject.transform;
                RagePremiumFireTipGameObject.transform.localRotation = Quaternion.identity;
                RagePremiumFireTipGameObject.transform.localPosition = Vector3.zero;
                RagePremiumFireTipGameObject.transform.localPosition = new Vector3(-0.02373988f, -0.031978f, -0.07430728f);
                RagePremiumFireTipGameObject.transform.Rotate(357.593f, 275.8403f, 0f);
            }
            break;
        }
        yield return new WaitForSeconds(0.25f);
        // PlayQueued starts the idle clip only after weapon_switch_up ends, so the raise is not
        // cut short.
        PlayerFirstPersonGameObject.animation.Play("weapon_switch_up");
        PlayerFirstPersonGameObject.animation.PlayQueued(_idleAnimationKeyString);
    }

	/// <summary>
	/// Started by UseWeapon together with the attack clip, so the hand position is sampled this
	/// many seconds into the attack: 0 s for a Club, 0.25 s for a Rock, 0.17 s for a Spear and 0.2
	/// s for any arrow.
	/// </summary>
	IEnumerator NotifyWeaponThrowPosition()
    {
		switch (_currentWeaponType) 
        {
		case InventoryItemType.Club:
			_weaponThrowDelayTime = 0f;
			break;
		case InventoryItemType.Rock:
			_weaponThrowDelayTime = 0.25f;
			break;
		case InventoryItemType.Spear:
			_weaponThrowDelayTime = 0.17f;
			break;
        case InventoryItemType.RageArrow:
        case InventoryItemType.RagePremiumFireTipArrow:
        case InventoryItemType.RageBroadHeadTipArrow:
            _weaponThrowDelayTime = 0.2f;
            break;
		}
		yield return new WaitForSeconds(_weaponThrowDelayTime);
        // Only the Spear report is shifted by offsetFromHand; every other type reports the bare
        // hand position.
        if(_currentWeaponType == InventoryItemType.Spear)
        {
            Delegate.NotifyPlayerWristPosition(RightHandGameObject.transform.position + offsetFromHand);
        }
        else 
        {
            Delegate.NotifyPlayerWristPosition(RightHandGameObject.transform.position);
        }
    }
	
	/// <summary>
	/// Destroys the stored ragdoll instance after time seconds, skipping it when the reference is
	/// null by then.
	/// </summary>
	IEnumerator DestroyRagdoll(float time)
	{
		yield return new WaitForSeconds(time);
		if(_playerRagdollGameObject != null)
			Destroy(_playerRagdollGameObject);
	}
	#endregion
	#region Public Methods
	/// <summary>
	/// Public entry for changing weapons. It hides every weapon model and arrow, then restarts the
	/// switch coroutine, so a second call mid-switch cancels the first before it can attach its
	/// model.
	/// </summary>
	public void SwitchToWeapon(InventoryItemType weapon)
    {
        _currentWeaponType = weapon;
		// The club is deactivated without a null check, so ClubGameObject has to be set before any
		// switch.
		ClubGameObject.active = false;
		if(RockGameObject != null)
			RockGameObject.active = false;
        if(SpearGameObject != null)
            SpearGameObject.active = false;
        if(RageArrowGameObject != null)
            RageArrowGameObject.SetActiveRecursively(false);
        if(RageBroadHeadTipArrowGameObject != null)
            RageBroadHeadTipArrowGameObject.SetActiveRecursively(false);
        if(RagePremiumFireTipGameObject != null)
            RagePremiumFireTipGameObject.SetActiveRecursively(false);
        StopCoroutine("_SwitchToWeapon");
        StartCoroutine("_SwitchToWeapon", weapon);
		// Snaps the rig back to _defaultYHeight, keeping X and Z, if something has moved it
		// vertically.
		if(PlayerFirstPersonGameObject.transform.localPosition.y != _defaultYHeight)
        {
			PlayerFirstPersonGameObject.transform.localPosition = new Vector3(PlayerFirstPersonGameObject.transform.localPosition.x,_defaultYHeight, PlayerFirstPersonGameObject.transform.localPosition.z);
        }
    }
	
	/// <summary>
	/// Restores first-person view and replays the raise into the last weapon's idle clip, since
	/// this rig was inactive during third person.
	/// </summary>
	public void SwitchToFirstPersonMode()
	{
        PlayerThirdPersonAttackGameObject.SetActiveRecursively(false);
		PlayerFirstPersonGameObject.SetActiveRecursively(true);
		PlayerFirstPersonGameObject.animation.Play("weapon_switch_up");
		PlayerFirstPersonGameObject.animation.PlayQueued(_idleAnimationKeyString);
    }
	
    /// <summary>
    /// Hides the first-person rig before showing the third-person attack rig that the finishing and
    /// eating clips below play on.
    /// </summary>
    public void SwitchToThirdPerson()
    {
		PlayerFirstPersonGameObject.SetActiveRecursively(false);
		PlayerThirdPersonAttackGameObject.SetActiveRecursively(true);
	}
	
	/// <summary>
	/// Plays the attack for the current weapon and starts the throw-position report alongside it;
	/// the Spear plays no first-person clip here and only gets the report.
	/// </summary>
	public void UseWeapon()
	{
		if(PlayerFirstPersonGameObject.transform.localPosition.y != _defaultYHeight)
		{
			PlayerFirstPersonGameObject.transform.localPosition = new Vector3(PlayerFirstPersonGameObject.transform.localPosition.x,_defaultYHeight, PlayerFirstPersonGameObject.transform.localPosition.z);	
		}
		StartCoroutine(NotifyWeaponThrowPosition());
        switch (_currentWeaponType) 
        {
        case InventoryItemType.Club:
            PlayerFirstPersonGameObject.animation.Play("club_hit_front");
            // Called right after Play, so the hit clip starts fading into club_idle over 1 s at
            // once.
            PlayerFirstPersonGameObject.animation.CrossFade("club_idle", 1);
            break;
        case InventoryItemType.Rock:
            PlayerFirstPersonGameObject.animation.Play("rock_throw");
            PlayerFirstPersonGameObject.animation.CrossFade("rock_idle", 1);
            break;
        case InventoryItemType.Spear:
            break;
        case InventoryItemType.RageArrow:
        case InventoryItemType.RagePremiumFireTipArrow:
        case InventoryItemType.RageBroadHeadTipArrow:
            PlayerFirstPersonGameObject.animation.Play("bow_trigger_arrow_hand");
            // Putting the bow's trigger_arrow clip on layer 2 gives it priority over lower-layer
            // clips on the bow's own Animation.
            BowGameObject.animation["trigger_arrow"].layer = 2;
            BowGameObject.animation.Play("trigger_arrow");
            PlayerFirstPersonGameObject.animation.CrossFade("bow_idle", 0.8f);
            break;
        }
	}
	
	/// <summary>
	/// Re-attaches the model for the current weapon at the same poses as _SwitchToWeapon but
	/// without the lower and raise animations; the arrow cases also replay bow_idle. These offsets
	/// have to be kept in step with the ones in _SwitchToWeapon.
	/// </summary>
	public void ReloadWeapon()
    {
		if(PlayerFirstPersonGameObject.transform.localPosition.y != _defaultYHeight)
        {
			PlayerFirstPersonGameObject.transform.localPosition = new Vector3(PlayerFirstPersonGameObject.transform.localPosition.x,_defaultYHeight, PlayerFirstPersonGameObject.transform.localPosition.z);
        }
        switch (_currentWeaponType) 
        {
        case InventoryItemType.Club:
            if (RightHandGameObject != null)
            {
                ClubGameObject.active = true;
                ClubGameObject.transform.parent = RightHandGameObject.transform;
                ClubGameObject.transform.localRotation = Quaternion.identity;
                ClubGameObject.transform.localPosition = Vector3.zero;
                ClubGameObject.transform.localPosition = new Vector3(-0.1f, -0.037f, 0.035f);
                ClubGameObject.transform.Rotate(274.29f, 48.42f, 302.79f);
            }
            break;
        case InventoryItemType.Rock:
            if (RightHandGameObject != null)
            {
                RockGameObject.active = true;
                RockGameObject.transform.parent = RightHandGameObject.transform;
                RockGameObject.transform.localRotation = Quaternion.identity;
                RockGameObject.transform.localPosition = Vector3.zero;
                RockGameObject.transform.localPosition = new Vector3(-0.08304999f, -0.05595f, -0.03774987f);
                RockGameObject.transform.Rotate(42.749f, 335.2484f, 15.546f);
            }
            break;
        case InventoryItemType.Spear:
            SpearGameObject.active = true;
            if (RightHandGameObject != null)
            {
                SpearGameObject.transform.parent = RightHandGameObject.transform;
                SpearGameObject.transform.localRotation = Quaternion.identity;
                SpearGameObject.transform.localPosition = Vector3.zero;
                SpearGameObject.transform.localPosition = new Vector3(1.355865f, -1.582322f, -2.733461f);
                SpearGameObject.transform.Rotate(333.3831f, 331.633f, 188.9362f);
            }
            break;
        case InventoryItemType.RageArrow:
            PlayerFirstPersonGameObject.animation.Play("bow_idle");
			if(BowGameObject.transform.parent == null)
				SetBowWeaponGameObject();
			if (RightHandGameObject != null)
			{
                BowGameObject.SetActiveRecursively(true);
                RageArrowGameObject.SetActiveRecursively(true);
                RageArrowGameObject.transform.parent = RightHandGameObject.transform;
                RageArrowGameObject.transform.localRotation = Quaternion.identity;
                RageArrowGameObject.transform.localPosition = Vector3.zero;
                RageArrowGameObject.transform.localPosition = new Vector3(-0.02373988f, -0.031978f, -0.07430728f);
                RageArrowGameObject.transform.Rotate(357.593f, 275.8403f, 0f);
            }
            break;
        case InventoryItemType.RageBroadHeadTipArrow:
            PlayerFirstPersonGameObject.animation.Play("bow_idle");
			if(BowGameObject.transform.parent == null)
				SetBowWeaponGameObject();
			if (RightHandGameObject != null)
			{
                BowGameObject.SetActiveRecursively(true);
                RageBroadHeadTipArrowGameObject.SetActiveRecursively(true);
                RageBroadHeadTipArrowGameObject.transform.parent = RightHandGameObject.transform;
                RageBroadHeadTipArrowGameObject.transform.localRotation = Quaternion.identity;
                RageBroadHeadTipArrowGameObject.transform.localPosition = Vector3.zero;
                RageBroadHeadTipArrowGameObject.transform.localPosition = new Vector3(-0.02373988f, -0.031978f, -0.07430728f);
                RageBroadHeadTipArrowGameObject.transform.Rotate(357.593f, 275.8403f, 0f);
            }
            break;
        case InventoryItemType.RagePremiumFireTipArrow:
            PlayerFirstPersonGameObject.animation.Play("bow_idle");
			if(BowGameObject.transform.parent == null)
				SetBowWeaponGameObject();
			if (RightHandGameObject != null)
			{
                BowGameObject.SetActiveRecursively(true);
                RagePremiumFireTipGameObject.SetActiveRecursively(true);
                RagePremiumFireTipGameObject.transform.parent = RightHandGameObject.transform;
                RagePremiumFireTipGameObject.transform.localRotation = Quaternion.identity;
                RagePremiumFireTipGameObject.transform.localPosition = Vector3.zero;
                RagePremiumFireTipGameObject.transform.localPosition = new Vector3(-0.02373988f, -0.031978f, -0.07430728f);
                RagePremiumFireTipGameObject.transform.Rotate(357.593f, 275.8403f, 0f);
            }
            break;
        }
    }
	
	/// <summary>
	/// Raises the current weapon without changing it and ends in the idle clip recorded by the last
	/// switch.
	/// </summary>
	public void ShowWeapon()
    {
        PlayerFirstPersonGameObject.animation.Play("weapon_switch_up");
        PlayerFirstPersonGameObject.animation.PlayQueued(_idleAnimationKeyString);
    }
	
	/// <summary>
	/// Only lowers the weapon; the models stay attached and _idleAnimationKeyString is unchanged,
	/// so ShowWeapon can bring the same weapon back.
	/// </summary>
	public void HideWeapon()
    {
        PlayerFirstPersonGameObject.animation.Play("weapon_switch_down");
    }
	
	public void ClubEnemyInThirdPerson()
	{
        // The rig switch comes first so the clip plays on the active third-person object.
        SwitchToThirdPerson();
        PlayerThirdPersonAttackGameObject.animation.Play("club_dinosour");
	}
	
	public void TRexEatingPlayer()
    {
        SwitchToThirdPerson();
		PlayerThirdPersonAttackGameObject.animation.Play("TrexEatPlayer");
    }
	
	public void OtherDinosEatingPlayer()
    {
		SwitchToThirdPerson();
        // Turns off emission on the first ParticleSystem found under the third-person rig; the
        // call expects one to exist there.
        PlayerThirdPersonAttackGameObject.GetComponentInChildren<ParticleSystem>().enableEmission = false;
        PlayerThirdPersonAttackGameObject.animation.Play("OtherDinoEatPlayer");
    }
	
	public void ReverseClubAnimation()
    {
        // Stops only the club hit clip and starts nothing in its place.
        PlayerFirstPersonGameObject.animation.Stop("club_hit_front");
    }
	
	public void Death()
	{
		// Hides both rigs; Reset re-enables only the first-person one.
		PlayerFirstPersonGameObject.SetActiveRecursively(false);
		PlayerThirdPersonAttackGameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Restores the first-person rig and removes any ragdoll now, stopping a DestroyRagdoll
	/// coroutine started by name so it does not run later.
	/// </summary>
	public void Reset()
	{
		PlayerFirstPersonGameObject.SetActiveRecursively(true);
		if(_playerRagdollGameObject != null)
		{
			StopCoroutine("DestroyRagdoll");
			Destroy(_playerRagdollGameObject);
		}
	}
	
	#endregion
}
