/*
 * Drives a flame particle emitter from a boost level set by other code, smoothing toward
 * targetPower.
 */
using UnityEngine;

public class BoostFlame : MonoBehaviour
{
    private Rigidbody parent;
    private ParticleEmitter emitter;
    private float powerFactor;

    public float targetPower;

    public float flameToSpeedFactor = 2;
    public float flameEmitterMin = 2;
    
    private void Awake()
    {
        parent = Utils.GetComponentInParents<Rigidbody>( transform );
        emitter = GetComponent<ParticleEmitter>();
        emitter.emit = false;
    }

    private void Update()
    {
        powerFactor = Mathf.Lerp( powerFactor, targetPower, Time.deltaTime * 5.0f );
        
        // Below 0.05 the flame stops; above it emission grows with speed: at power 1 and 10 units
        // per second, emission is 2 to 22.
        emitter.emit = powerFactor >= 0.05f;

        if( emitter.emit )
        {
            emitter.minEmission = flameEmitterMin * powerFactor;
            emitter.maxEmission = (parent.velocity.magnitude * flameToSpeedFactor  + flameEmitterMin) * powerFactor;
        }
    }
}
