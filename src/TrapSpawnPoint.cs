using UnityEngine;

public class TrapSpawnPoint : MonoBehaviour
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

    private void Start()
    {
        _position = transform.position;
        _orientation = transform.rotation;
    }
}
