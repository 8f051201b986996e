/*
 * Turns steering and throttle input into damped values and drives the car's reactive behaviour:
 * lean and fall animations, jumps, crash recovery, spins after hits and a wobble on steering while
 * poisoned. Most behaviour runs as coroutines started by string name, which lets
 * StopCoroutine("PoisonEffect") cancel one. Flags such as jumping, falling, recovering and
 * slippingCr keep the same coroutine from being started twice. Start must run before steeringInput
 * is set, because the setter reads steeringSettings cached there. Traction is a counted switch
 * shared by jumps and slips, and every change is pushed to each WheelControl child.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VehicleControls : MonoBehaviour {

	public GameObject bodyGraphic;
	public Animation carAnimation;
	public EventInfo onJump = new EventInfo();
	public float jumpForce = 8.0f;
	public float jumpBuildupTime = 0.1f;
	/// <summary>
	/// Distance the body graphic sinks along its own up axis during the jump buildup; half of it is
	/// kept while rising.
	/// </summary>
	public float jumpSag = 0.15f;
	/// <summary>
	/// Seconds a crash may last before RecoverCrash forces a respawn.
	/// </summary>
	public float respawnTimeout = 2f;
	public string jumpSoundID = "jump";
	public string landSoundID;
	/// <summary>
	/// Seconds that traction stays off and angular drag stays zero after Slip adds its torque.
	/// </summary>
	public float slipDuration = 2f;
	
	CarEffects carEffects;
	SteeringSettings steeringSettings;
	Timer airborneTimer;
	ManagedClip jumpSound;
	ManagedClip landSound;
	RacePosition position;
	bool recovering;
	/// <summary>
	/// Grounded state from the previous animation frame, compared with the current one to catch the
	/// moment the car leaves the ground.
	/// </summary>
	bool prevGrounded = true;
	bool respawning;
	/// <summary>
	/// Rest local position of the body graphic, captured in Start; jumps sag from it and ease back
	/// to it.
	/// </summary>
	Vector3 bodyGraphicPosition;

	/// <summary>
	/// Multiplier on steering reads: 1 normally, swinging between -0.5 and 1.5 while poisoned, so
	/// steering can briefly invert.
	/// </summary>
	float poisonEffect = 1f;

	public AnimationProperties props;
	
	Engine _engine;
	float _steeringInput;
	float _motorInput;
	bool _slipping;
	float _slipValue;
	protected float _rubber;
	public VehicleSetup vehicleSetup {get; private set;}
	public Engine engine {
		get {
			return _engine ?? (_engine = GetComponent<Engine>());
		}
	}

	List<WheelControl> wheels;

	public float speed {
		get {
			return engine.groundSpeed;
		}
	}
	
	public float motorSpeed {
		get {
			return engine.motorSpeed;
		}
	}

	public bool boosting {
		get {
			return engine.boost;
		}
	}

	public float steeringInput {
		get {
			// The poison multiplier is applied on read, so the stored value stays clean; e.g. raw
			// 0.8 with poisonEffect -0.5 reads as -0.4.
			return _steeringInput * poisonEffect;
		}
		set {
			if(!RacePhase.inProgress) {
				_steeringInput = 0f;
			} else {
				// Moves a fraction deltaTime*steeringDamp toward the new value; with deltaTime
				// 0.02 and damp 5, input jumping from 0 to 1 reads 0.1 after one set. Mathf.Lerp
				// clamps the fraction, so a fraction above 1 snaps straight to the target.
				_steeringInput = Mathf.Lerp(_steeringInput, value, Time.deltaTime*steeringSettings.steeringDamp);
			}
		}
	}
	
	public float motorInput {
		get {
			return _motorInput;
		}
		set {
			if(!RacePhase.inProgress) {
				_motorInput = 0f;
			} else {
				_motorInput = value;
			}
		}
	}
	
	public bool slipping {
		get {
			return _slipping;
		}
	}
	
	/// <summary>
	/// Sums the per-wheel slip of every wheel the Engine reports, so four wheels each at 0.5 give
	/// 2.
	/// </summary>
	public float slipValue {
		get {
			float ret = 0.0f;
			foreach(WheelControl wheel in engine.allWheels) {
				ret += wheel.slipping;
			}
			return ret;
		}
	}

	/// <summary>
	/// Read by Slip: it scales down hit power and, above 0.5, cancels the spin entirely.
	/// </summary>
	public float rubberBandFactor {
		get {
			return _rubber;
		}
		set {
			this._rubber = value;
		}
	}
	
	/// <summary>
	/// Waypoints are ignored while a respawn fade is in progress.
	/// </summary>
	public bool canTriggerWaypoints {
		get {
			return !respawning;
		}
	}

	bool jumping;
	bool falling;
	
	void Start() {
		// Cached once; suspensionActive reads wheels[0], so at least one WheelControl child is
		// needed.
		wheels = new List<WheelControl>(GetComponentsInChildren<WheelControl>());
		vehicleSetup = GetComponent<VehicleSetup>();
		carEffects = GetComponent<CarEffects>();
		position = GetComponent<RacePosition>();
		// Only the steering settings present at Start are kept; VehicleSetup reassigns
		// currentSettings every Update, but this reference is not refreshed.
		steeringSettings = vehicleSetup.currentSettings.steeringSettings;
		bodyGraphicPosition = bodyGraphic.transform.localPosition;

		if(ManagedAudio.HasClip(jumpSoundID)) {
			jumpSound = ManagedAudio.GetClip(jumpSoundID);
		}
		
		if(!string.IsNullOrEmpty(landSoundID) && ManagedAudio.HasClip(landSoundID)) {
			landSound = ManagedAudio.GetClip(landSoundID);
		}
		
		// Polls for crashes every 0.2 s rather than every frame.
		InvokeRepeating("CheckCrash", 0.2f, 0.2f);
		
		if(carAnimation != null) {
			carAnimation.Play("idle");
			StartCoroutine("DoAnimation");
		}
	}
	
	IEnumerator DoAnimation() {
		while(true) {
			// Blend weights follow steering: at 0.6 leanLeft gets 0.6, leanRight 0 and idle 0.4.
			carAnimation.Blend("leanLeft", Mathf.Clamp01(steeringInput));
			carAnimation.Blend("leanRight", Mathf.Clamp01(-steeringInput));
			carAnimation.Blend("idle", 1f-Mathf.Abs(steeringInput));
			
			if(!position.mostlyGrounded) {
				if(prevGrounded) {
					// The timer is only created on the grounded-to-airborne edge. prevGrounded starts
					// true, so a car airborne from its first frame gets the timer too.
					airborneTimer = new Timer(0.1f);
				}
				
				// The fall animation starts only after 0.1 s airborne, so small bumps do not
				// trigger it.
				if(!falling && airborneTimer.expired) {
					StartCoroutine("DoFall");
				}
			}
			prevGrounded = position.mostlyGrounded;
			yield return null;
		}
	}
	
	/// <summary>
	/// Plays stretchOut while airborne. On landing it freezes that clip and starts stretchIn at the
	/// mirrored time, so the body retracts from the same pose; a stretchOut stopped at 0.3 starts
	/// stretchIn at 0.7. If the flight outlasted the 0.2 s timer, compress is played with a weight
	/// of the cube of time over 0.5, so 0.25 gives 0.125 and 0.5 or more gives 1.
	/// </summary>
	IEnumerator DoFall() {
		falling = true;
		Timer t = new Timer(0.2f);
		carAnimation["stretchOut"].speed = props.GetBaseSpeed("stretchOut");
		carAnimation.CrossFade("stretchOut");
		while(!position.mostlyGrounded) {
			yield return null;
		}
		
		carAnimation["stretchOut"].speed = 0f;
		float animTime = carAnimation["stretchOut"].normalizedTime;
		carAnimation.CrossFade("stretchIn", 0.1f);
		carAnimation["stretchIn"].normalizedTime = (1.0f-animTime);
		// Cleared at landing rather than when stretchIn ends, so a new fall can begin during the
		// retract.
		falling = false;
		
		while(carAnimation.IsPlaying("stretchIn")) {
			yield return null;			
		}
		
		if(t.expired) {
			carAnimation.Play("compress");
			carAnimation["compress"].weight = Mathf.Pow(Mathf.Clamp01(t.time / 0.5f), 3f);
		}
	}

	void CheckCrash() {
		if(!recovering && position.crashed) {
			StartCoroutine("RecoverCrash");
		}
	}

	public void ForceRespawn() {
		ForceRespawn(position.previousWaypoint);
	}

	public void ForceRespawn(Waypoint wp) {
		// Ignored while the body is kinematic or a recovery is running. Setting previousWaypoint
		// makes Respawn place the car at wp.
		if(!rigidbody.isKinematic && !recovering) {
			position.previousWaypoint = wp;
			position.currentWaypoint = wp.next;
			StartCoroutine("ForceRecover");
		}
	}
	
	void Respawn() {
		if(!rigidbody.isKinematic) {
			if(position.previousWaypoint != null) {
				// Places the car 3 units above the waypoint, facing along it, with all motion
				// cleared. OnRespawn is sent even when there is no waypoint.
				rigidbody.position = position.previousWaypoint.transform.position + (Vector3.up*3f);
				rigidbody.velocity *= 0.0f;
				rigidbody.angularVelocity *= 0.0f;
				transform.forward = position.previousWaypoint.transform.forward;
			}
			SendMessage("OnRespawn", SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Gives the car up to respawnTimeout to clear the crash by itself; only if it is still crashed
	/// does it wait for ForceRecover to finish.
	/// </summary>
	IEnumerator RecoverCrash() {
		recovering = true;
		Timer t = new Timer(respawnTimeout);
		while(t) {
			if(!position.crashed) {
				break;
			}
			yield return null;
		}
		
		if(position.crashed) {
			yield return StartCoroutine("ForceRecover");
		}
		recovering = false;
	}

	IEnumerator ForceRecover() {
		recovering = true;
		respawning = true;
		if(vehicleSetup.controlType == CarControlType.Player) {
			// Only the player sees the fade, and only the fade out is waited on before
			// teleporting.
			yield return Fader.FadeOut(1f);
		}
		Respawn();
		if(vehicleSetup.controlType == CarControlType.Player) {
			Fader.FadeIn(1f);
		}
		recovering = false;
		respawning = false;
		yield return null;
	}
	
	public void Jump() {
		if(!RacePhase.inProgress) {
			return;
		}
		
		// A jump needs the car mostly grounded and no jump already running.
		if(!jumping && position.mostlyGrounded) {
			onJump.Invoke();
			StartCoroutine("JumpImpl");
		}
	}

	IEnumerator JumpImpl() {
		jumping = true;
		Timer timer = new Timer(jumpBuildupTime);
		Vector3 targetPos = bodyGraphicPosition - bodyGraphic.transform.up*jumpSag;
		while(timer) {
			// Sags the body toward targetPos over the buildup, using the timer's progress as the
			// blend fraction.
			bodyGraphic.transform.localPosition = Vector3.Lerp(bodyGraphic.transform.localPosition, targetPos, timer.progress);
			yield return null;
		}
		if(jumpSound != null) {
			jumpSound.PlayOnce(gameObject);
		}
		targetPos = bodyGraphicPosition - bodyGraphic.transform.up*jumpSag*0.5f;
		// Both setters push to the wheels; traction goes through the shared counter, so it returns
		// only once any overlapping Slip has also finished.
		tractionActive = suspensionActive = false;
		Rigidbody rb = GetComponentInChildren<Rigidbody>();
		// Adds directly to velocity along the car's up axis, so the lift does not depend on mass.
		rb.velocity += (transform.up*jumpForce);
		RacePosition rc = GetComponent<RacePosition>();
		// First waits to leave the ground, then waits to land; without the first loop the landing
		// loop would end at once.
		while(rc.grounded) {
			yield return null;
		}
		while(!rc.grounded) {
			if(rb.velocity.y > 0f) {
				bodyGraphic.transform.localPosition = Vector3.Lerp(bodyGraphic.transform.localPosition, targetPos, Time.deltaTime*8f);
			}
			// Waits on physics steps so the grounded check lines up with the wheel raycasts.
			yield return new WaitForFixedUpdate();
		}
		tractionActive = suspensionActive = true;
		jumping = false;
		
		if(landSound != null) {
			landSound.PlayOnce(gameObject);
		}
		
		// Eases the body back to rest while grounded; the coroutine ends when the car next leaves
		// the ground.
		while(rc.grounded) {
			bodyGraphic.transform.localPosition = Vector3.Lerp(bodyGraphic.transform.localPosition, bodyGraphicPosition, Time.deltaTime*3f);
			yield return null;
		}
	}
	
	int tractionOffCounter;
	bool slippingCr;

	/// <summary>
	/// Impact, MissileHit, Jolt and Snow each start Slip with the given power and show a matching
	/// effect.
	/// </summary>
	void Impact(float power) {
		carEffects.PlayCrashSound();
		StartCoroutine("Slip", power);
	}

	void MissileHit(float power) {
		StartCoroutine("Slip", power);
		carEffects.ShowToastEffect();
	}
	
	void Jolt(float power) {
		StartCoroutine("Slip", power);
		carEffects.ShowToastEffect();
	}

	void Snow(float power) {
		StartCoroutine("Slip", power);
		carEffects.ShowSnowEffect();
	}

	/// <summary>
	/// Power is scaled by (1 - rubberBandFactor), so 10 with factor 0.3 gives 7. Above a factor of
	/// 0.5 there is no spin at all. Angular drag is zeroed so the random-direction torque is not
	/// damped, then restored after slipDuration; slippingCr drops hits that arrive during a slip.
	/// </summary>
	public IEnumerator Slip(float power) {
		power *= (1f-rubberBandFactor);

		if(rubberBandFactor > 0.5f) {
			yield break;
		}

		if(slippingCr) {
			yield break;
		}
		
		slippingCr = true;
		
		float store = rigidbody.angularDrag;
		
		float sign = Random.value > 0.5f ? -1f : 1f;
		tractionActive = false;
		rigidbody.angularDrag = 0f;
		rigidbody.AddTorque(0f, sign*power, 0f);
		
		yield return new WaitForSeconds(slipDuration);
		
		tractionActive = true;
		rigidbody.angularDrag = store;
		
		slippingCr = false;
	}


	public void OnPoisoned(float duration) {
		// Restarting resets the poison duration instead of stacking two wobbles.
		StopCoroutine("PoisonEffect");
		StartCoroutine("PoisonEffect", duration);
	}

	IEnumerator PoisonEffect(float effectDuration) {
		Timer t = new Timer(effectDuration);
		while(t) {
			// PingPong ramps 0 to 1 and back every 2 s, so the multiplier sweeps from -0.5 to 1.5
			// and back.
			this.poisonEffect = Mathf.Lerp(-0.5f, 1.5f, Mathf.PingPong(Time.time/1f,1f));
			yield return null;
		}
		poisonEffect = 1f;
	}

	/// <summary>
	/// Each false adds one to the counter and each true removes one, so traction is on only at
	/// zero; a jump and a slip overlapping make it 2, and both must switch it back on.
	/// </summary>
	public bool tractionActive {
		get {
			return tractionOffCounter == 0;
		}
		set {
			if(value) {
				tractionOffCounter -= 1;
			} else {
				tractionOffCounter += 1;
			}
			
			foreach(WheelControl wheel in wheels) {
				wheel.tractionActivated = tractionActive;
			}
		}
	}

	public bool suspensionActive {
		get {
			// Reports only the first wheel; the setter keeps all wheels equal.
			return wheels[0].suspensionActivated;
		}
		set {
			foreach(WheelControl wheel in wheels) {
				wheel.suspensionActivated = value;
			}
		}
	}
}
