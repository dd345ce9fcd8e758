/*
 * Copies the object's world position and rotation at Start and exposes them read-only. In the
 * editor it draws a player icon and a 100-unit red ray along the spawn's forward direction.
 */
using UnityEngine;

public class PlayerSpawnPoint : MonoBehaviour
{
    private Vector3 _position;
    private Quaternion _orientation;

    public Quaternion Orientation
    {
        get { return _orientation; }
    }

    public Vector3 Position
    {
        get { return _position; }
    }

    // Use this for initialization
    private void Awake()
    {}

    // Use this for initialization
    private void Start()
    {
        // Until Start runs, Position is zero and Orientation is the all-zero quaternion.
        _position = transform.position;
        _orientation = transform.rotation;
    }

    private void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "Player.png");
        Gizmos.color = Color.red;
        Gizmos.DrawRay(transform.position, transform.TransformDirection(Vector3.forward) * 100);
    }
}
