/*
 * Runs a club swing as a 0.3 second timed window. UseWeapon starts a coroutine that plays the
 * swing sound, raises usage started, and opens the window. After the wait, it closes the window
 * and raises ready-for-use. Collisions come from the ProjectileController on the club instance and
 * count only while the window is open. For dinosaurs, the hit is reported against the ancestor
 * carrying the DinosaurController. The use and hit event argument objects are created once and
 * reused, so their contents change with every later swing or hit.
 */
using UnityEngine;
using System.Collections;
using System;


public class ClubWeaponController : WeaponController
{
    private WeaponUseEventArgs _weaponUseArgs;
    private WeaponHitEventArgs _weaponHitArgs;

    private bool _weaponInUse = false;

    private float _weaponTime = 0.3f;

    public GameObject ClubPrefab;

    private GameObject _clubGameObject;
    private ProjectileController _clubProjectileController;

    /// <summary>
    /// Kept as one string so Reset stops the same coroutine that UseWeapon starts by name.
    /// </summary>
    private static string strCoroutineUseWeaponHelper = "UseWeaponHelper";

    // Use this for initialization
    private void Start()
    {
        this._weaponInUse = false;
    }

    #region Weapon Methods

    public override void UseWeapon()
    {
        StartCoroutine(strCoroutineUseWeaponHelper);
    }

    private IEnumerator UseWeaponHelper()
    {
        if (this._weaponUseArgs == null)
        {
            this._weaponUseArgs = new WeaponUseEventArgs();
        }
        _weaponUseArgs.Weapon = InventoryItemType.Club;

        this.WeaponAudioController.PlaySound(WeaponSound.UseClub);

        this.OnWeaponUsageStarted(_weaponUseArgs);

        // The window opens only after the usage event, and hits are accepted until the wait ends.
        this._weaponInUse = true;
        yield return new WaitForSeconds(this._weaponTime);

        this._weaponInUse = false;

        this.OnWeaponReadyForUse(this._weaponUseArgs);
    }

    /// <summary>
    /// The first call creates the club and wires its ProjectileController back to this object.
    /// Later calls reactivate and return that same instance.
    /// </summary>
    public override GameObject PrepareWeaponForUse()
    {
        if (this._clubGameObject != null)
        {
            if (this._clubGameObject.active == false)
            {
                this._clubGameObject.SetActiveRecursively(true);
            }
        }
        else
        {
            this._clubGameObject = Instantiate(this.ClubPrefab) as GameObject;
            this._clubProjectileController = _clubGameObject.GetComponent<ProjectileController>();
            this._clubProjectileController.Delegate = this;
            this._clubProjectileController.WeaponInventoryType = InventoryItemType.Club;
        }

        return this._clubGameObject;
    }

    public override void UnPrepareWeaponAfterUse()
    {
        // Requires a prior PrepareWeaponForUse, since the club instance is created there. Clearing
        // the parent detaches it from whatever held it.
        if (this._clubGameObject.active == true)
        {
            this._clubGameObject.SetActiveRecursively(false);
        }
        this._clubGameObject.transform.parent = null;       
    }

    #endregion

    #region ProjectileController.ProjectileControllerDelegate Methods

    public override void NotifyWeaponCollision(GameObject targetGameObject, InventoryItemType weaponInventoryType, WeaponTargetType weaponTargetType)
    {
        // Touches while no swing is running are dropped, so an idle club causes no hits.
        if (!this._weaponInUse)
        {
            return;
        }

        if (this._weaponHitArgs == null)
        {
            this._weaponHitArgs = new WeaponHitEventArgs();
            this._weaponHitArgs.Target = new WeaponTarget();
        }

        this._weaponHitArgs.Target.TargetType = weaponTargetType;
        this._weaponHitArgs.Weapon = weaponInventoryType;

        if (weaponTargetType == WeaponTargetType.Dinosaur)
        {
            Transform currentTransform = targetGameObject.transform;

            // Climbs parents until an object with a DinosaurController is found. If none has one,
            // the root of the hierarchy becomes the target.
            while (currentTransform.parent != null)
            {
                if (currentTransform.GetComponent<DinosaurController>() == null)
                {
                    currentTransform = currentTransform.parent;
                    continue;
                }
                else
                {
                    break;
                }
            }

            this._weaponHitArgs.Target.TargetGameObject = currentTransform.gameObject;
        }
        else
        {
            this._weaponHitArgs.Target.TargetGameObject = targetGameObject;
        }


        this.WeaponAudioController.PlaySound(WeaponSound.ClubHit);

        this.OnWeaponHit(this._weaponHitArgs);
    }

    #endregion

    public override void Reset()
    {
        // Stopping mid-swing skips the ready-for-use event for that swing.
        StopCoroutine(strCoroutineUseWeaponHelper);
        this._weaponInUse = false;
    }
}
