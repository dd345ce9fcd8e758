/*
 * Pools, fires and recycles arrows of three kinds for a bow weapon. Each arrow type keeps its own
 * idle and running lists plus one held arrow, and setting ArrowType picks the prefab and sound
 * used. UseWeapon starts LaunchProjectile, which readies an arrow, raises the usage event, waits,
 * releases the arrow through its ProjectileController, then schedules
 * RestoreProjectileAfterLifetime to put it back in the pool. Hits come back through
 * NotifyWeaponCollision, which plays the hit sound and raises the hit event. Reset stops pending
 * coroutines and destroys every arrow.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class BowWeaponController: WeaponController { 
    /// <summary>
    /// Number of seconds a fired arrow stays out before it is stopped and returned to its pool.
    /// </summary>
    const System.Single kProjectileLifeTime = 5.0f;
 
    WeaponUseEventArgs _weaponUseArgs;
    WeaponHitEventArgs _weaponHitArgs;
    UnityEngine.Vector3 _fireFromPosition;
    UnityEngine.Vector3 _fireDirection;
    public UnityEngine.GameObject BowPrefab;
    UnityEngine.GameObject _bowGameObject;
 
 
    /// <summary>
    /// Seconds between the launch and the reload event.
    /// </summary>
    System.Single _reloadTime = 0.3f;
    /// <summary>
    /// Seconds between the usage-started event and the actual launch; together with the reload
    /// time, a shot raises its reload event 0.55 seconds after it starts.
    /// </summary>
    System.Single _weaponTime = 0.25f;
	
	public UnityEngine.GameObject RageArrowPrefab;
    
	public UnityEngine.GameObject RageBroadHeadTipArrowPrefab;
	public UnityEngine.GameObject RagePremiumFireTipArrowPrefab;
	private UnityEngine.GameObject _currentRageArrowGameObject;
	private UnityEngine.GameObject _currentRageBroadHeadArrowGameObject;
	private UnityEngine.GameObject _currentRagePremiumFireTipArrowGameObject;

    /// <summary>
    /// Prefab instantiated for new arrows. It is set only through the ArrowType setter, so
    /// ArrowType must be assigned before the first arrow is created.
    /// </summary>
    UnityEngine.GameObject ProjectilePrefab;

	
	InventoryItemType _currentArrowType = InventoryItemType.RageArrow;
	WeaponSound _currentWeaponSoundType = WeaponSound.NormalArrow;
	
	/// <summary>
	/// These point at one type's idle and running lists. CreateArrowFromPool and
	/// DeleteArrowFromPool reassign them on every call, so they are valid only within that call.
	/// </summary>
	System.Collections.ArrayList _runningObjects;
	System.Collections.ArrayList _availableObjects;
	
	System.Collections.ArrayList _availableRageArrowObjects = new System.Collections.ArrayList(5);
	System.Collections.ArrayList _availableRageBroadHeadArrowObjects = new System.Collections.ArrayList(5);
	System.Collections.ArrayList _availableRagePremiumFireTipArrowObject = new System.Collections.ArrayList(5);
	
	System.Collections.ArrayList _runningRageArrowObjects = new System.Collections.ArrayList(5);
	System.Collections.ArrayList _runningRageBroadHeadArrowObjects = new System.Collections.ArrayList(5);
	System.Collections.ArrayList _runningRagePremiumFireTipArrowObjects = new System.Collections.ArrayList(5);

    const System.String strCoroutineLaunchProjectile = "LaunchProjectile";
    const System.String strCoroutineRestoreProjectile = "RestoreProjectileAfterLifetime";
 
    /// <summary>
    /// Created from BowPrefab on first read if nothing has been assigned or the previous instance
    /// was destroyed.
    /// </summary>
    public UnityEngine.GameObject BowGameObject {
		get {
			if( _bowGameObject == null ) {
				_bowGameObject = UnityEngine.Object.Instantiate(BowPrefab) as UnityEngine.GameObject;
			}
			return _bowGameObject;
		} set {
			_bowGameObject = value;
		}
	} 
	
    public UnityEngine.Vector3 FireFromPosition {
		get {
			return _fireFromPosition;
		} set {
			_fireFromPosition = value;
		}
	} 
	
    public UnityEngine.Vector3 FireDirection {
		get {
			return _fireDirection;
		} set {
			_fireDirection = value;
		}
	} 
    /// <summary>
    /// Setting the type also switches the prefab and launch sound, so a change takes effect for the
    /// next arrow drawn from the pool.
    /// </summary>
    public InventoryItemType ArrowType { get { return _currentArrowType; } set { _currentArrowType = value; this.SetProjectilePrefab(); } }
	
	
    /// <summary>
    /// Returns null for any other item type and leaves the shared list fields unchanged.
    /// </summary>
    private UnityEngine.GameObject CreateArrowFromPool (InventoryItemType arrowType) {

		switch( arrowType ) {
			case InventoryItemType.RageArrow: {
				_availableObjects = _availableRageArrowObjects;
				_runningObjects = _runningRageArrowObjects;
				break;
			}
			case InventoryItemType.RageBroadHeadTipArrow: {
				_availableObjects = _availableRageBroadHeadArrowObjects;
				_runningObjects = _runningRageBroadHeadArrowObjects;
				break;
			}
			case InventoryItemType.RagePremiumFireTipArrow: {
				_availableObjects = _availableRagePremiumFireTipArrowObject;
				_runningObjects = _runningRagePremiumFireTipArrowObjects;
				break;
			}
			default: {
				return null;
			}
		}
	
		UnityEngine.GameObject projectileGameObject = null;
		// When the pool is empty, a fresh instance goes straight onto the running list.
		if( _availableObjects.Count == 0 ) {
			projectileGameObject = UnityEngine.Object.Instantiate(ProjectilePrefab) as UnityEngine.GameObject;
			// Note: do not move the prefab, as it needs the CamereShootingController to be the parent.
			_runningObjects.Add(projectileGameObject);
		} else {
			int count = _availableObjects.Count;
			projectileGameObject = (UnityEngine.GameObject)_availableObjects[count -1];
			// A destroyed object in the idle list compares equal to null in Unity, so a new
			// instance is made in its place.
			if( projectileGameObject == null ) {
				projectileGameObject = UnityEngine.Object.Instantiate(ProjectilePrefab) as UnityEngine.GameObject;
				projectileGameObject.transform.parent = null;
			} else {
				_availableObjects.RemoveAt(count-1);
			}
			_runningObjects.Add(projectileGameObject);
			// Idle arrows were deactivated on return, so reused ones are switched back on.
			projectileGameObject.SetActiveRecursively(true);
		}
		
		
		
		return projectileGameObject;
	} 
	
	
 
    /// <summary>
    /// The pool is chosen from the projectile's own WeaponInventoryType, so an arrow returns to the
    /// lists of the kind it was fired as, even if ArrowType has changed since.
    /// </summary>
    private void DeleteArrowFromPool (ProjectileController projectileController, InventoryItemType arrowType) {
		
		UnityEngine.GameObject projectileGameObject = projectileController.gameObject;
		switch( projectileController.WeaponInventoryType ) {
			case InventoryItemType.RageArrow: {
				_availableObjects = _availableRageArrowObjects;
				_runningObjects = _runningRageArrowObjects;
				break;
			}
			case InventoryItemType.RageBroadHeadTipArrow: {
				_availableObjects = _availableRageBroadHeadArrowObjects;
				_runningObjects = _runningRageBroadHeadArrowObjects;
				break;
			}
			case InventoryItemType.RagePremiumFireTipArrow: {
				// Fire-tip particles are switched back to local space while the arrow sits idle;
				// LaunchProjectile switches them to world space when the arrow flies.
				UnityEngine.ParticleEmitter particles = projectileController.GetComponentInChildren<UnityEngine.ParticleEmitter>();
				if( particles != null ) {
					 particles.useWorldSpace = false;
				}
				
				_availableObjects = _availableRagePremiumFireTipArrowObject;
				_runningObjects = _runningRagePremiumFireTipArrowObjects;
				break;
			}
			default: {
				return;
			}
		}
		
		projectileGameObject.SetActiveRecursively(false);
		_runningObjects.Remove(projectileGameObject);
		_availableObjects.Add(projectileGameObject);
	} 
	
	
 
    /// <summary>
    /// Destroys every idle and running arrow of all three kinds and empties the lists.
    /// </summary>
    private void DestroyAllArrowsFromPool () {
		foreach( UnityEngine.GameObject arrowGameObject in _availableRageArrowObjects) { UnityEngine.Object.Destroy(arrowGameObject);  }
    foreach( UnityEngine.GameObject arrowGameObject in _runningRageArrowObjects) { UnityEngine.Object.Destroy(arrowGameObject); }
		_availableRageArrowObjects.RemoveRange(0, _availableRageArrowObjects.Count);
		_runningRageArrowObjects.RemoveRange(0, _runningRageArrowObjects.Count);
		
		foreach( UnityEngine.GameObject arrowGameObject in _availableRageBroadHeadArrowObjects) { UnityEngine.Object.Destroy(arrowGameObject);  }
    foreach( UnityEngine.GameObject arrowGameObject in _runningRageBroadHeadArrowObjects) { UnityEngine.Object.Destroy(arrowGameObject); }
		_availableRageBroadHeadArrowObjects.RemoveRange(0, _availableRageBroadHeadArrowObjects.Count);
		_runningRageBroadHeadArrowObjects.RemoveRange(0, _runningRageBroadHeadArrowObjects.Count);
		
		foreach( UnityEngine.GameObject arrowGameObject in _availableRagePremiumFireTipArrowObject) { UnityEngine.Object.Destroy(arrowGameObject);  }
    foreach( UnityEngine.GameObject arrowGameObject in _runningRagePremiumFireTipArrowObjects) { UnityEngine.Object.Destroy(arrowGameObject); }
		
		 // Also destroys any arrow in the scene that is tagged Weapons and has a
		 // ProjectileController of one of the three arrow types, whether or not it is in a list.
		 UnityEngine.GameObject[] weapons = UnityEngine.GameObject.FindGameObjectsWithTag("Weapons");
		ProjectileController projectileController;
		foreach( UnityEngine.GameObject go in weapons ) {
			projectileController = go.GetComponent<ProjectileController>();
			if( projectileController != null ) {
				if( projectileController.WeaponInventoryType == InventoryItemType.RageBroadHeadTipArrow ||
					projectileController.WeaponInventoryType == InventoryItemType.RagePremiumFireTipArrow ||
					projectileController.WeaponInventoryType == InventoryItemType.RageArrow) {
						UnityEngine.Object.Destroy(go);
					}
			}
		}
		
		_availableRagePremiumFireTipArrowObject.RemoveRange(0, _availableRagePremiumFireTipArrowObject.Count);
		_runningRagePremiumFireTipArrowObjects.RemoveRange(0, _runningRagePremiumFireTipArrowObjects.Count);
	} 
	
    /// <summary>
    /// Reuses the arrow already held for the current type if there is one, otherwise draws one from
    /// the pool. It then records the arrow as held, stamps its type and hides its trail while it is
    /// not flying.
    /// </summary>
    public override UnityEngine.GameObject PrepareWeaponForUse () {
		_currentWeaponGameObject = GetCurrentWeaponForUse();
		
		if( _currentWeaponGameObject == null ) {
			_currentWeaponGameObject = CreateArrowFromPool(_currentArrowType);
		}
		
		if( _currentWeaponGameObject.active == false ) {
			_currentWeaponGameObject.SetActiveRecursively(true);
		}
		
		SetCurrentWeaponForUse(_currentWeaponGameObject);
		
		ProjectileController projectileController = _currentWeaponGameObject.GetComponent<ProjectileController>();
		projectileController.WeaponInventoryType = _currentArrowType;
		
		UnityEngine.TrailRenderer trailRenderer = _currentWeaponGameObject.GetComponentInChildren<UnityEngine.TrailRenderer>();
		if( trailRenderer != null ) {
			trailRenderer.enabled = false;
		}
		
		return _currentWeaponGameObject;
	} 
	
 
    /// <summary>
    /// Detaches the held arrow and returns it to its pool.
    /// </summary>
    public override void UnPrepareWeaponAfterUse () {
		_currentWeaponGameObject = GetCurrentWeaponForUse();
		if( _currentWeaponGameObject != null ) {
			_currentWeaponGameObject.transform.parent = null;
			DeleteArrowFromPool(_currentWeaponGameObject.GetComponent<ProjectileController>(), _currentArrowType);
			SetCurrentWeaponForUse(null);
		}
	} 
	
    /// <summary>
    /// Returns the held arrow for the current type, or null for other types or when no arrow is
    /// held.
    /// </summary>
    UnityEngine.GameObject GetCurrentWeaponForUse () {
		switch( _currentArrowType ) {
			case InventoryItemType.RageArrow: {
				return _currentRageArrowGameObject;
			}
			case InventoryItemType.RageBroadHeadTipArrow: {
				return _currentRageBroadHeadArrowGameObject;
			}
			case InventoryItemType.RagePremiumFireTipArrow: {
				return _currentRagePremiumFireTipArrowGameObject;
			}
		}
		
		return null;
	} 
	
    void SetCurrentWeaponForUse (UnityEngine.GameObject weapon) {
		switch( _currentArrowType ) {
			case InventoryItemType.RageArrow: {
				_currentRageArrowGameObject = weapon;
				break;
			}
			case InventoryItemType.RageBroadHeadTipArrow: {
				_currentRageBroadHeadArrowGameObject = weapon;
				break;
			}
			case InventoryItemType.RagePremiumFireTipArrow: {
				_currentRagePremiumFireTipArrowGameObject = weapon;
				break;
			}
		}
	} 
	
    public override void UseWeapon () {
		StartCoroutine(strCoroutineLaunchProjectile);
	} 
	
    void SetProjectilePrefab () {
		switch( _currentArrowType ) {
			case InventoryItemType.RageArrow: {
				ProjectilePrefab = RageArrowPrefab;
				_currentWeaponSoundType = WeaponSound.NormalArrow;
				break;
			}
			case InventoryItemType.RageBroadHeadTipArrow: {
				 ProjectilePrefab = RageBroadHeadTipArrowPrefab;
				 _currentWeaponSoundType = WeaponSound.BroadHeadArrow;
				break;
			}
			case InventoryItemType.RagePremiumFireTipArrow: {
				ProjectilePrefab = RagePremiumFireTipArrowPrefab;
				_currentWeaponSoundType = WeaponSound.FireTipArrow;
				break;
			}
		}
	} 
	
    /// <summary>
    /// Timeline for one shot: the usage event fires at 0, the launch comes after 0.25 s, the reload
    /// event 0.3 s later at 0.55 s, and the ready event at the end of that frame. The arrow itself
    /// is recycled 5 s after launch.
    /// </summary>
    System.Collections.IEnumerator LaunchProjectile () {
		
		 UnityEngine.GameObject weapon = GetCurrentWeaponForUse();
		if( weapon == null ) {
			weapon = PrepareWeaponForUse();
		}
		
		if( weapon.active == false ) {
			weapon.SetActiveRecursively(true);
		}
		// Clearing the held slot makes the next PrepareWeaponForUse draw a new arrow instead of
		// reusing this one while it is drawn or in flight.
		SetCurrentWeaponForUse(null);
		
		// raise the weapon use event
		if( _weaponUseArgs == null ) { _weaponUseArgs = new WeaponUseEventArgs(); _weaponUseArgs.Weapon = InventoryItemType.Rock; }
		// The args object is created once and reused; only its weapon type is refreshed for each
		// shot.
		_weaponUseArgs.Weapon = _currentArrowType;
		OnWeaponUsageStarted(_weaponUseArgs);
		
		yield return new UnityEngine.WaitForSeconds(_weaponTime);
		
		// Detached so the arrow flies in world space instead of following its parent.
		weapon.transform.parent = null;
		
		ProjectileController projectile = weapon.GetComponent<ProjectileController>();
		projectile.Delegate = this;
		projectile.WeaponInventoryType = _currentArrowType;
		
		if( _currentArrowType == InventoryItemType.RagePremiumFireTipArrow ) {
			UnityEngine.ParticleEmitter particleEmitter = weapon.GetComponentInChildren<UnityEngine.ParticleEmitter>();
			if( particleEmitter != null ) {
				 // World-space particles stay where they were emitted, leaving a fire trail behind
				 // the moving arrow.
				 particleEmitter.useWorldSpace = true;
			}
		}
		
		UnityEngine.TrailRenderer projectileTrailRenderer = weapon.GetComponentInChildren<UnityEngine.TrailRenderer>();
		if( projectileTrailRenderer != null ) {
			projectileTrailRenderer.enabled = true;
		}
		
		this.WeaponAudioController.PlaySound(_currentWeaponSoundType);
		
		projectile.LaunchProjectile(_fireFromPosition, _fireDirection);
		// Each launch starts its own return coroutine, with this projectile as its argument.
		StartCoroutine(strCoroutineRestoreProjectile, projectile);
		
		yield return new UnityEngine.WaitForSeconds(_reloadTime);
		OnWeaponReadyForReload(_weaponUseArgs);
		
		yield return new UnityEngine.WaitForEndOfFrame();
		OnWeaponReadyForUse(_weaponUseArgs);
	} 
	
    System.Collections.IEnumerator RestoreProjectileAfterLifetime (ProjectileController projectile) {
		yield return new UnityEngine.WaitForSeconds(kProjectileLifeTime);
		
		// make sure the projectile has not been destroyed in the meantime.
		if( projectile != null ) {
			projectile.StopProjectile();
			// The trail is hidden before the arrow goes back to the pool, so a reused arrow does
			// not draw a streak from its old position.
			UnityEngine.TrailRenderer projectileTrailRenderer = projectile.gameObject.GetComponentInChildren<UnityEngine.TrailRenderer>();
			if( projectileTrailRenderer != null ) {
				projectileTrailRenderer.enabled = false;
			}
			DeleteArrowFromPool(projectile, projectile.WeaponInventoryType);
		}
	} 
	
    /// <summary>
    /// Stopping by name halts every pending launch and every pending return, so none of them
    /// touches the arrows destroyed below. Only the held slot of the current type is cleared.
    /// </summary>
    public override void Reset () {
		StopCoroutine(strCoroutineRestoreProjectile);
		StopCoroutine(strCoroutineLaunchProjectile);
		SetCurrentWeaponForUse(null);
		UnityEngine.Object.Destroy(_currentWeaponGameObject);
		_currentWeaponGameObject = null;
		
		DestroyAllArrowsFromPool();
	} 
	
    public override void NotifyWeaponCollision (UnityEngine.GameObject targetGameObject, InventoryItemType weaponInventoryType, WeaponTargetType weaponTargetType) {
		// One hit-args object is reused for every hit, so listeners see the same instance with its
		// fields overwritten.
		if( _weaponHitArgs == null ) { _weaponHitArgs = new WeaponHitEventArgs(); _weaponHitArgs.Target = new WeaponTarget(); }
		
		_weaponHitArgs.Target.TargetType = weaponTargetType;
		_weaponHitArgs.Weapon = weaponInventoryType;
		
		if( weaponTargetType == WeaponTargetType.Dinosaur ) {
			 UnityEngine.Transform t = targetGameObject.transform;
			// Climbs from the part that was hit to the nearest ancestor with a DinosaurController.
			// For example, a hit on a leg collider under the dinosaur root reports the root. When
			// there is no such ancestor, the topmost parent is reported.
			while( t.parent != null ) {
				if( t.GetComponent<DinosaurController>() == null ) {
					t = t.parent;
				} else {
					break;
				}
			}
			_weaponHitArgs.Target.TargetGameObject = t.gameObject;
		} else {
			_weaponHitArgs.Target.TargetGameObject = targetGameObject;
		}
		
		this.WeaponAudioController.PlaySound(WeaponSound.ArrowHit);
		OnWeaponHit(_weaponHitArgs);
	} 
	
 
}
