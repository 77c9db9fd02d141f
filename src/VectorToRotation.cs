/*
 * Stores a view direction, forward by default, with no behaviour of its own.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Effect/VectorToRotation")]
[ExecuteInEditMode]
public class VectorToRotation : MonoBehaviour
{
    public Vector3 ViewVector = Vector3.forward;
}
