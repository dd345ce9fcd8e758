/*
 * Flies a thrown weapon under physics and reports what it hits. A weapon controller calls
 * LaunchProjectile, which makes the body dynamic and pushes it. Update keeps it facing along its
 * velocity, and StopProjectile freezes it. On contact, terrain, layer-20 and boulder objects are
 * ignored. A tag matching an enemy collider tag is forwarded once per launch to Delegate with the
 * matching target type. Any other contact clears Delegate, so later contacts from the same launch
 * report nothing.
 */
using UnityEngine;

public class ProjectileController : MonoBehaviour
{
	/// <summary>
	/// When true, non-rock projectiles stop on a valid hit and parent themselves to it, unless the
	/// hit object carries DinosaurBounds.
	/// </summary>
	public bool AttachToTarget = true;
    public bool OrientWithTrajectory = true;
    public float ProjectileForceMagnitude = 10.0f;
    public ForceMode ProjectileForceMode;
    public InventoryItemType WeaponInventoryType;

    public WeaponController Delegate;
    
    /// <summary>
    /// Index order matters: entries 0, 1 and 2 map to Dinosaur, EvilCaveMan and CaveWoman in the
    /// switch statements below.
    /// </summary>
    private static string[] enemyTagArray = new string[] {   
                        "DinosaurWeaponCollider", 
                        "CaveManWeaponCollider", 
                        "CaveWomanWeaponCollider"
                    };

	/// <summary>
	/// Added to every launch force before scaling, giving each throw a small upward lift.
	/// </summary>
	private Vector3 _offsetVector = new Vector3(0, 0.1f, 0);
	private bool _inMotion;
    private bool _isCollisionNotified;
    private bool _isAttachedToTarget;

    public void LaunchProjectile(Vector3 position, Vector3 force)
    {
		// E.g. force (0,0,1) becomes (0,0.1,1); with ProjectileForceMagnitude 10 the applied force
		// is (0,1,10) in ProjectileForceMode.
		force += _offsetVector;
		this.rigidbody.isKinematic = false;
        this.rigidbody.detectCollisions = true;
        this.rigidbody.useGravity = true;
        transform.position = position;
        // Aims the object along the lifted force before the push, so it starts aligned with its
        // path.
        transform.LookAt(position + force);
        rigidbody.AddForce(force * ProjectileForceMagnitude, ProjectileForceMode);
        _inMotion = true;
        // Cleared on each launch so a reused projectile can stick and report a collision again.
        _isCollisionNotified = false;
        _isAttachedToTarget = false;
    }

    void Update()
    {
        if (_inMotion && OrientWithTrajectory)
        {
            // Looking at a point one velocity vector ahead keeps the nose following the arc.
            transform.LookAt(transform.position + rigidbody.velocity);
        }
    }

    public void StopProjectile()
    {
        _inMotion = false;

        // A second call while already kinematic only clears _inMotion.
        if (this.rigidbody != null && !this.rigidbody.isKinematic)
        {
            this.rigidbody.angularVelocity = Vector3.zero;
            this.rigidbody.velocity = Vector3.zero;
            this.rigidbody.isKinematic = true;
            this.rigidbody.useGravity = false;
            // Discrete mode and disabled collision detection keep a resting projectile from
            // generating further contacts.
            this.rigidbody.collisionDetectionMode = CollisionDetectionMode.Discrete;
            this.rigidbody.detectCollisions = false;
        }
    }

    void OnCollisionEnter(Collision collisionResult)
    {
        // Ground, layer 20 and boulder contacts neither stop the projectile nor report anything.
        if (collisionResult.gameObject.tag == "Terrain")
        {
            return;
        }
        else if (collisionResult.gameObject.layer == 20)
        {
            Debug.Log("Returning after colliding with a EnemyDetector:Layer");
            return;
        }
        else if (collisionResult.gameObject.tag == "Boulder")
        {
            return;
        }

        // ignore collisions if we are not in motion
        if (!_inMotion)
        {
            return;
        }

        // Rocks never stick and keep bouncing under physics; other weapons stop on their first
        // valid contact.
        if (AttachToTarget && WeaponInventoryType != InventoryItemType.Rock)
        {
            StopProjectile();

            TrailRenderer trailRenderer = this.gameObject.GetComponentInChildren<TrailRenderer>();

            if (trailRenderer != null)
            {
                trailRenderer.enabled = false;
            }

            DinosaurBounds dinosaurBounds = collisionResult.gameObject.GetComponent<DinosaurBounds>();

            // Objects with DinosaurBounds are never made parents; the projectile stays frozen in
            // place beside them.
            if (dinosaurBounds == null) 
			{
                transform.parent = collisionResult.transform;
                _isAttachedToTarget = true;
            } 
			else 
			{
                _isAttachedToTarget = false;
            }
        }

        // _isCollisionNotified limits reporting to the first qualifying contact of each launch.
        if (!_isCollisionNotified && Delegate != null)
        {
            _isCollisionNotified = true;
            int enemyTypeCount = enemyTagArray.Length;

            // Pre-decrement walks indices 2, 1, 0 and ends at -1 when no tag matches, falling
            // through to the non-enemy reset below.
            while (--enemyTypeCount >= 0)
            {
                if (collisionResult.gameObject.CompareTag(enemyTagArray[enemyTypeCount]))
                {
                    switch (enemyTypeCount)
                    {
                        case 0:
                            Delegate.NotifyWeaponCollision(collisionResult.gameObject, WeaponInventoryType, WeaponTargetType.Dinosaur);
                            return;

                        case 1:
                            Delegate.NotifyWeaponCollision(collisionResult.gameObject, WeaponInventoryType, WeaponTargetType.EvilCaveMan);
                            return;
                        case 2:
                            Delegate.NotifyWeaponCollision(collisionResult.gameObject, WeaponInventoryType, WeaponTargetType.CaveWoman);
                            return;
                    }
                }
            }
            // we have collided with something other than an enemy -- reset at this point.
            // Don't set the "_inMotion" flag to false as we want the
            // GUI arc to move with the position of the projectile.
            Delegate = null;
            TrailRenderer rendComponent = this.gameObject.GetComponent<TrailRenderer>();

            if (rendComponent != null)
            {
                rendComponent.enabled = false;
            }
        }
    }
    
    /// <summary>
    /// Trigger entries use the same tag-to-type mapping, but they do not check _inMotion, stop,
    /// attach or clear Delegate.
    /// </summary>
    void OnTriggerEnter(Collider hitCollider)
    {
        if (hitCollider.gameObject.tag == "Terrain")
        {
            return;
        }
        else if (hitCollider.gameObject.layer == 20)
        {
            return;
        }
        else if (hitCollider.gameObject.tag == "Boulder")
        {
            return;
        }

        if (Delegate != null)
        {
            int enemyTypeCount = enemyTagArray.Length;
            string collObjectTag = hitCollider.gameObject.tag;
            while (--enemyTypeCount >= 0)
            {
                if (enemyTagArray[enemyTypeCount] == collObjectTag)
                {
                    switch (enemyTypeCount)
                    {
                        case 0:
                            Delegate.NotifyWeaponCollision(hitCollider.gameObject, WeaponInventoryType, WeaponTargetType.Dinosaur);
                            return;
                        case 1:
                            Delegate.NotifyWeaponCollision(hitCollider.gameObject, WeaponInventoryType, WeaponTargetType.EvilCaveMan);
                            return;
                        case 2:
                            Delegate.NotifyWeaponCollision(hitCollider.gameObject, WeaponInventoryType, WeaponTargetType.CaveWoman);
                            return;
                    }
                }
            }
        }
    }
}
