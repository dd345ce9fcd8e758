/*
 * Marks a stone spawn location. It caches its position at Start for Position, which reads
 * Vector3.zero before then, and draws the Stones.png icon in the editor.
 */
using UnityEngine;

public class StoneSpawnPoint : MonoBehaviour {
    #region Local Members
    Vector3 _position;
    #endregion
    #region Unity editable Properties
    #endregion
    #region Properties
    public Vector3 Position{ get {  return _position; } }
    #endregion
    #region MonoBehaviour Implementation
    void Start()
    {
        _position = transform.position;
    }
    #endregion
    
    void OnDrawGizmos() {
        Gizmos.DrawIcon(transform.position, "Stones.png");
    }
}
