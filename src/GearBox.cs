/*
 * Derives a gear from 0 to 4 by comparing motorSpeed divided by speedFactor with ascending
 * thresholds. The gear holds while there is no throttle and is 1 when moving backward.
 */
using UnityEngine;


public class GearBox : MonoBehaviour
{
    VehicleControls vehicle;

    public int currentGear;

    public int rpms;

    public float speedFactor = 40.0f;
    public float[] speedThresholds = new float[] { 0.5f, 0.65f, 0.7f, 0.8f };

    void Start()
    {
        vehicle = GetComponent<VehicleControls>();
    }

    void Update()
    {
        currentGear = VelocityToGear();
    }

    int VelocityToGear()
    {
        if (vehicle.motorInput == 0.0f)
        {
            return currentGear;
        }
        // With the defaults, motorSpeed 30 gives 0.75, which is above 0.7 but not 0.8, so gear 3.
        float s = vehicle.motorSpeed / speedFactor;
        if (Vector3.Dot(rigidbody.velocity, transform.forward) < 0.0f)
        {
            return 1;
        }
        if (s > speedThresholds[3])
        {
            return 4;
        }
        if (s > speedThresholds[2])
        {
            return 3;
        }
        if (s > speedThresholds[1])
        {
            return 2;
        }
        if (s > speedThresholds[0])
        {
            return 1;
        }
        return 0;
    }
}
