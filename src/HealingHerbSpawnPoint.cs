/*
 * Marks a healing-herb spawn location by caching its world position at Start and drawing an editor
 * icon there.
 */
using UnityEngine;
public class HealingHerbSpawnPoint : MonoBehaviour {
       
    private Vector3 _position;

    public Vector3 Position {
        get {
            return _position;
        }
    }
    private void Start() {
        _position = transform.position;
    }

    private void OnDrawGizmos() {
        Gizmos.DrawIcon(transform.position, "HealingHerb.png");
        
    }
}
