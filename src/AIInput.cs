/*
 * Drives an AI car by writing steering, throttle, jumps, item use and a rubber-band factor into
 * the inherited controls. Start finds the race and components, starts the lane-changing coroutine
 * and a repeating puddle scan, then sets inited so Update may run. Each Update aims at the current
 * waypoint shifted sideways by wayPointOffset, reverses while the car reports being stuck, and
 * jumps toward puddles listed by the last scan. wayPointOffset is shared: Start sets it from the
 * starting lane, and RespondToPlayer later replaces it with random lane choices.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class AIInput : DriverInput
{
    public AISettings settings;

    public float rubberBandingPlayerOffset = 0.02f;
    public float minRubberbandingFactor = -0.8f;
    public float maxRubberbandingFactor = 0.8f;

    public Waypoint target;

    private float targetAngle;
    private float prevTightness = 1;

    /// <summary>
    /// Sideways distance from the waypoint centre that the car aims for; stays 0 until Start
    /// measures the starting lane.
    /// </summary>
    private float wayPointOffset;

    private Vector3 destination = Vector3.zero;

    private RacePosition racePosition;

    private bool unstuckMode;
    private bool ignoreStuck;

    private RacePhase race;

    private Transform trans;
    private Rigidbody rb;

    private List<GameObject> puddles;

    private float jumpDistance = 14;

    private bool inited;

    private IEnumerator Start()
    {
        racePosition = GetComponent<RacePosition>();
        var raceGO = GameObject.FindWithTag("Race");
        if (raceGO == null)
        {
            // race object doesn't exist
            enabled = false;
            yield break;
        }

        race = raceGO.GetComponent<RacePhase>();

        trans = transform;
        rb = GetComponent<Rigidbody>();
        destination = racePosition.currentWaypoint.location.position;
        StartCoroutine("RespondToPlayer");

        // Puddles are rescanned on a timer, so the AI reacts to new puddles up to gooReactionTime
        // late.
        InvokeRepeating("UpdateGooPuddles", 0, settings.gooReactionTime);

        inited = true;

        yield return null;
        yield return null; // wait a couple of frames for proper initialization

        // Finds which side of the active curve the car starts on: the vector from the nearest
        // curve point to the car, crossed with the curve tangent, gives a y sign that makes the
        // offset keep the car in that lane.
        var sign = -1.0f;
        float t;
        var p = racePosition.activeCurve.ClosestPointOnCurve(transform.position, 70, out t);
        p = transform.position - p;

        if (Vector3.Cross(p.normalized, racePosition.activeCurve.Derivative(t)).y > 0)
            sign = 1.0f;

        wayPointOffset = p.magnitude * sign;
    }

    public void OnRespawn()
    {
        if (racePosition.currentWaypoint)
            target = racePosition.currentWaypoint.next;
    }

    /// <summary>
    /// Turns the aim point into steering: the local angle is clamped to steerMaxAngle and divided
    /// by it, so with 40 a point 20 degrees to the right gives 0.5 and anything past 40 degrees
    /// gives 1.
    /// </summary>
    private void DetermineTarget()
    {
        target = racePosition.currentWaypoint;
        destination = racePosition.currentWaypoint.location.position;
        // Cross(direction, up) is horizontal and perpendicular to the waypoint direction, so the
        // offset slides the aim point sideways.
        destination += Vector3.Cross(racePosition.currentWaypoint.direction, Vector3.up) * wayPointOffset;

        var localTarget = transform.InverseTransformPoint(destination);
        targetAngle = Mathf.Atan2(localTarget.x, localTarget.z);
        targetAngle *= Mathf.Rad2Deg;
        targetAngle = Mathf.Clamp(targetAngle, -settings.steerMaxAngle, settings.steerMaxAngle);
        targetAngle /= settings.steerMaxAngle;
    }

    private IEnumerator RespondToPlayer()
    {
        // don't start changing the lanes until some time has passed
        while (!RacePhase.inProgress || race.timer.time < settings.hostilityStart)
            yield return null;
        
        while (true)
        {
            var t = new Timer(settings.laneSwitchDelay);
            prevTightness = racePosition.currentWaypoint.tightness;
            // The range scales with tightness: with maxLaneSwitchOffset 3 and tightness 0.5 the
            // offset falls between -1.5 and 1.5.
            wayPointOffset = UnityEngine.Random.Range(-settings.maxLaneSwitchOffset * racePosition.currentWaypoint.tightness, settings.maxLaneSwitchOffset * racePosition.currentWaypoint.tightness);
            // Keeps the lane while timer t tests true and tightness is unchanged, then picks
            // again.
            while (t && racePosition.currentWaypoint.tightness == prevTightness)
                yield return null;
        }        
    }

    private void SteerCar()
    {
        if (unstuckMode)
        {
            controls.steeringInput = -targetAngle;
            controls.motorInput = -0.6f;
        }
        else
        {
            controls.steeringInput = targetAngle;
            // Full throttle far from the waypoint, its dropSpeed within 45 units, and 0.4 once
            // moving away from it.
            if (!racePosition.movingAwayFromWaypoint)
            {
                // use the waypoint's drop speed while close to the waypoint
                if ((transform.position - racePosition.currentWaypoint.location.position).magnitude < 45.0f)
                    controls.motorInput = racePosition.currentWaypoint.dropSpeed;
                else
                    controls.motorInput = 1;
            }
            else
                controls.motorInput = 0.4f;
        }
    }

    /// <summary>
    /// Update starts this every stuck frame; the flags make later calls exit at once. The car
    /// reverses for stuckRecoverTime, then stuck reports are ignored for stuckIgnoreTime before
    /// recovery can start again.
    /// </summary>
    private IEnumerator RecoverStuck()
    {
        if (!unstuckMode && !ignoreStuck)
        {
            unstuckMode = true;
            yield return new WaitForSeconds(settings.stuckRecoverTime);
            unstuckMode = false;
            ignoreStuck = true;
            yield return new WaitForSeconds(settings.stuckIgnoreTime);
            ignoreStuck = false;
        }
    }

    private void CheckItems()
    {
        if (inventory.hasItem && inventory.AICondition())  {
            inventory.Activate();
        }
    }

    /// <summary>
    /// The distance is clamped to rubberBandStart..rubberBandEnd and divided by the bound on its
    /// own side, keeping its sign in -1..1; its negation is the factor. With defaults, raw 0.27
    /// gives 0.25, then 0.5, factor -0.5; raw -0.48 gives -1, factor 1 clamped to 0.8.
    /// </summary>
    private void RubberBand()
    {
        if (!racePosition.currentWaypoint.rubberBanding || RacePhase.finished)
        {
            controls.rubberBandFactor = 0;
            return;
        }
        var dist = racePosition.GetDistanceToPlayer();
        dist -= rubberBandingPlayerOffset;
        dist = Mathf.Clamp(dist, settings.rubberBandStart, settings.rubberBandEnd);
        dist = (dist < 0) ? -dist / settings.rubberBandStart : dist / settings.rubberBandEnd;
        controls.rubberBandFactor = Mathf.Clamp(-dist, minRubberbandingFactor, maxRubberbandingFactor);
    }

    private void UpdateGooPuddles()
    {
        // maybe mistake
        if (UnityEngine.Random.value < settings.gooMistakeChance)
        {
            puddles = null;
            return;
        }

        // only react to the puddles within a certain distance (based on current speed)
        jumpDistance = Utils.FlattenY(rb.velocity).magnitude * 0.5f;

        var allPuddles = GameObject.FindGameObjectsWithTag("Goo");
        if (allPuddles == null)
        {
            puddles = null;
            return;
        }
        // ignore puddles that are outside range
        puddles = new List<GameObject>();
        foreach (var puddle in allPuddles)
        {
            var dist = Vector3.Distance(trans.position, puddle.transform.position);
            if (dist < jumpDistance)
                puddles.Add(puddle);
        }
    }

    private void CheckGooPuddles()
    {
        if (puddles == null)
            return;

        GameObject targetPuddle = null;
        var targetDot = -1.0f;

        // iterate the puddles, and find the one that lies at the most favourable angle
        foreach (var puddle in puddles)
        {
            if (puddle)
            {
                var dif = puddle.transform.position - trans.position;
                // The dot is 1 for a puddle straight ahead, so the highest value is the one most
                // in line with the car.
                var dot = Vector3.Dot(dif.normalized, trans.forward.normalized);
                if (dot > targetDot)
                {
                    targetDot = dot;
                    targetPuddle = puddle;
                }
            }
        }

        if (targetPuddle == null)
            return;

        // Jumps only when that puddle lies within about 32 degrees of forward, as cos 32° is
        // roughly 0.85.
        if (targetDot > 0.85f)
        {
            controls.Jump();
        }
        
    }

    /// <summary>
    /// Jumps with probability 1 minus gooMistakeChance.
    /// </summary>
    private void JumpLog()
    {
        var val = UnityEngine.Random.value;
        if (val > settings.gooMistakeChance)
            controls.Jump();
    }

    private void Update()
    {
        if (!inited)
            return;

        if (vehicleSetup.controlType != CarControlType.AI)
            return;
        // SteerCar reads the angle computed here, so this must run first.
        DetermineTarget();

        if (racePosition.stuck)
            StartCoroutine(RecoverStuck());

        SteerCar();

        CheckItems();

        RubberBand();

        CheckGooPuddles();
    }
}
