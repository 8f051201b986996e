/*
 * Holds a sound ID string and a Splat method with an empty body.
 */
using UnityEngine;

public class PattyWagonAnimationEvents : MonoBehaviour
{
    public string splatSound = "carpattylands";

    void Splat()
    {
    }
}
