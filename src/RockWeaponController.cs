/*
 * Throws pooled rocks and reports their hits. UseWeapon starts a coroutine that waits out a
 * wind-up, detaches the held rock and hands it to its ProjectileController with this controller as
 * Delegate. The rock is launched from ThrowFromPosition along ThrowDirection, then reload and
 * ready events are raised. A second coroutine returns each rock to the pool after five seconds.
 * Rocks move between _availableObjects (inactive, reusable) and _runningObjects (held or flying).
 * The projectile calls NotifyWeaponCollision, which fills hit event data and resolves dinosaur
 * hits to the object carrying DinosaurController.
 */
using UnityEngine;
using System.Collections;

public class RockWeaponController : WeaponController
{
    /// <summary>
    /// The names are kept as strings because Reset stops these coroutines by name, which only works
    /// for coroutines started by name.
    /// </summary>
    private static string strCoroutineLaunchProjectile = "LaunchProjectile";
    private static string strCoroutineRestoreProjectile = "RestoreProjectileAfterLifetime";

    /// <summary>
    /// Seconds a launched rock flies before it is stopped and returned to the pool.
    /// </summary>
    private const float kProjectileLifeTime = 5.0f;

    public GameObject ProjectilePrefab;
    
    private WeaponUseEventArgs _weaponUseArgs;
    private WeaponHitEventArgs _weaponHitArgs;

    private Vector3 _throwFromPosition;
    private Vector3 _throwDirection;
    /// <summary>
    /// Wind-up before release, and the delay from release to the reload event, both in seconds.
    /// </summary>
    private float _weaponTime = 0.28f;
    private float _reloadTime = 0.2f;
    private ArrayList _availableObjects = new ArrayList(5);
	private ArrayList _runningObjects = new ArrayList(5);
	
    public Vector3 ThrowFromPosition
    {
        get { return _throwFromPosition; }
        set { _throwFromPosition = value; }
    }

    public Vector3 ThrowDirection
    {
        get { return _throwDirection; }
        set { _throwDirection = value; }
    }
    
    /// <summary>
    /// Takes the last available rock, or instantiates one when the pool is empty. Either way the
    /// rock joins _runningObjects.
    /// </summary>
    private GameObject CreateRockFromPool()
    {
		GameObject instantiatedRock = null;
		if (_availableObjects.Count == 0)
		{
			instantiatedRock = Instantiate(ProjectilePrefab) as GameObject;
			instantiatedRock.transform.parent = null;
			_runningObjects.Add(instantiatedRock);
		}
		else
		{
			int objIndexLast = _availableObjects.Count - 1;
			instantiatedRock = _availableObjects[objIndexLast] as GameObject;
			// When the last entry compares equal to null, a fresh rock is instantiated and that
			// entry is left in the list.
			if (instantiatedRock == null)
			{
				instantiatedRock = Instantiate(ProjectilePrefab) as GameObject;
				instantiatedRock.transform.parent = null;
			}
			else
			{
				_availableObjects.RemoveAt(objIndexLast);
				
			}
			_runningObjects.Add(instantiatedRock);
			// Rocks were deactivated when returned to the pool, so they are reactivated here.
			instantiatedRock.SetActiveRecursively(true);

		}
		return instantiatedRock;
    }

	/// <summary>
	/// Deactivates the rock and moves it from the running list to the available list.
	/// </summary>
	private void DeleteRockFromPool(GameObject obj)
	{
		obj.SetActiveRecursively(false);
		_runningObjects.Remove(obj);
		_availableObjects.Add(obj);
	}
	
	private void DestroyAllRocksFromPool()
	{
		// Destroys the pooled rocks (the idle ones are inactive, which the tag search misses) and
		// every object tagged Weapons whose ProjectileController is rock-typed, then empties both
		// lists so neither keeps destroyed rocks.
		foreach (Object objIn in _runningObjects) { Destroy(objIn); }
		foreach (Object objIn in _availableObjects) { Destroy(objIn); }
		GameObject [] arrWeaponsTemp = GameObject.FindGameObjectsWithTag("Weapons");
		ProjectileController projCtr;
		foreach (GameObject objIn in arrWeaponsTemp)
		{
			projCtr = objIn.GetComponent<ProjectileController>();
			if (projCtr != null)
			{
				if (projCtr.WeaponInventoryType == InventoryItemType.Rock)
				{
					Destroy(objIn);
				}
			}
		}
		
		_runningObjects.RemoveRange(0, _runningObjects.Count);
		_availableObjects.RemoveRange(0, _availableObjects.Count);
	}
	
    public override GameObject PrepareWeaponForUse()
    {
        if (_currentWeaponGameObject == null)
        {
            _currentWeaponGameObject = CreateRockFromPool();
        }

        // always make sure this is enabled otherwise we could disable it when we disable
        // our spears.
        if (!_currentWeaponGameObject.active)
        {
            _currentWeaponGameObject.SetActiveRecursively(true);
        }

        // Collisions stay off while the rock is held; ProjectileController.LaunchProjectile turns
        // them back on.
        _currentWeaponGameObject.rigidbody.detectCollisions = false;
        return _currentWeaponGameObject;
    }

    public override void UnPrepareWeaponAfterUse()
    {
        // this method is called when the player puts the weapon away (PlayerController.SwitchToWeapon).
        // as a result, we will un-parent the rock in hand, making sure it does not track the player's
        // position anymore, and return it to the pool
        if (_currentWeaponGameObject != null)
        {
            _currentWeaponGameObject.transform.parent = null;
			DeleteRockFromPool(_currentWeaponGameObject);
            _currentWeaponGameObject = null;
        }
    }

    public override void UseWeapon()
    {
        StartCoroutine(strCoroutineLaunchProjectile);
    }

    IEnumerator LaunchProjectile()
    {
        if (_currentWeaponGameObject == null)
        {
            _currentWeaponGameObject = PrepareWeaponForUse();
        }

        // always make sure this is enabled otherwise we could disable it when we disable
        // our spears.
        if (!_currentWeaponGameObject.active)
        {
            _currentWeaponGameObject.SetActiveRecursively(true);
        }

        // The event args are created once and reused for every throw.
        if (_weaponUseArgs == null)
        {
            _weaponUseArgs = new WeaponUseEventArgs();
            _weaponUseArgs.Weapon = InventoryItemType.Rock;
        }
        OnWeaponUsageStarted(_weaponUseArgs);

        // wait until wind-up time is complete
        yield return new WaitForSeconds(_weaponTime);

        // we need a temporary reference to the current weapon because
        // 1) we store the current weapon as a private variable in the Weapon Controller base class, and
        // 2) we need to control the release of projectiles by "greatly increasing" the weapon cool down
        //    time
        GameObject projectileGameObject = _currentWeaponGameObject;
        // Clearing the field makes the next throw draw a different rock from the pool while this
        // one flies.
        _currentWeaponGameObject = null;

        // decouple this game object from the player's hand
        projectileGameObject.transform.parent = null;

        ProjectileController projectile = projectileGameObject.GetComponent<ProjectileController>();
        projectile.Delegate = this;
        projectile.WeaponInventoryType = InventoryItemType.Rock;
     	// Rocks never stick; ProjectileController also skips attaching for rock types.
     	projectile.AttachToTarget = false;
        WeaponAudioController.PlaySound(WeaponSound.UseRock);
        projectile.LaunchProjectile(_throwFromPosition, _throwDirection);
       	
        	// Each throw starts its own lifetime timer with its own projectile, so several rocks
        	// can fly at once.
        	StartCoroutine(strCoroutineRestoreProjectile, projectile);
        	
        // Per throw: 0.28 s wind-up, release, 0.2 s to the reload event, then the end of one frame
        // to the ready event.
        yield return new WaitForSeconds(_reloadTime);
        OnWeaponReadyForReload(_weaponUseArgs);
        
        yield return new WaitForEndOfFrame();
        OnWeaponReadyForUse(_weaponUseArgs);
    }

    IEnumerator RestoreProjectileAfterLifetime(ProjectileController projectile)
    {
        yield return new WaitForSeconds(kProjectileLifeTime);

        // The null check covers a projectile destroyed during the five-second wait.
        if (projectile != null)
        {
            projectile.StopProjectile();
            DeleteRockFromPool(projectile.gameObject);
        }
    }

    public override void Reset()
    {
        // Stopping both coroutines before destroying rocks keeps pending timers from acting on
        // destroyed objects.
        StopCoroutine(strCoroutineRestoreProjectile);
        StopCoroutine(strCoroutineLaunchProjectile);

        Destroy(_currentWeaponGameObject);
        _currentWeaponGameObject = null;
        DestroyAllRocksFromPool ();

    }

    public override void NotifyWeaponCollision(GameObject targetGameObject, InventoryItemType weaponInventoryType, WeaponTargetType weaponTargetType)
    {
        if (_weaponHitArgs == null)
        {
            // Hit args and their Target are allocated once and overwritten on every hit, so
            // listeners see the same instance each time.
            _weaponHitArgs = new WeaponHitEventArgs();
            _weaponHitArgs.Target = new WeaponTarget();
        }

        _weaponHitArgs.Target.TargetType = weaponTargetType;
        _weaponHitArgs.Weapon = weaponInventoryType;

        // extra check for dinosaurs because of a convention we follow where the WeaponCollider
        // is of a "child" -- we must find the actual DinosaurController!
        if (weaponTargetType == WeaponTargetType.Dinosaur)
        {
            Transform t = targetGameObject.transform;

            // Climbs the hierarchy to the first object with DinosaurController; e.g. a collider on
            // a child bone reports its dinosaur root. With no such object, t ends at the topmost
            // parent.
            while (t.parent != null)
            {
                if (t.GetComponent<DinosaurController>() == null)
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

        WeaponAudioController.PlaySound(WeaponSound.RockHit);

        OnWeaponHit(_weaponHitArgs);
    }
}
