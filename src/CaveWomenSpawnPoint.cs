/*
 * Marks a spawn spot. Position reads the transform's current world position on each access, and
 * the editor draws an icon there.
 */
using UnityEngine;

public class CaveWomenSpawnPoint : MonoBehaviour
{
    private Vector3 _position;

    public Vector3 Position
    {
        get
        {
            _position = transform.position;
            return _position;
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "CaveWomen.png");
    }
}
