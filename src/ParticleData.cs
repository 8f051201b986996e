/*
 * Pairs a ParticleEmitter with its minimum and maximum emission as read at construction.
 */
using UnityEngine;


public class ParticleData
{
    public ParticleEmitter pem;
    public float minEmission;
    public float maxEmission;

    public ParticleData(ParticleEmitter pem)
    {
        this.pem = pem;
        minEmission = pem.minEmission;
        maxEmission = pem.maxEmission;
    }
}
