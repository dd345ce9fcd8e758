/*
 * While a Hero-tagged collider stays inside the trigger, Update accumulates time and ThrowBoulder
 * notifies the delegate each time 1.5 seconds have built up. Leaving only stops the accumulation;
 * the timer keeps its value.
 */
using UnityEngine;

public class EvilCaveManPlayerRangeDetector : MonoBehaviour {
	public EvilCaveManController Delegate;
	private float boulderInterval;
	private float BOULDER_RELOAD_DURATION = 1.5f;
	private bool isRollingBoulders;
	
	void OnTriggerEnter(Collider other) {
		if (other.tag == "Hero") {
			isRollingBoulders = true;
			if (Delegate != null) {
				Delegate.NotifyPlayerRangeDetected();
			}
		}
	}
	
	void OnTriggerStay(Collider other) {
		if (other.tag == "Hero" && Delegate != null) {
			ThrowBoulder();
		}
	}
	
	private void ThrowBoulder() {
		// The first notification inside waits for 1.5 seconds to accumulate, and each notification
		// resets the count.
		if (boulderInterval >= BOULDER_RELOAD_DURATION) {
			Delegate.NotifyPlayerRangeDetected();
			boulderInterval = 0f;
		}
	}
	
	void OnTriggerExit(Collider other) {
		if (other.tag == "Hero") {
			isRollingBoulders = false;
			if (Delegate != null) {
				Delegate.NotifyPlayerRangeDetectionEnded();
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (isRollingBoulders) {
			boulderInterval += Time.deltaTime;
		}
	}
}
