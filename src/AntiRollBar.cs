/*
 * Evens out suspension between a left and right wheel by pushing on the car's rigidbody each
 * physics step in proportion to their difference in compression.
 */
using UnityEngine;

public class AntiRollBar : MonoBehaviour
{
    public Rigidbody   rigidbody;
    public WheelControl leftWheel;
    public WheelControl rightWheel;
    private Transform leftTrans;
    private Transform rightTrans;

    public float maxForceToTransfer = 5000;


    private void Start()
    {
        leftTrans = leftWheel.transform;
        rightTrans = rightWheel.transform;
    }

    private void FixedUpdate()
    {
        var force = 0.0f;
        var leftCompression = 1.0f;
        var leftGrounded = leftWheel.grounded;
        if (leftGrounded)
        {
            // Contact depth below the wheel, minus the radius, as a share of suspensionRange; an
            // airborne wheel counts as 1.
            leftCompression = (-leftTrans.InverseTransformPoint(leftWheel.contactPoint).y-leftWheel.settings.wheelRadius) / leftWheel.settings.suspensionRange;
        }
        
        var rightCompression = 1.0f;
        var rightGrounded = rightWheel.grounded;
        if (rightGrounded)
        {
            rightCompression = (-rightTrans.InverseTransformPoint(rightWheel.contactPoint).y - rightWheel.settings.wheelRadius) / rightWheel.settings.suspensionRange;
        }

        force = (leftCompression - rightCompression) * maxForceToTransfer;

        // Opposite forces along each wheel's up axis: left 0.2 and right 0.6 give force -2000,
        // lifting the left side by 2000 and pushing the right down.
        if (leftGrounded)
            rigidbody.AddForceAtPosition(leftTrans.up * -force, leftTrans.position);

        if (rightGrounded)
            rigidbody.AddForceAtPosition(rightTrans.up * force, rightTrans.position);
    }
}
