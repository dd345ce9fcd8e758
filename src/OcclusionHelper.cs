/*
 * Holds one GameObject reference set from outside, with no behaviour of its own.
 */
using UnityEngine;

public class OcclusionHelper : MonoBehaviour
{
    public GameObject EnemyController;
}
