/*
 * Forwards club trigger contacts to the delegate: entering with a collider tagged Hero reports a
 * hit, and any collider leaving reports the hit ended.
 */
using UnityEngine;

public class EvilCaveManClubController : MonoBehaviour {
	public EvilCaveManController Delegate;
	
	void OnTriggerEnter(Collider other) {
		if (other.tag == "Hero" && Delegate != null) {
			Delegate.NotifyPlayerClubHitStarted();
		}
	}
	
	void OnTriggerExit(Collider other) {
		if (Delegate != null) {
			Delegate.NotifyPlayerClubHitEnded();
		}
	}
}
