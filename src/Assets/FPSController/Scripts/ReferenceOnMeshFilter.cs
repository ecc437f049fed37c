/*
 * Component storing a mesh filter reference plus position, rotation and scale offset vectors, with
 * no behavior of its own.
 */
using UnityEngine;

public class ReferenceOnMeshFilter : MonoBehaviour
{
    public MeshFilter Mesh;
    public Vector3 offsetPosition;
    public Vector3 offsetRotation;
    public Vector3 offsetScale;
}
