/*
 * Spins the propeller in proportion to motorSpeed and emits bubbles in water levels; at
 * rotateSpeed 40, a 0.02 s frame and motorSpeed 5, it turns 4 degrees and emits up to 8.
 */
using UnityEngine;

public class PropellerSpin : MonoBehaviour
{
    public Transform propeller;
    Engine engine;
    public ParticleEmitter emitter;
    public float bubbleToSpeedRatio = 2.0f;
    public float rotateSpeed = 40.0f;

    void Awake()
    {
        engine = GetComponent<Engine>();
    }

    void Update()
    {
        if (engine == null)
        {
            return;
        }
        float f = rotateSpeed * Time.deltaTime * engine.motorSpeed;
        propeller.Rotate(0, f, 0);

        emitter.emit = LevelInformation.environment == Environment.water && f > 2.0f;
        emitter.maxEmission = f * bubbleToSpeedRatio;
    }
}
