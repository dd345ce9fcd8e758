/*
 * A MonoBehaviour with no members of its own; adding it gives a GameObject only the base component
 * behaviour.
 */
using UnityEngine;

public class PlayerDetector : MonoBehaviour {
}
