using UnityEngine;

/// <summary>
/// WeaponController
///     Provides base implementation for all Weapon Classes
/// </summary>
public abstract class WeaponController : MonoBehaviour
{
    #region Member Variables

    /// <summary>
    /// Holds a reference to the weapon audio controller
    /// </summary>
    public WeaponAudioController WeaponAudioController;

    protected GameObject _currentWeaponGameObject;

    #endregion

    #region Events

    /// <summary>
    /// Occurs when the usage of the weapon has started (e.g. Player has clicked mouse)
    /// </summary>
    public event WeaponUsageStartedEventHandler WeaponUsageStarted;


    /// <summary>
    /// Occurs when the weapon has finished its usage and is ready to be used again
    /// </summary>
    public event WeaponReadyForUseEventHandler WeaponReadyForUse;


    /// <summary>
    /// Occurs when the weapon has hit something
    /// </summary>
    public event WeaponHitEventHandler WeaponHit;

    /// <summary>
    /// Occurs when the weapon is ready for reload
    /// </summary>
    public event WeaponReloadEventHandler WeaponReadyForReload;

    /// <summary>
    /// Rasies'the WeaponUsageStarted event
    /// </summary>
    /// <param name="args">Event arguments for the event</param>
    protected void OnWeaponUsageStarted(WeaponUseEventArgs args)
    {
        if (WeaponUsageStarted != null) WeaponUsageStarted(this, args);
    }

    /// <summary>
    /// Raises the WeaponReadyForUse event
    /// </summary>
    /// <param name="args">Event arguments for the event</param>
    protected void OnWeaponReadyForUse(WeaponUseEventArgs args)
    {
        if (WeaponReadyForUse != null) WeaponReadyForUse(this, args);
    }

    /// <summary>
    /// Raises the WeaponHit event
    /// </summary>
    /// <param name="args">Event arguments for the event</param>
    protected void OnWeaponHit(WeaponHitEventArgs args)
    {
        if (WeaponHit != null) WeaponHit(this, args);
    }

    /// <summary>
    /// Raises the WeaponReadyForReload event
    /// </summary>
    /// <param name="args">Event arguments for the event</param>
    protected void OnWeaponReadyForReload(WeaponUseEventArgs args)
    {
        if (WeaponReadyForReload != null) WeaponReadyForReload(this, args);
    }

    #endregion

    #region Behavior

    /// <summary>
    /// Function to initiate the use of the Weapon
    /// </summary>
    public abstract void UseWeapon();

    /// <summary>
    /// Function to reset the weapon back to its original state
    /// </summary>
    public abstract void Reset();

    /// <summary>
    /// Prepare the weapon for usage
    /// </summary>
    /// <returns>Returns an object that represents the weapon.</returns>
    /// <remarks>This function must be overridden by any class that derives from the base Weapon class.</remarks>
    public abstract GameObject PrepareWeaponForUse();

    /// <summary>
    /// Put the game object away after weapon use
    /// </summary>
    public abstract void UnPrepareWeaponAfterUse();

    public abstract void NotifyWeaponCollision(GameObject targetGameObject, InventoryItemType weaponInventoryType,
                                               WeaponTargetType weaponTargetType);

    #endregion
}
