/*
 * Turns a car's physical state into sound, particles, skid marks and camera effects. Awake and
 * Start gather the car's components and the scene's skidmark generator, water and terrain objects.
 * Update walks the wheels each frame to collect slip, suspension, terrain and water state, raises
 * drag for submerged wheels and tracks engine pitch, then, only while the race runs, drives slip
 * and suspension sounds, speed stripes, AI honks and boost flames. Timed effects such as goo skid
 * colour, honk cooldown and poison particles run as coroutines that toggle shared flags.
 */
using UnityEngine;
using System.Collections;

public class CarEffects : MonoBehaviour
{
    public EventInfo onCrash = new EventInfo();
    
    public float AIActivationThreshold = 100;

    public float slipSoundThreshold = 0.8f;
    public float maxEnginePitch = 2;
    public float minEnginePitch = 0.3f;
    public float suspensionSoundTrigger = 0.05f;
    public float basePitchMultiply = 1.0f;
    public float pitchRise = 54;
    public float[] baseFactor = new float[] { 1.5f, 1.4f, 1.3f, 1.2f, 1.1f };
    public float chanceAtHonk = 0.5f;
    public float honkCooldownDuration = 5;
    public float slipSoundTriggerTime = 0.15f;
    public float speedEffectStart = 30; // at which speed to start with the particle effect
    public float speedEffectEnd = 40; // at which speed it reaches maximum
    public float fovGrow = 20;
    public float slipVisualThreshold = 0.7f;
    public float gooSkidTime = 3;
    public float poisonEffectTime = 5.0f;

    public Color baseSlipColor = new Color(0, 0, 0, 0.5f);

    public ToastEffect toastEffect;
    public ToastEffect snowEffect;

    public string engineSoundID = "engine";
    public string suspensionSoundID = "suspension";
    public string slipSoundID = "carskid";
    public string honkSoundID = "honk_buggy";
    public string smirkSoundID = "smirkspongebob";
    /// <summary>
    /// Upper bound for roarPitch, rerolled each time Roar starts.
    /// </summary>
    private float pitchAim = 1.0f;

    [HideInInspector]
    public bool slipping;

    private VehicleControls controls;
    private VehicleSetup setup;
    private RacePosition racePosition;

    private BoostFlame[] boostFlames;

    private WheelControl[] wheels;

    public string[] crashSounds = new string[] { "crash1", "crash2" };

    private Engine engine;

    public ParticleEmitter speedEmitter;
    public ParticleEmitter poisonEmitter;

    private ManagedClip engineSound;
    private ManagedClip suspensionSound;
    private ManagedClip slipSound;
    private ManagedClip honkSound;
    private ManagedClip smirkSound;

    private AudioSource engineSoundSource;
    private AudioSource suspensionSoundSource;
    private AudioSource slipSoundSource;
    private AudioSource smirkSoundSource;

    private Rigidbody rb;

    private VelocityTracker velocityTracker;

    private SkidmarkGenerator skidMaker;

    public ParticleEmitter[] emitters;

    /// <summary>
    /// Set while a slip sound is pending or playing, blocking a second one.
    /// </summary>
    private bool slipSoundInProgress;
    private bool honkCooling;
    private bool doneFading = false;
    private bool following = false;
    private bool showStripes = false;
    private bool isGooing;

    private WaterBob water;

    private float roarPitch;
    private float roarInput;

    private float regularDrag;

    private Color gooColor;

    private ParticleRenderer speedRenderer;

    private bool raceStarted;
    private int previousPosition;

    private CameraControl cameraControl;

    private TerrainInformation terrainInfo;

    private void Awake()
    {
        setup = GetComponent<VehicleSetup>();
        controls = GetComponent<VehicleControls>();
        racePosition = GetComponent<RacePosition>();

        wheels = GetComponentsInChildren<WheelControl>();
        boostFlames = GetComponentsInChildren<BoostFlame>();

        engine = GetComponent<Engine>();

        rb = GetComponent<Rigidbody>();
        // Drag without water; Update interpolates upward from this value.
        regularDrag = rb.drag;

        if (Camera.main != null)
            cameraControl = Camera.main.GetComponent<CameraControl>();
        if (speedEmitter)
            speedRenderer = speedEmitter.gameObject.GetComponent<ParticleRenderer>();

        velocityTracker = new VelocityTracker( transform );
    }

    private void OnCollisionEnter( Collision collision )
    {
        // Only impacts faster than 15 units per second count; hits on Surface, Offroad or Road
        // layers make no sound, anything else plays a random crash clip at the first contact and
        // fires onCrash.
        if (collision.relativeVelocity.magnitude > 15.0f)
        {
            if (collision.collider.gameObject.layer == LayerMask.NameToLayer("Surface"))
            {
            }
            else if (collision.collider.gameObject.layer == LayerMask.NameToLayer("Offroad"))
            {
            }
            else if (collision.collider.gameObject.layer == LayerMask.NameToLayer("Road"))
            {
            }
            else
            {
                var randomCrashSound = ManagedAudio.GetClip(Utils.PickRandom(crashSounds));
                var contactPoint = collision.contacts[0].point;
                randomCrashSound.PlayOnce(contactPoint);
                onCrash.Invoke();
            }
        }
    }

    public void PlayCrashSound()
    {
        var randomCrashSound = ManagedAudio.GetClip(Utils.PickRandom(crashSounds));
        randomCrashSound.PlayOnce(gameObject);
    }

    private void Start()
    {
        GameObject skidGO = GameObject.FindWithTag("SkidmarkGenerator");
        if (skidGO == null)
        {
            // Update needs the skid mark generator, so without one the component turns itself off;
            // water and terrain below are optional and stay null when absent.
            enabled = false;
            return;
        }

        skidMaker = skidGO.GetComponent<SkidmarkGenerator>();

        engineSound = ManagedAudio.GetClip(engineSoundID);
        StartCoroutine("StartEngineSound");
        slipSound = ManagedAudio.GetClip(slipSoundID);
        suspensionSound = ManagedAudio.GetClip(suspensionSoundID);
        honkSound = ManagedAudio.GetClip(honkSoundID);
        smirkSound = ManagedAudio.GetClip(smirkSoundID);


        GameObject waterGameObject = GameObject.FindWithTag("InteractiveWater");
        if (waterGameObject)
            water = waterGameObject.GetComponent<WaterBob>();

        GameObject terrainInfoGameObject = GameObject.FindWithTag("TerrainInformation");
        if (terrainInfoGameObject)
            terrainInfo = terrainInfoGameObject.GetComponent<TerrainInformation>();
    }

    private void Smirk( SmirkType smirkType )
    {
        // One smirk at a time: a new one is refused while the previous source still tests
        // non-null.
        if (smirkSoundSource != null)
            return;

        if( smirkSound != null )
            smirkSoundSource = smirkSound.PlayOnce( gameObject );

        if( setup.controlType == CarControlType.Player )
        {
            // Only the player's car shows the popup, using the enum name as text.
            var hud = GameObject.FindGameObjectWithTag( "HUD" ).GetComponent<HUDGUI>();
            hud.Popup( smirkType.ToString() );
        }
    }

    private void Smirk()
    {
        Smirk( SmirkType.generic );
    }
    
    private IEnumerator StartEngineSound()
    {
        // A random delay of up to half a second gives each car's engine loop a different start.
        yield return new WaitForSeconds(Random.Range(0, 0.5f));
        engineSoundSource = engineSound.PlayLooping(gameObject);
        engineSound.channel.FadeSingleSource (engineSound, engineSoundSource, 0, 0f);
        engineSound.channel.FadeSingleSource(engineSound, engineSoundSource, 0.5f, 1.0f);
    }

    /// <summary>
    /// Raises roarPitch toward ten times roarInput while the input is non-zero, capped at pitchAim
    /// (1.2 to 1.6), then decays it toward minEnginePitch and resets it to 0 once within 0.1 of
    /// that. Negative input counts as 0.
    /// </summary>
    private IEnumerator Roar()
    {
        pitchAim = Random.Range(1.2f, 1.6f);

        while (roarInput != 0.0f)
        {
            float input = Mathf.Max(0.0f, roarInput);

            roarPitch = Mathf.Lerp( roarPitch, input * 10.0f, Time.deltaTime * 0.07f );
            roarPitch = Mathf.Min(roarPitch, pitchAim);
            yield return 1;
        }

        while (roarPitch > minEnginePitch + 0.1f)
        {
            roarPitch = Mathf.Lerp(roarPitch, minEnginePitch, Time.deltaTime * 2);
            roarPitch = Mathf.Min(roarPitch, pitchAim);
            yield return 1;
        }

        roarPitch = 0.0f;
    }

    /// <summary>
    /// 1 plus the share of maximum motor speed: 1 at rest, 1.5 at half, 2 at maximum; no clamp to
    /// the pitch fields is applied here.
    /// </summary>
    private float CalculateEnginePitch()
    {
        var motorSpeed = controls.motorSpeed;
        var maxMotorSpeed = setup.currentSettings.engineSettings.maxMotorSpeed;
        var factor = motorSpeed / maxMotorSpeed;
        var pitch = 1.0f + factor;
        return pitch;
    }

    private void OnGameStart()
    {
        foreach (var emitter in emitters)
        {
            emitter.emit = true;
            // For the legacy emitter these set particle lifetime in seconds.
            emitter.minEnergy = 1;
            emitter.maxEnergy = 1.5f;
        }
    }

    public void ShowToastEffect()
    {
        toastEffect.StartToast();
    }

    public void ShowSnowEffect()
    {
        snowEffect.StartToast();
    }

    private void DoSpeedEffect()
    {
        var speed = velocityTracker.velocity.magnitude;
        // Maps speed linearly to 0..1 between speedEffectStart and speedEffectEnd: with 30 and 40,
        // speed 35 gives 0.5 and anything under 30 gives 0.
        var speedFactor = Mathf.Clamp01((speed - speedEffectStart) / (speedEffectEnd - speedEffectStart));

        var cam = Camera.main;

        doneFading = !cameraControl.crossfading;
        following = (cameraControl.currentScript is CameraFollowPlayer);
        // Stripes show only while the main camera is not crossfading and its current script
        // follows the player.
        if (doneFading && following)
        {
            showStripes = true;
        }
        else if (!doneFading || !following)
        {
            showStripes = false;
        }

        // AI cars and speeds under speedEffectStart hide the stripes.
        if (speedFactor == 0 || setup.controlType == CarControlType.AI)
        {
            speedEmitter.emit = false;
            speedRenderer.enabled = false;
        }
        else
        {
            var particleRenderer = speedEmitter.gameObject.GetComponent<ParticleRenderer>();
            var color = Utils.GetColor(particleRenderer.material);
            // Stripe opacity peaks at 0.7 at full speed factor.
            color.a = speedFactor * 0.7f;
            Utils.SetColor(particleRenderer.material, color);
            speedEmitter.transform.forward = speedEmitter.transform.position - cam.transform.position;
            speedEmitter.emit = showStripes;
            speedRenderer.enabled = showStripes;
        }

        if (following)
        {
            var followCam = (CameraFollowPlayer)cameraControl.currentScript;
            // The follow camera's distance factor tracks the same 0..1 value.
            followCam.distanceFactor = speedFactor;
        }
    }

    private void CheckSlipSound( bool newSlip )
    {
        // The sound coroutine is started or stopped only when the slip state changes.
        if( newSlip != slipping )
        {
            slipping = newSlip;

            if( slipping )
                StartCoroutine( "PlaySlipSound" );
            else
                StopCoroutine( "PlaySlipSound" );
        }

        // Once the played source tests null the guard is released so the next slip can sound.
        if( slipSoundInProgress && slipSoundSource == null )
            slipSoundInProgress = false;
    }

    private IEnumerator PlaySlipSound()
    {
        if( slipSoundInProgress )
            yield break;

        slipSoundInProgress = true;

        // A slip that ends during this wait stops the coroutine, so short slips make no sound.
        yield return new WaitForSeconds( slipSoundTriggerTime );

        slipSoundSource = slipSound.PlayOnce( gameObject );
    }

    private void PlaySuspensionSound()
    {
        if( suspensionSoundSource != null )
            return;

        suspensionSoundSource = suspensionSound.PlayOnce( gameObject );
    }

    private void CheckHonk()
    {
        if( honkCooling )
            return;

        // Honks with probability chanceAtHonk, then blocks honks for honkCooldownDuration seconds.
        if( Random.value <= chanceAtHonk )
        {
            honkSound.PlayOnce(gameObject);

            StartCoroutine("HonkCooldown");
        }
    }

    private IEnumerator HonkCooldown()
    {
        honkCooling = true;

        yield return new WaitForSeconds( honkCooldownDuration );

        honkCooling = false;
    }
    
    private void OnRaceStart()
    {
        raceStarted = true;
        engineSound.channel.FadeSingleSource( engineSound, engineSoundSource, 1.0f, 0.5f );
        // Starting the cooldown here prevents honks during the first honkCooldownDuration seconds
        // of the race.
        StartCoroutine( "HonkCooldown" );
    }

    /// <summary>
    /// For gooSkidTime seconds every grounded wheel leaves skid marks in colour c, whatever its
    /// slip.
    /// </summary>
    private IEnumerator OnGoo( Color c )
    {
        gooColor = c;
        isGooing = true;

        yield return new WaitForSeconds( gooSkidTime );

        isGooing = false;
    }

    private void BoostEffect( bool on )
    {
        foreach( var f in boostFlames )
            f.targetPower = (on ? 1 : 0);
    }

    private void Update()
    {
        if( RacePhase.inProgress && !raceStarted )
            OnRaceStart();

        var newSlip = false;
        var newSusp = false;

        // Depth of the most submerged grounded wheel; stays negative infinity when none is under
        // water.
        var worstWater = float.NegativeInfinity;
        // slip effect
        foreach( var wheel in wheels )
        {
            if( wheel.grounded )
            {
                if( wheel.slipping > slipSoundThreshold )
                    newSlip = true;

                if( wheel.slipping > slipVisualThreshold || isGooing )
                    skidMaker.AddSkidmarkPoint( wheel, isGooing ? gooColor : baseSlipColor, wheel.contactPoint, wheel.transform.forward, wheel.contactNormal, 0.3f );

                // change terrain coordinate
                if (terrainInfo != null)
                {
                    var terrainCoord = terrainInfo.TerrainCoordinate(wheel.contactPoint);
                    foreach (var e in wheel.terrainEffects)
                        e.SetEffectData(terrainCoord, velocityTracker.velocity);
                }

                if (water && wheel.waterSplashEffect != null)
                {
                    // Positive dif is how far the contact point lies below the water surface.
                    var dif = water.waterLevel - wheel.contactPoint.y;
                    if (dif > 0)
                    {
                        wheel.waterSplashEffect.OnEnterWater(velocityTracker.velocity);
                        if (dif > worstWater)
                            worstWater = dif;
                    }
                    else
                    {
                        wheel.waterSplashEffect.OnExitWater();
                        rb.drag = regularDrag;
                    }
                }
            }
            else
            {
                if (water && wheel.waterSplashEffect != null)
                    wheel.waterSplashEffect.OnExitWater();
                foreach (var e in wheel.terrainEffects)
                    e.DisableEffect();
            }

            // A drop in compression beyond suspensionSoundTrigger counts as a suspension hit.
            if( wheel.compressionDifference < -suspensionSoundTrigger )
                newSusp = true;
        }
        // Depth is clamped to 0..1 and eased before drag is interpolated between regularDrag and
        // 25 times it, so depth beyond one unit adds no more drag.
        var waterFactor = EasingFunction.easeInOut.Ease(Mathf.Clamp(worstWater, 0.0f, 1.0f));
        rb.drag = Mathf.Lerp(regularDrag, regularDrag * 25.0f, waterFactor);


        // engine sound pitch
        if( engineSoundSource != null )
            engineSoundSource.pitch = Mathf.Lerp( engineSoundSource.pitch, CalculateEnginePitch(), Time.deltaTime * 15.0f );

        // Everything below runs only during the race; engine pitch and water drag above apply at
        // all times.
        if( !RacePhase.inProgress )
            return;

        CheckSlipSound( newSlip );

        if( newSusp )
            PlaySuspensionSound();

        if (speedEmitter)
            DoSpeedEffect();
        
        // AI cars may honk when currentRank falls below its value from the previous frame.
        if (previousPosition > racePosition.currentRank && RacePhase.inProgress && setup.controlType == CarControlType.AI)
            CheckHonk();

        previousPosition = racePosition.currentRank;

        BoostEffect( engine.boost );        
    }

    public void OnPoisoned( float duration )
    {
        if( setup.controlType == CarControlType.Player )
            Camera.main.GetComponent<PoisonCamEffect>().DoPoisonEffect( duration );

        // Stopping the running coroutine first means an older one cannot switch the particles off
        // before the new duration ends.
        StopCoroutine( "PoisonParticles" );
        StartCoroutine( "PoisonParticles", duration );
    }

    private IEnumerator PoisonParticles( float duration )
    {
        poisonEmitter.emit = true;
        yield return new WaitForSeconds( duration );
        poisonEmitter.emit = false;
    }
}
