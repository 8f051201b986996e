/*
 * Scales a child particle emitter by how much of its terrain type lies under the wheel and how
 * fast the wheel moves. Start gets the splat indices for terrainType from the object tagged
 * TerrainInformation. SetEffectData sums those weights from terrainInfo and turns the emitter off
 * below effectTreshold or velocityTreshold.
 */
using UnityEngine;

public class WheelTerrainEffect : MonoBehaviour {
	
	public TerrainType terrainType;
	private int[] splatIndices;
	
	public float maxVelocity = 10f;
	public float effectTreshold = 0.05f;
	public float velocityTreshold;
	
    private ParticleEmitter pem;
	private ParticleData data;


    void Start() {
		pem = GetComponentInChildren<ParticleEmitter>();
		// The emission values read here are the base that later strengths multiply.
		data = new ParticleData(pem);
		
		GameObject tag = GameObject.FindWithTag("TerrainInformation");
		if (tag != null) {
			TerrainInformation ti = tag.GetComponent<TerrainInformation>();
			splatIndices = ti.GetIndices(terrainType);
		}
	}
	
	public void SetEffectData(float[] terrainInfo, Vector3 velocity) {
       float indexsum = 0f;
		
		foreach (int index in splatIndices) {
			indexsum += terrainInfo[index];
		}
		
		if (indexsum > effectTreshold) {
			
			float speed = velocity.magnitude;
			if (speed > velocityTreshold) {
				// Example: speed 5 with maxVelocity 10 and a weight sum of 0.6 gives 0.5 * 0.6 =
				// 0.3 of the base emission.
				float percentage = Mathf.Clamp(speed / maxVelocity, 0, 1) * indexsum;
				SetEffectStrength(percentage);
				
			} else {
				DisableEffect();
			}
		} else {
			DisableEffect();
		}
	}
	
	public void SetEffectStrength(float strength) {
		// A strength of zero or less turns emission off, leaving the last rates in place.
		if (strength <= 0) {
			DisableEffect();
		} else {
			pem.emit = true;
			pem.minEmission = data.minEmission * strength;
			pem.maxEmission = data.maxEmission * strength;
		}
	}
	
	public void DisableEffect() {
		// The Unity null check skips the call while no emitter has been found.
		if (pem) {
			pem.emit = false;
		}
	}
}
