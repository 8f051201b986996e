/*
 * Each physics step, sets the sibling ConfigurableJoint's axis to this object's right direction
 * expressed in its own local space.
 */
using UnityEngine;

public class ConfigurableJointAxisSetter : MonoBehaviour {
    Transform trans;
    ConfigurableJoint joint;

    // Use this for initialization
    void Start () {
        trans = this.transform;
        joint = this.GetComponent<ConfigurableJoint>();
    }

    void FixedUpdate()
    {
        joint.axis = trans.InverseTransformDirection(trans.right);
    }
}
