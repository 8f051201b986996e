/*
 * Keeps the center of mass of the Rigidbody found in Start at this object's position, converted
 * again to the body's local space every frame.
 */
using UnityEngine;

public class CenterOfMass : MonoBehaviour
{
    Rigidbody rb;

    void Start()
    {
        rb = Utils.GetComponentInParents<Rigidbody>(transform);
    }

    void Update()
    {
        rb.centerOfMass = rb.transform.InverseTransformPoint(transform.position);
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.magenta;
        Gizmos.DrawSphere(transform.position, 0.2f);
    }

}
