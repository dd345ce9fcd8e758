/*
 * Bobs each log of a bridge up and down along a sine wave with its own random phase while moving
 * is switched on. Start sizes the phase array, so it must run before StartMoving. Phases are drawn
 * only once and kept across stops.
 */
using System;

public class BridgeController: UnityEngine.MonoBehaviour { 
    const System.Single kDoublePi = 6.283185307f;
    const System.Single kHalfPi = 1.570796327f;
    const System.Int32 _kMaxDistance = 4;
    const System.Single _kSpeed = 1.0f;
    /// <summary>
    /// This is about 0.39 radians per second, so one full bob cycle takes 2π / 0.39 ≈ 16 seconds.
    /// </summary>
    const System.Single kAngularVelocity = kHalfPi * _kSpeed * 0.25f;
	// indicates the game objects in the bridge
    public UnityEngine.GameObject[] LogGameObjects;
	float[] _offsets;
	bool _generatedRandomValues;
	
	bool _startMoving;
 
    private void Start () {
		_offsets = new System.Single[LogGameObjects.Length];
	} 
	
    private void OnBecameVisible () {
	} 
	
    private void OnBecameInvisible () {
	} 
	
    public void StartMoving () {
		if( _generatedRandomValues == false ) {
			for( System.Int32 index = 0; index < _offsets.Length; index++ ) {
				_offsets[index] = UnityEngine.Random.Range(0.0f, kDoublePi);
			}
			_generatedRandomValues = true;
		}
		_startMoving = true;
	} 
	
    public void StopMoving () {
		_startMoving = false;
	} 
	
    private void Update () {
		if( _startMoving ) {
			for( System.Int32 index = 0; index < LogGameObjects.Length; index++ ) {
				
				// get the local position
				UnityEngine.Vector3 localPosition = LogGameObjects[index].transform.localPosition;
				
				// the y position should move.
				localPosition.y = UnityEngine.Mathf.Sin(_offsets[index]) * _kMaxDistance;
				LogGameObjects[index].transform.localPosition = localPosition;
				
				_offsets[index] += kAngularVelocity * UnityEngine.Time.deltaTime;
				
				// Wrapping keeps the phase in range; sine at 0 and at 2π is equal, so the log does
				// not jump.
				if( _offsets[index] > kDoublePi ) {
					_offsets[index] = 0.0f;
				}
			}
		}
	} 
	
 
}
