/*
 * Marks a spawn location; Position reads the current transform each time.
 */
using UnityEngine;

public class EvilCaveManSpawnPoint : MonoBehaviour {

	private Vector3 _position;
	
	public Vector3 Position {
		get {
			_position = transform.position;
			return _position;
		}
	}
	
	void OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position, "EvilCaveMan.png");
	}
}
