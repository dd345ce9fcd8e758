/*
 * Moves a single boulder's rigidbody when it is launched and reports its collisions with the
 * player to its BoulderController.
 */
using System;

public class BoulderTracker: UnityEngine.MonoBehaviour { 
    public BoulderController Delegate;
    const System.String playerTag = "Hero";
 
    public void Push (UnityEngine.Vector3 position, UnityEngine.Vector3 force) {
		transform.position = position;
		rigidbody.useGravity = true;
		rigidbody.drag = 0.0f;
		rigidbody.isKinematic = false;
		rigidbody.AddForce(force);
	} 
	
    private void OnCollisionEnter (UnityEngine.Collision collisionResult) {
		
		// check if the target is the player.
		if( collisionResult.gameObject.tag == "Weapons" ) {
			
			// hard code to bow and arrow
			return;
		}

        if (collisionResult.gameObject.layer == 16) {
            return;
        }

		// Hitting the player notifies the controller and raises drag to 20, so the boulder slows
		// sharply instead of rolling on.
		if( Delegate != null && collisionResult.gameObject.tag == playerTag ) {
			Delegate.NotifyBoulderCollision(collisionResult.gameObject);
			rigidbody.drag = 20.0f;
		}
	} 
	
 
}
