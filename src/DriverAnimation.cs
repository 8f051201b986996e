/*
 * Drives the Animation of a driver and any co-drivers from the vehicle's state. A per-animation
 * loop blends steering, reverse, boost and race-result clips each frame, while jump, overtake,
 * item and collision events start short one-off clips. Jump and overtake events arrive through
 * subscriptions made in Start, and item use through the message sent by Inventory.Activate.
 * One-off clips go through the PlayAnim overloads, whose coroutines fade a clip in, wait, fade it
 * out and stop it. The cheering flags and the overtake timestamp are shared by every animation on
 * the car.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DriverAnimation : MonoBehaviour
{
    public Animation driver;
    public AnimationProperties animProps;
    public List<Animation> coDrivers;
    public float cheeringTime = 2.0f;
    public float cheerInterval = 5.0f;
    public float steeringFade = 1.0f;

    RacePhase race;

    RacePosition position;

    bool doneCheering = false;
    bool cheerCycleStarted = false;

    VehicleControls _ctrl;

    VehicleControls ctrl
    {
        get
        {
            // Looks the component up on first use and caches it, so later reads skip GetComponent.
            return _ctrl = _ctrl ?? GetComponent(typeof(VehicleControls)) as VehicleControls;
        }
    }

    public float steeringInput { get { return ctrl.steeringInput; } }
    public float speed { get { return ctrl.engine.carSpeed; } }
    /// <summary>
    /// A signed forward speed below -1 counts as reversing, so a slight backward drift keeps the
    /// forward clips.
    /// </summary>
    public bool reversing { get { return speed < -1.0f; } }

    void Start()
    {
        position = GetComponent<RacePosition>();
        GameObject raceGO = GameObject.FindWithTag("Race");
        if (raceGO)
        {
            race = raceGO.GetComponent<RacePhase>();
        }
        if (driver)
        {
            driver.Play("idle");
            ctrl.onJump.Subscribe(() => Jump(driver));
            position.onOvertake.Subscribe(other => OnOvertake(driver, other));
            StartCoroutine("DoAnimation", driver);
        }
        foreach (var codriver in coDrivers)
        {
            // A fresh local per iteration gives each lambda its own co-driver to capture.
            var current = codriver;
            current.Play("idle");
            ctrl.onJump.Subscribe(() => Jump(current));
            position.onOvertake.Subscribe(other => OnOvertake(current, other));
            StartCoroutine("DoAnimation", current);
        }
    }

    float lastOvertakeAnimTime;

    void OnOvertake(Animation anim, RacePosition otherCar)
    {
        // The timestamp is shared by all animations, so once one handler plays a clip, the other
        // handlers for this or any overtake within 5 seconds return here.
        if (Time.time - lastOvertakeAnimTime < 5.0f)
            return;

        var right = position._transform.right;
        var diff = otherCar._transform.position - position._transform.position;
        var dist = diff.sqrMagnitude;
        // Squared distance is compared with 5^4, which is 25 units: a car 20 units away gives 400
        // and still animates.
        if (dist > 5.0f * 5.0f * 5.0f * 5.0f)
            return;
        lastOvertakeAnimTime = Time.time;

        // A positive dot with this car's right vector means the other car is on the right.
        var dot = Vector3.Dot(right, diff);
        if(dot > 0.0f)
            PlayAnim(anim, "overtake right", 1.0f);
        else
            PlayAnim(anim, "overtake left", 1.0f);
    }

    void Jump(Animation a)
    {
        if (a != null && a["jump"] != null)
        {
            StartCoroutine(DoJump(a));
        }
    }

    IEnumerator DoJump(Animation a)
    {
        a.Rewind("jump");
        a.Blend("jump", 1.0f, 0.1f);
        Timer t = new Timer(0.3f);
        // Holds the jump clip at least while the car still rises or the 0.3-second Timer tests
        // true, then fades it out over 0.5 s.
        while (ctrl.rigidbody.velocity.y > 0.0f || t)
        {
            yield return null;
        }
        a.Blend("jump", 0.0f, 0.5f);
    }

    IEnumerator DoAnimation(Animation a)
    {
        while (true)
        {
            // Steering splits weight between the turn clips and idle: input 0.5 gives turn right
            // 0.5, turn left 0 and idle 0.5, while -1 gives turn left 1 and idle 0.
            a.Blend("turn right", Mathf.Clamp01(steeringInput), steeringFade);
            a.Blend("turn left", Mathf.Clamp01(-steeringInput), steeringFade);
            a.Blend("idle", 1.0f - Mathf.Abs(steeringInput));

            // Optional clips are blended only when this Animation contains them.
            if (a["reverse"] != null)
            {
                a.Blend("reverse", reversing ? 1.0f : 0.0f);
            }
            if (a["boost"] != null)
            {
                a.Blend("boost", ctrl.boosting ? 1.0f : 0.0f);
            }
            // The result animation plays until doneCheering is set; RevertAttentionToRoad starts
            // the cheering cycle only once, as it goes on by itself.
            if (race && RacePhase.finished && !doneCheering)
            {
                // Rank 1 at the finish shows the win clip, and any other rank shows the lose clip.
                if (position.currentRank == 1)
                {
                    a.CrossFade("win", 0.1f);
                }
                else
                {
                    a.CrossFade("lose", 0.1f);
                }
                if (!cheerCycleStarted)
                {
                    cheerCycleStarted = true;
                    StartCoroutine("RevertAttentionToRoad");
                }
            }
            yield return null;
        }
    }

    /// <summary>
    /// After cheeringTime, sets doneCheering so DoAnimation stops crossfading to the result clips,
    /// fades only the driver back to idle and hands off to WaitAndCheerAgain. With the defaults the
    /// loop cheers for 2 s, rests for 5 s and repeats.
    /// </summary>
    IEnumerator RevertAttentionToRoad()
    {
        yield return new WaitForSeconds(cheeringTime);
        doneCheering = true;
        driver.Blend("win", 0.0f);
        driver.Blend("lose", 0.0f);
        driver.CrossFade("idle", 0.1f);
        StartCoroutine(WaitAndCheerAgain());
    }

    IEnumerator WaitAndCheerAgain()
    {
        yield return new WaitForSeconds(cheerInterval);
        doneCheering = false;
        StartCoroutine(RevertAttentionToRoad());
    }

    /// <summary>
    /// Reached through the SendMessage in Inventory.Activate; only the freeze item makes every
    /// occupant play throw once.
    /// </summary>
    void OnItemUse(Item.ItemType t)
    {
        if (t == Item.ItemType.freeze)
        {
            PlayAnim(driver, "throw");
            foreach (var coDriver in coDrivers)
            {
                PlayAnim(coDriver, "throw");
            }
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        // Contacts with the Surface and Offroad layers never trigger a crash clip.
        if (collision.collider.gameObject.layer != LayerMask.NameToLayer("Surface") &&
            collision.collider.gameObject.layer != LayerMask.NameToLayer("Offroad"))
        {
            string anim = string.Empty;
            // Relative speed picks the clip: 40 gives crash hard, 12 gives crash soft, and 5 or
            // less plays nothing.
            if (collision.relativeVelocity.magnitude > 30.0f)
            {
                anim = "crash hard";
            }
            else if (collision.relativeVelocity.magnitude > 5.0f)
            {
                anim = "crash soft";
            }
            if (string.IsNullOrEmpty(anim))
            {
                return;
            }
            if (driver && driver[anim] != null)
            {
                PlayAnim(driver, anim, 0.1f);
            }
            
            foreach (var coDriver in coDrivers)
            {
                if (coDriver[anim] != null)
                {
                    PlayAnim(coDriver, anim, 0.1f);
                }
            }
        }
    }

    /// <summary>
    /// Bundles the arguments for the timed DoPlayAnim into one value passed to the coroutine.
    /// </summary>
    struct PlayAnimOverTimeInfo
    {
        public Animation animation;
        public string anim;
        public float playTime;
        public float fadeTime;

        public PlayAnimOverTimeInfo
            (Animation animation, string anim, float playTime, float fadeTime)
        {
            this.animation = animation;
            this.anim = anim;
            this.playTime = playTime;
            this.fadeTime = fadeTime;
        }
    }

    public void PlayAnim(Animation animation, string anim, float playTime)
    {
        // Started from the iterator, so the compiler picks the DoPlayAnim overload by the
        // argument struct type; a start by name would not.
        StartCoroutine(DoPlayAnim(
            new PlayAnimOverTimeInfo(
                animation,
                anim,
                playTime,
                animProps.GetFadeInTime(anim))));
    }

    /// <summary>
    /// Fades the clip in, holds it for playTime seconds, fades it out over the same fade time and
    /// stops it once that fade ends; a missing Animation or clip ends the coroutine at once.
    /// </summary>
    IEnumerator DoPlayAnim(PlayAnimOverTimeInfo info)
    {
        if (info.animation == null || info.animation[info.anim] == null)
        {
            yield break;
        }
        info.animation.Play(info.anim);
        info.animation.Blend(info.anim, 1.0f, info.fadeTime);
        yield return new WaitForSeconds(info.playTime);
        info.animation.Blend(info.anim, 0.0f, info.fadeTime);
        yield return new WaitForSeconds(info.fadeTime);
        info.animation.Stop(info.anim);
    }

    struct PlayAnimOnceInfo
    {
        public Animation animation;
        public string anim;
        public float fadeTime;

        public PlayAnimOnceInfo
            (Animation animation, string anim, float fadeTime)
        {
            this.animation = animation;
            this.anim = anim;
            this.fadeTime = fadeTime;
        }
    }

    /// <summary>
    /// Plays the clip through once rather than for a set time, using the fade-in time from
    /// animProps.
    /// </summary>
    public void PlayAnim(Animation animation, string anim)
    {
        StartCoroutine(DoPlayAnim(
            new PlayAnimOnceInfo(
                animation,
                anim,
                animProps.GetFadeInTime(anim))));
    }

    IEnumerator DoPlayAnim(PlayAnimOnceInfo info)
    {
        if (info.animation == null || info.animation[info.anim] == null)
        {
            yield break;
        }
        info.animation.Play(info.anim);
        info.animation.Blend(info.anim, 1.0f, info.fadeTime);
        // Waits until 95% of the clip has played before fading it out, so the fade overlaps the
        // clip's end.
        while (info.animation[info.anim].normalizedTime < 0.95f)
        {
            yield return null;
        }
        info.animation.Blend(info.anim, 0.0f, info.fadeTime);
        yield return new WaitForSeconds(info.fadeTime);
        info.animation.Stop(info.anim);
    }
}
