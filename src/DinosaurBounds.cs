/*
 * Declares no members, so adding it to an object brings no behavior.
 */
using UnityEngine;

public class DinosaurBounds : MonoBehaviour
{
}
