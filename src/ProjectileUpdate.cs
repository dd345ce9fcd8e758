/*
 * Each frame, a moving rigidbody is turned to face along its velocity. It becomes kinematic on its
 * first collision, and each left click lowers _rotation by 0.1.
 */
using UnityEngine;

public class ProjectileUpdate : MonoBehaviour
{
    public float _rotation = 90;

    // Use this for initialization
    void Start ()
    {
	
	}
	
    // Update is called once per frame
    void Update ()
    {
		if (rigidbody.velocity != Vector3.zero)
		{
	        transform.LookAt(transform.position + rigidbody.velocity);
    	}
		if (Input.GetMouseButtonDown(0))
		{
	       	_rotation -= 0.1f;
     		}
	}

    void OnCollisionEnter(Collision collision)
    {
        rigidbody.isKinematic = true;
    }
}
