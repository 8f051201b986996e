/*
 * Simulates a car's motor and steering each physics step from VehicleControls input and the active
 * EngineSettings. A scalar motorSpeed is raised by throttle, lowered by drag, adjusted by grounded
 * wheels' feedback and reset before the race, and it is passed as torque to driven wheels. The
 * steering angle shrinks as ground speed rises. Start sorts the wheels into front and rear lists,
 * and braking is set when reverse is held while moving forward. Before the race, once a 0.1 s
 * delay has passed, horizontal velocity is overwritten each step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Engine : MonoBehaviour
{
    Transform[] wheelTransforms;
    public bool cripple;

    Rigidbody _rigid;
    /// <summary>
    /// Found in children and cached on first use.
    /// </summary>
    Rigidbody rigid
    {
        get
        {
            if (_rigid == null)
            {
                _rigid = GetComponentInChildren<Rigidbody>();
            }
            return _rigid;
        }
    }

    float currentGroundSpeed;
    float motorTorque;
    float motorAccel;
    float steeringAngle;
    VehicleControls controls;

    void Awake()
    {
        vehicleSetup = GetComponent<VehicleSetup>();
        controls = GetComponent<VehicleControls>();

    }

    VehicleSetup vehicleSetup;

    SteeringSettings _steeringSettings;

    public SteeringSettings steeringSettings
    {
        get
        {
            // Re-read from vehicleSetup on every get, so a value given to the setter lasts only
            // until the next read.
            _steeringSettings = vehicleSetup.currentSettings.steeringSettings;
            return _steeringSettings;
        }
        set
        {
            _steeringSettings = value;
        }
    }

    float _motorSpeed;
    public float motorSpeed
    {
        get
        {
            return _motorSpeed;
        }
        set
        {
            _motorSpeed = value;
        }
    }

    List<WheelControl> _allWheels;
    public List<WheelControl> allWheels { get { return _allWheels; } }

    public float carSpeed
    {
        get
        {
            // Signed: positive along the car's forward axis and negative when backing up, unlike
            // groundSpeed, which is unsigned horizontal speed.
            return Vector3.Dot(rigid.velocity, transform.forward);
        }
    }

    List<WheelControl> _frontWheels;
    public List<WheelControl> frontWheels { get { return _frontWheels; } }

    List<WheelControl> _rearWheels;
    public List<WheelControl> rearWheels { get { return _rearWheels; } }

    public float groundSpeed
    {
        get
        {
            return currentGroundSpeed;
        }
    }

    public EngineSettings engineSettings
    {
        // Boost settings take precedence over slow ones when both flags are set.
        get
        {
            if (boost)
            {
                return vehicleSetup.currentSettings.boostSettings;
            }
            if (slow)
            {
                return vehicleSetup.currentSettings.slowSettings;
            }
            return vehicleSetup.currentSettings.engineSettings;
        }
    }

    public bool grounded
    {
        get
        {
            // Before Start fills the lists this reports not grounded; after that it is true only
            // if every wheel is grounded, and an empty list also gives true.
            if (_allWheels == null)
            {
                return false;
            }
            bool result = true;
            foreach (WheelControl wheel in _allWheels)
            {
                result = result && wheel.grounded;
            }
            return result;
        }
    }

    bool _boost;
    public bool boost
    {
        get { return _boost; }
        set { _boost = value; }
    }

    bool _slow;
    public bool slow
    {
        get { return _slow; }
        set { _slow = value; }
    }

    public bool isSelectionScreen;

    bool _activated = true;
    public bool activated
    {
        get
        {
            return _activated;
        }
        set
        {
            _activated = value;
        }
    }

    void Start()
    {
        Component[] wc = GetComponentsInChildren(typeof(WheelControl));
        _frontWheels = new List<WheelControl>();
        _rearWheels = new List<WheelControl>();
        _allWheels = new List<WheelControl>();
        foreach (WheelControl wheel in wc)
        {
            // Wheels at any other location go only into the all-wheels list.
            if (wheel.wheelType == WheelLocation.front)
            {
                _frontWheels.Add(wheel);
            }
            else if (wheel.wheelType == WheelLocation.rear)
            {
                _rearWheels.Add(wheel);
            }
            _allWheels.Add(wheel);
        }

        // Gives the car a push of 3 units per second along its forward axis at spawn.
        rigidbody.velocity += transform.forward * 3.0f;

        StartCoroutine("BlockWheels");
    }

    void UpdateWheels(List<WheelControl> wheels, float steeringPower)
    {
        //set the models rotation so its facing the right way
        foreach (WheelControl wheel in wheels)
        {
            //gets the right velocity for front or rear wheel
            int right = 0;
            // Front wheels with steering enabled turn with the input and rear wheels with steering
            // enabled turn against it; all other wheels get 0 and point straight ahead.
            if (wheel.wheelType == WheelLocation.front && steeringSettings.frontWheelSteering)
            {
                right = 1;
            }
            if (wheel.wheelType == WheelLocation.rear && steeringSettings.rearWheelSteering)
            {
                right = -1;
            }

            // The sideways share of the look direction is the input times steeringAngle/90: input
            // 1 at 45 degrees gives (0.5, 0, 0.5), a 45 degree turn.
            wheel.transform.localRotation = Quaternion.LookRotation(new Vector3(right * steeringPower * (steeringAngle / 90.0f), 0.0f, 1.0f - Mathf.Abs(steeringPower * (steeringAngle / 90.0f))));

            //get the wheel to do any updates it needs to
            if (wheel.driven)
            {
                wheel.ApplyTorque(motorSpeed);
            }
            wheel.ControlledUpdate();
        }
        //get the wheels back feedback
        foreach (WheelControl wheel in wheels)
        {
            // After every wheel in the list has taken this step's torque, each grounded one adds
            // its feedback divided by motorTorque to motorSpeed.
            if (motorTorque != 0 && wheel.grounded)
            {
                float w_fb = wheel.motorFeedback / motorTorque;
                motorSpeed += w_fb;
            }
        }
    }

    void BrakeWheels(List<WheelControl> wheels, bool brake)
    {
        foreach (WheelControl wheel in wheels)
        {
            wheel.braking = brake;

        }
    }


    bool wheelsBlocked = false;

    IEnumerator BlockWheels()
    {
        yield return new WaitForSeconds(0.1f);
        wheelsBlocked = true;
    }

    public bool debug;

    void FixedUpdate()
    {
        if (debug)
        {
            Debug.Log(carSpeed);
        }
        if (!activated) return;

        currentGroundSpeed = Utils.FlattenY(rigid.velocity).magnitude;

        float maxAccel = engineSettings.maxAcceleration;

        // Reverse throttle is limited to -maxReversingTorque, -0.75 by default, while forward
        // throttle reaches 1.
        float input = Mathf.Clamp(controls.motorInput, -engineSettings.maxReversingTorque, 1.0f);

        float steeringInput = Mathf.Clamp(controls.steeringInput, -1.0f, 1.0f);

        // Torque falls from maxTorque/30 to minTorque/30 as motorSpeed nears maxMotorSpeed. The
        // defaults give 1.5 at rest and about 1.17 at top speed, scaled by throttle magnitude and
        // cut to a tenth when crippled.
        motorTorque = Mathf.Lerp(engineSettings.maxTorque / 30, engineSettings.minTorque / 30, motorSpeed / engineSettings.maxMotorSpeed) * Mathf.Abs(input) * (cripple ? 0.1f : 1.0f);

        //Arbitrary: make sure there is always some amount of torque (fixes a very low speed bug)
        if (motorTorque < 1 )
        {
            motorTorque = 1;
        }

        //this is a bit weird, smaller cars get more acceleration than larger cars
        //but I think looks better when playing.
        //if the AI cars start getting too much benefit from this, better and easier
        //to just fix it in the rubberbanding code
        motorAccel = Mathf.Lerp(maxAccel + maxAccel * controls.rubberBandFactor,
                                      0.0f,
                                      motorSpeed / (engineSettings.maxMotorSpeed + engineSettings.maxMotorSpeed * controls.rubberBandFactor));

        // The angle eases from maxSteeringAngle at standstill to minSteeringAngle at highSpeed
        // and, since Lerp clamps, stays there above it.
        steeringAngle = Mathf.Lerp(steeringSettings.maxSteeringAngle,
              steeringSettings.minSteeringAngle,
              currentGroundSpeed / steeringSettings.highSpeed);

        motorSpeed += input * motorAccel * Time.fixedDeltaTime;

        // Before the race the wheels are driven from a motorSpeed of zero whatever the throttle.
        if (!RacePhase.inProgress)
        {
            motorSpeed = 0;
        }

        UpdateWheels(frontWheels, steeringInput);

        UpdateWheels(rearWheels, steeringInput);

        // Reverse input brakes only above 1 unit per second while the velocity doesn't point
        // behind the car; once stopped or rolling back, the same input drives in reverse.
        bool braking = controls.motorInput < 0.0f && currentGroundSpeed > 1.0f && Vector3.Dot(transform.forward, rigidbody.velocity.normalized) >= 0.0f;

        BrakeWheels(frontWheels, braking);

        BrakeWheels(rearWheels, braking);

        if (motorTorque != 0)
        {
            // Drag pulls motorSpeed toward zero in proportion to motorDrag over torque: motorSpeed
            // 40, drag 0.3, torque 1.5 and a 0.02 s step remove 0.16.
            motorSpeed += -motorSpeed * engineSettings.motorDrag / motorTorque * Time.fixedDeltaTime;
        }

        // Once BlockWheels has run, pre-race horizontal velocity becomes a 0.1 forward creep for
        // the player and zero for others, and vertical velocity is kept.
        if (!RacePhase.inProgress && wheelsBlocked && !rigid.isKinematic)
        {
            Vector3 v = vehicleSetup.controlType == CarControlType.Player ? transform.forward *0.1f : transform.forward * 0;
            v.y = rigid.velocity.y;
            rigid.velocity = v;
        }
    }
}

[System.Serializable]
public class EngineSettings
{
    // Motor
    public bool frontWheelDrive = true;
    public bool rearWheelDrive = true;
    public float motorDrag = 0.3f;
    public float maxAcceleration = 60.0f;
    public float maxMotorSpeed = 60.0f;
    public float minTorque = 35.0f;
    public float maxTorque = 45.0f;
    public float maxReversingTorque = 0.75f;
    public float downForceFactor = 1.0f;
    public float steerFactor = 1.0f;
    public bool isPlayer = true;



    public EngineSettings()
    {
    }

    /// <summary>
    /// Copies every field of other.
    /// </summary>
    public EngineSettings(EngineSettings other)
    {
        frontWheelDrive = other.frontWheelDrive;
        rearWheelDrive = other.rearWheelDrive;
        maxReversingTorque = other.maxReversingTorque;
        motorDrag = other.motorDrag;
        maxAcceleration = other.maxAcceleration;
        maxMotorSpeed = other.maxMotorSpeed;
        minTorque = other.minTorque;
        maxTorque = other.maxTorque;
        downForceFactor = other.downForceFactor;
        steerFactor = other.steerFactor;
        isPlayer = other.isPlayer;
    }

    /// <summary>
    /// Copies every field of other except isPlayer, which it sets to false.
    /// </summary>
    public EngineSettings(EngineSettings other, float AIMagnificationFactor)
    {
        frontWheelDrive = other.frontWheelDrive;
        rearWheelDrive = other.rearWheelDrive;
        maxReversingTorque = other.maxReversingTorque;
        motorDrag = other.motorDrag;
        maxAcceleration = other.maxAcceleration;
        maxMotorSpeed = other.maxMotorSpeed;
        minTorque = other.minTorque;
        maxTorque = other.maxTorque;

        downForceFactor = other.downForceFactor;
        steerFactor = other.steerFactor;
        isPlayer = false;
    }
}
