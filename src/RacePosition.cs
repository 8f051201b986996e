/*
 * Tracks each car's race progress. A static list shared by all cars is sorted every LateUpdate and
 * gives ranks, neighbours and overtake events. Awake registers the car, collects the waypoint
 * chain from the number-0 waypoint and the road curves, then starts a repeating nearest-curve
 * search and, for non-player cars, a coroutine that forces a respawn when progress stalls.
 * Waypoint triggers call OnEnteredWaypoint, which moves the target on and counts a lap only after
 * the circle-tagged checkpoints are reached in order. Collisions set a crash flag which, with a
 * timer and low forward speed, reports the car as stuck.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class RacePosition : MonoBehaviour
 {

    /// <summary>
    /// When true, OnEnteredWaypoint always follows next and never takes an alternative branch.
    /// </summary>
    public bool lenientWaypoints = false;

    public Transform _transform;
    Rigidbody _rigid;

    private const float addTime = 5f;

    //Do this for AI only
    private const float progressFreq = 1f;
    private const int progressCount = 5;
    /// <summary>
    /// Overwritten in Awake once the waypoint count is known.
    /// </summary>
    private float progressThreshhold = 0.01f;

    WheelControl[] wheels;

    Queue<float> recentProgress;
    //This car has made it through the starting line this many times.
    int _lap;
    float _dist;
    float _curvePosition;
    bool _crashed;
    bool _blocked;
    Waypoint _current, _previous;

    public EventInfo<RacePosition> onOvertake = new EventInfo<RacePosition>();
    public EventInfo<RacePosition> onBeingOvertaken = new EventInfo<RacePosition>();

    public List<Curve> curves;

    Vector3 _roadDirection;

    public float stuckTolerance = 0.4f;
    public float stuckTimeOut = 0.5f;
    public float stuckSpeedMax = 5f;

    public float wrongDirectionAngle = 90f;
    Timer stuckTimer;

    Curve _activeCurve;

    /// <summary>
    /// Shared by every instance; after each sort the leader is the last element.
    /// </summary>
    static List<RacePosition> vehicleList = new List<RacePosition>();
    /// <summary>
    /// Static, so each Awake overwrites it with the chain found from the start waypoint.
    /// </summary>
    static Waypoint[] waypoints = null;
    static SortRank sorter = new SortRank();
    int lastRank;
    List<RacePosition> others;

    List<Component> lapUpdates = new List<Component>();

    public bool isPlayer { get { return gameObject.tag == "Player"; } }

    public Curve activeCurve { get { return _activeCurve; } }
    public Vector3 roadDirection { get { return _roadDirection; } }

    public static List<RacePosition> allVehicles {
        get {
            return vehicleList;
        }
    }

    /// <summary>
    /// Searches every "Waypoint"-tagged object again on each access and returns the first whose
    /// number is 0, or null if there is none.
    /// </summary>
    public Waypoint startingWaypoint {
        get {
            Waypoint wt = null;
            GameObject[] tagedWaypoints = GameObject.FindGameObjectsWithTag("Waypoint");
            
            List<Waypoint> waypoints = new List<Waypoint>();
            foreach(GameObject wp in tagedWaypoints)
                waypoints.Add(wp.GetComponent<Waypoint>());
            foreach(Waypoint wt2 in waypoints)
                if (wt2.number == 0)
                    return wt2;
            return wt;
        }
    }

    public Waypoint currentWaypoint {
        // Falls back to the start waypoint the first time it is read while unset.
        get { if(_current == null) _current = startingWaypoint; return _current; }
        set { _current = value; }
    }

    public Waypoint previousWaypoint {
        get { if (_previous == null) _previous = startingWaypoint; return _previous; }
        set { _previous = value; }
    }

    // Position on current curve (Between 0 and 1)
    public float curveTime { get { return _curvePosition; } }

    /// <summary>
    /// Lap count plus the 0..1 position on the active curve.
    /// </summary>
    public float totalProgress { get { return currentLap + curveTime; } }

    public bool movingAwayFromWaypoint {
        get {
            // True when the angle between velocity and the direction to the waypoint is at least
            // wrongDirectionAngle and speed exceeds 1.
            return Vector3.Angle(currentWaypoint.location.position - _transform.position, _rigid.velocity) >= wrongDirectionAngle && _rigid.velocity.magnitude > 1f;
        }
    }

    // How many laps has this car driven.
    public int currentLap {
        get {
            // Clamped so a negative counter never reads below 0.
            return Mathf.Max(0, _lap);
        }
    }

    // Distance from current point
    public float distanceToWaypoint {
        get {
            return _dist;
        }
    }

    public int currentRank {
        // Counts from the end of the sorted list: with 4 cars, index 3 is rank 1 and index 0 is
        // rank 4.
        get { return vehicleList.Count - vehicleList.IndexOf(this); }
    }

    /// <summary>
    /// The car one index lower, which is one rank behind; null for the last-placed car.
    /// </summary>
    public RacePosition previousCar {
        get {
            int i = vehicleList.IndexOf(this);
            if(i > 0)return vehicleList[i-1];
            return null;
        }
    }

    /// <summary>
    /// The car one index higher, which is one rank ahead; null for the leader.
    /// </summary>
    public RacePosition nextCar {
        get {
            int i = vehicleList.IndexOf(this);
            if (i < vehicleList.Count - 1) return vehicleList[i + 1];
            return null;
        }
    }

    public int numberOfContestants { get { return vehicleList.Count; } }

    public bool stuck {
        get {
            // Needs the crash flag and the timer started in OnCollisionEnter to have expired, plus
            // forward speed under stuckSpeedMax; squared values are compared so no square root is
            // taken.
            return _crashed && stuckTimer.expired && Vector3.Project(rigidbody.velocity, transform.forward).sqrMagnitude < stuckSpeedMax * stuckSpeedMax;
        }
    }

    public bool crashed { get { return _crashed; } }

    public bool blocked { get { return _blocked; } }

    public bool mostlyGrounded {
        get {
            int c = 0;
            foreach (WheelControl wheel in wheels)
                if (wheel.grounded)
                    c++;
            // True with at least two wheels on the ground, or whenever this component is disabled.
            return c > 1 || !enabled;
        }
    }

    public bool grounded { get {
            bool b = true;
            foreach (WheelControl wheel in wheels)
                if (wheel.grounded == false)
                    b = false;
            // With no wheels the loop never runs, so this is true.
            return b || !enabled;
        } }


    void Awake()
    {
        //remove dead vehicles
        List<RacePosition> toRemove = new List<RacePosition>(4);
        // Destroyed components compare as false in Unity, so entries left by removed cars are
        // dropped before this car registers.
        foreach(RacePosition vehicle in vehicleList)
        {
            if (!vehicle) toRemove.Add(vehicle);
        }

        foreach(RacePosition vehicle in toRemove)
        {
            vehicleList.Remove(vehicle);
        }

        vehicleList.Add(this);
        _transform = transform;
        _rigid = rigidbody;
        wheels = gameObject.GetComponentsInChildren<WheelControl>();
        if (startingWaypoint != null)
        {
            waypoints = startingWaypoint.ObtainAllNodes();
            curves = startingWaypoint.road.GetCurveExtremes(startingWaypoint.transform.position);
            // GetRacePosition moves by 1/(waypoints × laps) per waypoint, so this is 90% of one
            // waypoint step per one-second check. Example: 10 waypoints and 3 laps give a step of
            // 0.0333 and a threshold of 0.03.
            progressThreshhold = 0.9f / (waypoints.Length * LevelInformation.lapsToWin); // next waypoint every n seconds.

            foreach (Waypoint wp in waypoints) {
                // The start waypoint is left out; every other circle-tagged waypoint begins
                // unvisited.
                if (wp.taggedForCircle && wp.number != 0)
                     tagList.Add(wp, false);
            }
            StartCoroutine("CheckProgress");
        }
        else
        {
            // Without a start waypoint no progress can be measured, so the component disables
            // itself.
            enabled = false;
        }
        if (curves != null)
        {
            UpdatePosition();
            // The random first delay spreads the 0.3 s refreshes of different cars across frames.
            InvokeRepeating("UpdatePosition", Random.Range(0,1f), 0.3f);
        }

        lastRank = currentRank;

    }

    public void SubscribeForLapUpdates(Component c)
    {
        lapUpdates.Add(c);
    }

    public void UnsubscribeForLapUpdates(Component c)
    {
        lapUpdates.Remove(c);
    }

    void OnCollisionEnter(Collision c)
    {
        // Contacts with "IgnoreStuck" objects neither set the crash flag nor restart the stuck
        // timer.
        if (c.collider.gameObject.tag == "IgnoreStuck") return;
        _crashed = true;
        // Each new contact restarts the stuck timer.
        stuckTimer = new Timer(stuckTolerance);
    }

    void OnCollisionExit(Collision c)
    {
        // Any contact ending clears the flag, including one with an "IgnoreStuck" object.
        _crashed = false;
    }

    void OnRespawn()
    {
        _crashed = false;
    }
    /// <summary>
    /// Maps each circle-tagged waypoint to whether it was reached in order during the current lap.
    /// </summary>
    Dictionary<Waypoint, bool> tagList = new Dictionary<Waypoint, bool>();
    void CheckLap(Waypoint wp) {
        bool tagsCompleted = true;
        
        // A checkpoint is marked only if every tagged waypoint with a lower number is already
        // marked. Example: with tags 3 and 7, entering 7 before 3 leaves 7 false.
        if (tagList.ContainsKey(wp)) {
            bool b = true;
            foreach (KeyValuePair<Waypoint, bool> wptt in tagList) {
                b = b && (wptt.Key.number >= wp.number || wptt.Value);
            }
            tagList[wp] = b;
        }

        foreach (KeyValuePair<Waypoint, bool> wptt in tagList)
            tagsCompleted = tagsCompleted && wptt.Value;

        if (wp == startingWaypoint) {
            // The first crossing from lap 0 always counts; later laps need every tag marked.
            if (tagsCompleted || _lap == 0) {
                _lap++;

                // Subscribers get OnLapCompleted through SendMessage, with this car as the
                // argument.
                foreach (Component cmp in lapUpdates)
                    cmp.SendMessage("OnLapCompleted", this);

                // Clearing the tags makes the next lap need a fresh ordered pass.
                foreach (Waypoint wptt in waypoints) {
                    if (tagList.ContainsKey(wptt))
                        tagList[wptt] = false;
                }
            }
        }
    }

    public void OnEnteredWaypoint(Waypoint wp) {
         if (lenientWaypoints) {
            CheckLap(wp);
            // Respawn waypoints are remembered in _previous.
            if (wp.isRespawn) _previous = wp;
            currentWaypoint = wp.next;
        } else {
            CheckLap(wp);
            if (wp.isRespawn) _previous = wp;
            float rnd = 0.5f;
            // Where the path branches, each side is taken with equal chance.
            if (wp.alternative != null && Random.value < rnd) {
                currentWaypoint = wp.alternative;
            } else {
                currentWaypoint = wp.next;
            }
        }
    }

    public float GetDistanceToPlayer()
    {
        foreach(RacePosition rp in vehicleList)
        {
            if (rp.gameObject.tag == "Player")
            {
                return GetDistanceToCar(rp);
            }
        }
        // Returns 0 when no car is tagged "Player".
        return 0;
    }

    public float GetDistanceToCar(RacePosition other)
    {

        // A positive result means this car is ahead, measured in laps.
        float delta = (float)currentLap - (float)other.currentLap;

        // Waypoint 0 is the target after the last waypoint, so it counts as the end of the lap,
        // not its start.
        float otherWPNumber = (other.currentWaypoint.number > 0 ? (float)other.currentWaypoint.number : (float)waypoints.Length);
        float thisWPNumber = (currentWaypoint.number > 0 ? (float)currentWaypoint.number : (float)waypoints.Length);

        // Example: 20 waypoints, this car on lap 2 heading to 5, the other on lap 1 heading to 15:
        // 1 + (5 − 15)/20 = 0.5 laps ahead.
        float distanceBetweenWaypoints = (thisWPNumber - otherWPNumber) / waypoints.Length;

        return distanceBetweenWaypoints + delta;
    }

    public float GetRacePosition()
    {
        float here = currentLap - 1;
        float thisWPNumber = currentWaypoint.number > 0 ? (float) currentWaypoint.number: (float) waypoints.Length;
        // Fraction of the whole race. Example: lap 2 of 3, heading to waypoint 10 of 20, gives (1
        // + 0.5) / 3 = 0.5.
        return (here + thisWPNumber / waypoints.Length) / LevelInformation.lapsToWin;
    }
    IEnumerator CheckProgress() {
        // Waits one frame before checking isPlayer.
        yield return null;
        if (isPlayer)
            yield break;
        float currentProgress = 0f;
        float lastProgress = 0f;
        Timer respawnTimer = new Timer(0f);
        while (true) {
            // Checks every frame until the race starts, so the wait is not counted as stalled
            // time.
            if (!RacePhase.inProgress) {
                yield return null;
                continue;
            }
            yield return new WaitForSeconds(progressFreq);
            currentProgress = GetRacePosition();
            // A first stalled check marks the car blocked and starts a 5 s timer, unless it is
            // heading away from its waypoint; a later stalled check after the timer forces a
            // respawn.
            if (currentProgress - lastProgress < progressThreshhold) {
                if (!_blocked && !movingAwayFromWaypoint) {
                    _blocked = true;
                    respawnTimer = new Timer(addTime);
                } else if (_blocked && !respawnTimer) {
                    GetComponent<VehicleControls>().ForceRespawn();
                    _blocked = false;
                    // Gives the respawned car time to get moving before checks resume.
                    yield return new WaitForSeconds(10);
                }
            } else {
                // Enough progress cancels a pending respawn.
                _blocked = false;
            }
            lastProgress = currentProgress;

        }


    }

    void UpdatePosition()
    {
        float distToCurve = Mathf.Infinity;
        float distToCandidate;
        float pos = 0;
        // Picks the curve whose closest point is nearest, comparing squared distances.
        foreach(Curve curve in curves)
        {
            Vector3 candidatePoint = curve.ClosestPointOnCurve(_transform.position, 40, out pos);
            distToCandidate = (candidatePoint - _transform.position).sqrMagnitude;
            if(distToCandidate < distToCurve)
            {
                _curvePosition = pos;
                _activeCurve = curve;
                distToCurve = distToCandidate;
                // Stored unnormalized here; LateUpdate normalizes it.
                _roadDirection = curve.Derivative(pos);
            }
        }
    }

    void LateUpdate()
    {
        // Read before this car sorts the list, so it reflects the latest sort done by any car.
        int rank = currentRank;

        // Event dispatch.
        if (lastRank != rank)
        {
            // A lower rank number means this car moved up; the car now just behind is the one it
            // passed.
            if(lastRank > rank)
            {
                RacePosition next = previousCar;
                if (next != null)
                {
                    onOvertake.Invoke(next);
                }
            }
            else
            {
                // The car now just ahead is the one that passed it.
                RacePosition next = nextCar;
                if (next)
                {
                    onBeingOvertaken.Invoke(next);
                }
            }
            lastRank = rank;
        }

        // Sorted list.
        if (vehicleList != null)
        {
            // Every car sorts the shared list in its own LateUpdate.
            vehicleList.Sort(sorter);
        }

        // Moving vectors
        if (currentWaypoint != null)
        {
            _roadDirection.Normalize();
            // Straight-line distance, not distance along the road.
            _dist = Vector3.Distance(currentWaypoint.location.position, _transform.position);
        }
    }

    public List<RacePosition> GetNearbyCars()
    {
        List<RacePosition> nearbyPositions = new List<RacePosition>();
        
        foreach(RacePosition rp in vehicleList)
        {
            // Cars with the same target waypoint count as nearby, whatever their actual distance.
            if (rp != this && rp.currentWaypoint == currentWaypoint) nearbyPositions.Add(rp);
        }
        return nearbyPositions;
    }
    public List<RacePosition> GetOtherCars()
    {
        // Built from the list on the first call and reused afterwards.
        if (others == null)
        {
            others = new List<RacePosition>(vehicleList);
            others.Remove(this);
        }
        return others;
    }

    public int GetOpponentNextToMe()
    {
        if (vehicleList != null)
        {
            foreach (RacePosition rp in vehicleList)
            {
                // Takes the first other car with the same target waypoint whose waypoint distance
                // is within 5 units of this car's.
                if (rp != this && rp.currentWaypoint == currentWaypoint && Mathf.Abs(distanceToWaypoint - rp.distanceToWaypoint) < 5f)
                {
                    Vector3 cross = Vector3.Cross(_transform.forward, rp._transform.position - _transform.position);
                    float comp = cross.y;
                    // In Unity's left-handed frame a positive cross y means the other car is to
                    // the right, giving 1; negative gives -1, and exactly in line also gives 1.
                    if (comp < 0) return -1;
                    return 1;
                }
            }
        }
        return 0;
    }

    public RacePosition GetNextOpponent()
    {
        // Same as nextCar: the car one rank ahead, or null for the leader.
        int i = vehicleList.IndexOf(this);
        if (i >= vehicleList.Count - 1) return null;
        return vehicleList[i + 1];
    }

    void OnDrawGizmosSelected()
    {
        if (curves != null)
        {
            float r = 0;
            foreach(Curve curve in curves)
            {
                // Colours shift from green towards red by curve index; each curve is drawn as 1000
                // segments, with a sphere at its start.
                Gizmos.color = Color.Lerp(Color.green, Color.red, r);
                r += 1f / (float)curves.Count;
                int steps = 1000;
                Gizmos.DrawSphere(curve.Evaluate(0), 1);
                for(int i = 0; i < steps; i++)
                {
                    Gizmos.DrawLine(curve.Evaluate((float)i / steps), curve.Evaluate((float)(i+1) / steps));
                }
            }
        }
        if (currentWaypoint == null)
        {
            return;
        }
        Gizmos.color = Color.green;

        Gizmos.DrawLine(transform.position, currentWaypoint.location.position);

    }

}
