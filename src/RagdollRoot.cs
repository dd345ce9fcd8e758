/*
 * Marks a ragdoll instance and holds its root rigidbody.
 */
using UnityEngine;

public class RagdollRoot : MonoBehaviour
{
    public Rigidbody RagdollRootBone;
}
