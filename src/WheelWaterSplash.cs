/*
 * Controls a water-splash emitter. It starts off; entering water turns emission on, scaled by
 * entry speed, and leaving turns it off.
 */
using UnityEngine;

public class WheelWaterSplash : MonoBehaviour {
	private bool _inWater = false;

	public bool inWater {
		get { return _inWater; }
		// Setting inWater also switches emission, so the flag and the emitter stay matched.
		set {
			_inWater = value;
			pem.emit = _inWater;
		}
	}
	
	private ParticleEmitter pem;
	private ParticleData data;
	 
	void Start() {
		pem = GetComponent<ParticleEmitter>();
		pem.emit = false;
		
		data = new ParticleData(pem);
	}
	
	public void OnEnterWater (Vector3 velocity) {
		inWater = true;
		
		float speed = velocity.magnitude;
		// Full emission is reached at speed 10; for example, speed 4 gives 0.4 of the base rates.
		float percentage = Mathf.Clamp(speed / 10, 0, 1);
		pem.minEmission = data.minEmission * percentage;
		pem.maxEmission = data.maxEmission * percentage;
	}
	
	public void OnExitWater () {
		inWater = false;
	}
}
