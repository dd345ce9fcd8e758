using UnityEngine;
using System.Collections;

public class EvilCaveManAnimationController : MonoBehaviour {
	private GameObject _evilCaveManRagdollGameObject;
	
	public GameObject EvilCaveManGameObject;
	public GameObject EvilCaveManRagdollGameObject;
	public GameObject RightHandGameObject;
	public GameObject ClubGameObject;
	
	// Use this for initialization
	void Start () {
	}
	
	IEnumerator DestroyRagdoll(float time) {
		yield return new WaitForSeconds(time);
		if (_evilCaveManRagdollGameObject != null) {
			Destroy(_evilCaveManRagdollGameObject);
		}
	}
	
	public void Idle() {
		EvilCaveManGameObject.animation.CrossFade("idle", 0.9f);
	}
	public void Walk() {
		EvilCaveManGameObject.animation.CrossFade("walk", 0.7f);
	}
	public void Run() {
		EvilCaveManGameObject.animation.CrossFade("run", 0.6f);
	}
	
	public void ClubHit() {
		EvilCaveManGameObject.animation.CrossFade("club_hit_front", 0.6f);
	}
	
	public void BoulderHit() {
		EvilCaveManGameObject.animation.CrossFade("push_boulder", 0.7f);
	}
	
	public void Death() {
		_evilCaveManRagdollGameObject = Instantiate(EvilCaveManRagdollGameObject,
			EvilCaveManGameObject.transform.position,
			EvilCaveManGameObject.transform.rotation) as GameObject;
		
		RagdollRoot ragdollRoot = _evilCaveManRagdollGameObject.GetComponent(typeof(RagdollRoot)) as RagdollRoot;
		
		_evilCaveManRagdollGameObject.transform.parent = transform;
		
		EvilCaveManGameObject.SetActiveRecursively(false);
		
		// The ragdoll root has a rigidbody with requires to be kinematic on start,
		// so it's impossible for the caveman normalized AI to move it.
		// Thus, we apply a force to move it in another direction.
		
		ragdollRoot.RagdollRootBone.AddForce(
			_evilCaveManRagdollGameObject.transform.right * 15f
			, ForceMode.Impulse);
		
		StartCoroutine("DestroyRagdoll", 30f);
	}
	
	public void Reset() {
		EvilCaveManGameObject.SetActiveRecursively(true);
		if (_evilCaveManRagdollGameObject != null) {
			StopCoroutine("DestroyRagdoll");
			Destroy(_evilCaveManRagdollGameObject);
		}
	}
	
	public void Stop() {
		EvilCaveManGameObject.animation.Stop();
	}
}
