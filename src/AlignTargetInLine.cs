/*
 * Each frame places Target at the midpoint between Joint0 and Joint1, facing along the
 * Joint0-to-Joint1 direction.
 */
using UnityEngine;

public class AlignTargetInLine : MonoBehaviour
{
    public Transform Joint0;
    public Transform Joint1;
    public Transform Target;

    void Update()
    {
        Target.rotation = Quaternion.LookRotation(Joint1.position - Joint0.position);
        Target.position = (Joint0.position + Joint1.position) * 0.5f;
    }
}
