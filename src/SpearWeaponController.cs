/*
 * Manages a pool of spear projectiles and runs the throw sequence for one weapon.
 * CreateSpearFromPool and DeleteSpearFromPool move spears between an available list and a running
 * list. PrepareWeaponForUse gets the spear to hold and turns its trail off. UseWeapon starts
 * LaunchProjectile, which raises the usage event, releases the held spear from ThrowFromPosition
 * along ThrowDirection, schedules its return to the pool after its lifetime, and then raises the
 * reload and ready events. NotifyWeaponCollision turns hits into OnWeaponHit events. Reset stops
 * pending coroutines and destroys every spear.
 */
using UnityEngine;
using System.Collections;

public class SpearWeaponController : WeaponController
{
    #region Local Defines
    /// <summary>
    /// Seconds a launched spear stays out before RestoreProjectileAfterLifetime stops it and
    /// returns it to the pool.
    /// </summary>
    private const float kProjectileLifeTime = 5f;
    #endregion
    #region Local Members
    
    /// <summary>
    /// Both event-args objects are created lazily and then reused for every event, so listeners get
    /// the same instance each time and its fields are overwritten by the next use or hit.
    /// </summary>
    private WeaponUseEventArgs _weaponUseArgs;
    private WeaponHitEventArgs _weaponHitArgs;

    /// <summary>
    /// Delay in seconds between OnWeaponUsageStarted and the moment the spear actually leaves.
    /// </summary>
    private float _weaponTime = 0.25f;
    /// <summary>
    /// Delay after release before OnWeaponReadyForReload. OnWeaponReadyForUse follows at the end of
    /// that frame, so one throw takes 0.25 + 0.3 seconds plus a frame.
    /// </summary>
    private float _reloadTime = 0.3f;
    /// <summary>
    /// Coroutines are started by these name strings so that Reset can stop them with StopCoroutine
    /// by the same names.
    /// </summary>
    private static string strCoroutineLaunchProjectile = "LaunchProjectile";
    private static string strCoroutineRestoreProjectile = "RestoreProjectileAfterLifetime";


    /// <summary>
    /// Read only after the _weaponTime wait in LaunchProjectile, so a value set during that wait is
    /// the one used.
    /// </summary>
    private Vector3 _throwFromPosition;
    private Vector3 _throwDirection;

    /// <summary>
    /// The two lists form the pool: _availableObjects holds deactivated spears ready for reuse, and
    /// _runningObjects holds spears handed out, whether held or in flight.
    /// </summary>
    System.Collections.ArrayList _availableObjects = new System.Collections.ArrayList(5);
    System.Collections.ArrayList _runningObjects = new System.Collections.ArrayList(5);

    #endregion
    #region Unity Editor Members
    
    #endregion
    #region Properties
    public Vector3 ThrowFromPosition
    {
        get{return _throwFromPosition;}
        set{_throwFromPosition = value;}
    }

    public Vector3 ThrowDirection
    {
        get{return _throwDirection;}
        set{_throwDirection = value;}
    }
    #endregion
    #region Unity Editable Properties
    public GameObject ProjectilePrefab;
    #endregion
    #region Pool Management Methods
    /// <summary>
    /// Reuses the last available spear, or instantiates a new one when none is free. Only the reuse
    /// path reactivates the object here; PrepareWeaponForUse activates a spear if it is inactive.
    /// </summary>
    GameObject CreateSpearFromPool()
    {
        GameObject obj = null;
        if( _availableObjects.Count == 0)
        {
            obj = GameObject.Instantiate(ProjectilePrefab) as GameObject;
            _runningObjects.Add(obj);
        }
        else
        {
            int objectIndex = _availableObjects.Count - 1;
            obj = _availableObjects[objectIndex] as GameObject;
            // Unity's == reports a destroyed object as null, so a replacement is instantiated in
            // that case.
            if(obj == null)// In case the object was deleted from outside
            {
                obj = GameObject.Instantiate(ProjectilePrefab) as GameObject;
                obj.transform.parent = null;
            }
            else
            {
                _availableObjects.RemoveAt(objectIndex);
            }
            _runningObjects.Add(obj);
            obj.SetActiveRecursively(true);
        }
        return obj;
    }
    
    /// <summary>
    /// Both callers clear the spear's parent first, so pooled spears sit at the scene root while
    /// inactive.
    /// </summary>
    void DeleteSpearFromPool(GameObject obj)
    {
        obj.SetActiveRecursively(false);
        _runningObjects.Remove(obj);
        _availableObjects.Add(obj);
    }
    
    void DestroyAllSpearsFromPool()
    {
        // Snapshots are iterated because removing from an ArrayList while a foreach runs over it
        // throws InvalidOperationException.
        System.Collections.ArrayList availableObjectsCopy = new System.Collections.ArrayList(5);
        System.Collections.ArrayList runningObjectsCopy = new System.Collections.ArrayList(5);
        
        foreach(Object obj in _runningObjects)
        {
            runningObjectsCopy.Add(obj);
        }
        foreach(Object obj in _availableObjects)
        {
            availableObjectsCopy.Add(obj);
        }
        foreach(Object obj in runningObjectsCopy)
        {
            _runningObjects.Remove(obj);
            Destroy(obj);
        }
        foreach(Object obj in availableObjectsCopy)
        {
            _availableObjects.Remove(obj);
            Destroy(obj);
        }
        // Also sweeps the scene for objects tagged "Weapons" that carry a Spear
        // ProjectileController. This catches spears that are in neither list.
        GameObject[] objects = GameObject.FindGameObjectsWithTag("Weapons");
        foreach(GameObject obj in objects)
        {
            ProjectileController objectProjectileController = obj.GetComponent<ProjectileController>();
            if(objectProjectileController != null && objectProjectileController.WeaponInventoryType == InventoryItemType.Spear)
            {
                Destroy(obj);
            }
        }
        _runningObjects.RemoveRange(0, _runningObjects.Count);
        _availableObjects.RemoveRange(0, _availableObjects.Count);
    }
    #endregion
    #region WeaponController Implementation
    /// <summary>
    /// Keeps the currently held spear if there is one. The trail stays disabled while the spear is
    /// held and is enabled only at launch.
    /// </summary>
    public override GameObject PrepareWeaponForUse()
    {
        if(_currentWeaponGameObject == null)
        {
            _currentWeaponGameObject = CreateSpearFromPool();
        }
            
        if(!_currentWeaponGameObject.active)
        {
            _currentWeaponGameObject.SetActiveRecursively(true);
        }
        
        TrailRenderer weaponTrailRenderer = _currentWeaponGameObject.GetComponentInChildren<TrailRenderer>();
        if(weaponTrailRenderer != null)
        {
            weaponTrailRenderer.enabled = false;
        }
        return _currentWeaponGameObject;
    }

    /// <summary>
    /// Returns a held but unthrown spear to the pool and forgets it.
    /// </summary>
    public override void UnPrepareWeaponAfterUse()
    {
        if(_currentWeaponGameObject != null)
        {
            _currentWeaponGameObject.transform.parent = null;
            DeleteSpearFromPool(_currentWeaponGameObject);
            _currentWeaponGameObject = null;
        }
    }

    /// <summary>
    /// Fire-and-forget: each call starts its own LaunchProjectile coroutine and returns at once.
    /// </summary>
    public override void UseWeapon()
    {
        StartCoroutine(strCoroutineLaunchProjectile);
    }

    IEnumerator LaunchProjectile()
    {
        if(_currentWeaponGameObject == null)
        {
            _currentWeaponGameObject = PrepareWeaponForUse();
        }
        if(!_currentWeaponGameObject.active)
        {
            _currentWeaponGameObject.SetActiveRecursively(true);
        }
        if(_weaponUseArgs == null)
        {
            _weaponUseArgs = new WeaponUseEventArgs();
            _weaponUseArgs.Weapon = InventoryItemType.Spear;
        }
        OnWeaponUsageStarted(_weaponUseArgs);
        yield return new WaitForSeconds(_weaponTime);
        // Clearing the field hands the spear over to flight, so the next PrepareWeaponForUse takes
        // a fresh spear from the pool.
        GameObject projectileGameObject = _currentWeaponGameObject;
        _currentWeaponGameObject = null;
        
        projectileGameObject.transform.parent = null;
        ProjectileController projectile = projectileGameObject.GetComponent<ProjectileController>();
        projectile.Delegate = this;
        // DestroyAllSpearsFromPool relies on this type to recognise stray spears in its scene
        // sweep.
        projectile.WeaponInventoryType = InventoryItemType.Spear;
        TrailRenderer projectileTrailRenderer = projectileGameObject.GetComponentInChildren<TrailRenderer>();
        if(projectileTrailRenderer != null)
        {
            projectileTrailRenderer.enabled = true;
        }
        WeaponAudioController.PlaySound(WeaponSound.Spear);
        
        projectile.LaunchProjectile(_throwFromPosition, _throwDirection);
        // Runs separately so the 5-second lifetime is not tied to the reload timing below. The
        // projectile is passed as the single argument of the name-based start.
        StartCoroutine(strCoroutineRestoreProjectile, projectile);
                
        yield return new WaitForSeconds(_reloadTime);
        OnWeaponReadyForReload(_weaponUseArgs);
        yield return new WaitForEndOfFrame();
        OnWeaponReadyForUse(_weaponUseArgs);
    }
    
    IEnumerator RestoreProjectileAfterLifetime(ProjectileController projectile)
    {
        yield return new WaitForSeconds(kProjectileLifeTime);
        // This check covers a projectile that was destroyed during the wait.
        if(projectile != null)
        {
            projectile.StopProjectile();
            TrailRenderer projectileTrailRenderer = projectile.gameObject.GetComponentInChildren<TrailRenderer>();
            if(projectileTrailRenderer != null)
            {
                projectileTrailRenderer.enabled = false;
            }
            DeleteSpearFromPool(projectile.gameObject);
        }
    }
        
    /// <summary>
    /// Coroutines are stopped first, so no pending launch or lifetime return touches spears after
    /// they are destroyed.
    /// </summary>
    public override void Reset()
    {
        StopCoroutine(strCoroutineRestoreProjectile);
        StopCoroutine(strCoroutineLaunchProjectile);
        Destroy(_currentWeaponGameObject);
        _currentWeaponGameObject = null;
        
        DestroyAllSpearsFromPool();
    }
    #endregion
    #region Notification Methods
    public override void NotifyWeaponCollision(GameObject targetGameObject, InventoryItemType weaponInventoryType, WeaponTargetType weaponTargetType)
    {
        if(_weaponHitArgs == null)
        {
            _weaponHitArgs = new WeaponHitEventArgs();
            _weaponHitArgs.Target = new WeaponTarget();
        }
        _weaponHitArgs.Target.TargetType = weaponTargetType;
        _weaponHitArgs.Weapon = weaponInventoryType;
        
        // Climbs from the hit object through its parents until it finds a DinosaurController or
        // reaches the root. For example, a hit on a leg collider reports the object that carries
        // the controller.
        if(weaponTargetType == WeaponTargetType.Dinosaur)
        {
            Transform t = targetGameObject.transform;
            while (t.parent != null)
            {
                if(t.GetComponent<DinosaurController>() == null)
                {
                    t = t.parent;
                }
                else
                {
                    break;
                }
            }
            _weaponHitArgs.Target.TargetGameObject = t.gameObject;
        }
        else
        {
            _weaponHitArgs.Target.TargetGameObject = targetGameObject;
        }
        WeaponAudioController.PlaySound(WeaponSound.SpearHit);
        OnWeaponHit(_weaponHitArgs);
        
   
     }
     #endregion
}
