/*
 * Trigger volume for the bridge that, at startup, switches off the standing-on-a-log notifications
 * of the player's LogDetector, and tells the player when he steps onto or off the bridge.
 * Delegate must be assigned before Start runs.
 */
using System;

public class BridgeDetector: UnityEngine.MonoBehaviour { 
    const System.String _strTagBridge = "Bridge";
    public PlayerController Delegate;
    LogDetector _logDetector;
 
    private void Start () {
		_logDetector = Delegate.PlayerGameObject.GetComponent<LogDetector>();
		_logDetector.IsNotificationsDisabled = true; // otherwise, we would get a notification that the player is currently standing on a log.
	} 
	
    private void OnTriggerEnter (UnityEngine.Collider collider) {
		if (collider.tag == "Hero") {
			Delegate.NotifyBridgeEntered();
		}
	} 
	
    private void OnTriggerExit (UnityEngine.Collider collider) {
		if (collider.tag == "Hero") {
			Delegate.NotifyBridgeExited();
		}
	} 
	
 
}
