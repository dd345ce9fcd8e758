/*
 * Reports a Hero-tagged collider entering or leaving its trigger to the delegate.
 */
using UnityEngine;

public class EvilCaveManPlayerDetector : MonoBehaviour {
	public EvilCaveManController Delegate;
	
	void OnTriggerEnter(Collider other) {
		if (other.tag == "Hero" && Delegate != null) {
			Delegate.NotifyPlayerDetected();
		}
	}
	
	void OnTriggerExit(Collider other) {
		if (other.tag == "Hero" && Delegate != null) {
			Delegate.NotifyPlayerDetectionEnded();
		}
	}
}
