/*
 * Pools boulder objects and launches them on request. Push takes a boulder from the pool, or
 * instantiates BoulderPrefab when the pool is empty, and hands it to its BoulderTracker with a
 * force. It also starts a timed coroutine that returns the boulder to the pool after
 * kBoulderLifeTime seconds. The tracker reports player collisions back through
 * NotifyBoulderCollision, which raises BoulderHit. Reset stops pending returns and destroys every
 * boulder, whether running or idle.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public delegate void BoulderHitEventHandler(object sender, System.EventArgs eventArgs);

public class BoulderController: UnityEngine.MonoBehaviour { 
    const System.String strCoroutineRestoreBoulder = "RestoreBoulderAfterLifetime";
    public UnityEngine.GameObject BoulderPrefab;
    public System.Single BoulderSpeed = 1000.0f;
    public event BoulderHitEventHandler BoulderHit;
    /// <summary>
    /// Idle boulders are taken from the end of this list, so the most recently returned one is
    /// reused first.
    /// </summary>
    System.Collections.ArrayList _availableBoulderObjects = new System.Collections.ArrayList(5);
    System.Collections.ArrayList _runningBoulderObjects = new System.Collections.ArrayList(5);
    public System.Single kBoulderLifeTime = 15.0f;
 
    private UnityEngine.GameObject CreateBoulderFromPool () {
		
		 UnityEngine.GameObject boulderGameObject = null;
		 // When the pool is empty, a fresh instance is created and placed at the scene root.
		 if( _availableBoulderObjects.Count == 0 ) {
			boulderGameObject = UnityEngine.Object.Instantiate(BoulderPrefab) as UnityEngine.GameObject;
			boulderGameObject.transform.parent = null;
			_runningBoulderObjects.Add(boulderGameObject);
		} else {
			int count = _availableBoulderObjects.Count;
			boulderGameObject = (UnityEngine.GameObject)_availableBoulderObjects[count -1];
			_runningBoulderObjects.Add(boulderGameObject);
			_availableBoulderObjects.RemoveAt(count-1);
		}
		
		return boulderGameObject;
	} 
	
 
    private void DeleteBoulderFromPool (UnityEngine.GameObject boulderGameObject) {
		_runningBoulderObjects.Remove(boulderGameObject);
		_availableBoulderObjects.Add(boulderGameObject);
	} 
	
 
    private void DestroyAllBouldersFromPool () {
		foreach( UnityEngine.GameObject obj in _runningBoulderObjects) { if( obj != null ) {  UnityEngine.Object.Destroy(obj); } }
		foreach( UnityEngine.GameObject obj in _availableBoulderObjects) { if( obj != null ) {  UnityEngine.Object.Destroy(obj); } }
		_runningBoulderObjects.RemoveRange(0, _runningBoulderObjects.Count);
		_availableBoulderObjects.RemoveRange(0, _availableBoulderObjects.Count);
	} 
	
    private void OnBoulderHit () {
		if( BoulderHit != null ) { BoulderHit(this, System.EventArgs.Empty); }
	} 
	
    public void Push (UnityEngine.Vector3 startPosition, UnityEngine.Vector3 direction) {
		
		 UnityEngine.GameObject boulder = CreateBoulderFromPool();
		
		if( boulder != null ) {
			// Pooled boulders were deactivated on return, so they are switched back on before the
			// tracker pushes them.
			boulder.SetActiveRecursively(true);
			BoulderTracker tracker = boulder.GetComponent<BoulderTracker>();
			tracker.Delegate = this;
			// The force scales with BoulderSpeed: with the default speed, a unit direction gives a
			// force of 1000.
			tracker.Push(startPosition, direction * BoulderSpeed);
			StartCoroutine(strCoroutineRestoreBoulder, boulder);
		} 
	} 
	
    /// <summary>
    /// Runs once per Push. After the lifetime it moves the boulder back to the idle list and
    /// freezes it by zeroing its velocities and making its body kinematic without gravity, so a
    /// reused boulder starts from rest.
    /// </summary>
    System.Collections.IEnumerator RestoreBoulderAfterLifetime (UnityEngine.GameObject boulderGameObject) {
		yield return new UnityEngine.WaitForSeconds(kBoulderLifeTime);
		DeleteBoulderFromPool(boulderGameObject);
		
		if( boulderGameObject != null ) {
			boulderGameObject.rigidbody.angularVelocity = UnityEngine.Vector3.zero;
			boulderGameObject.rigidbody.velocity = UnityEngine.Vector3.zero;
			boulderGameObject.rigidbody.isKinematic = true;
			boulderGameObject.rigidbody.useGravity = false;
		}
		boulderGameObject.SetActiveRecursively(false);
	} 
	
    public void NotifyBoulderCollision (UnityEngine.GameObject targetGameObject) {
		OnBoulderHit();
	} 
	
    public void Reset () {
		// Stopping by name halts every pending return coroutine started by Push, so none of them
		// acts on the boulders destroyed next.
		StopCoroutine(strCoroutineRestoreBoulder);
		DestroyAllBouldersFromPool();
	} 
 
}
