/*
 * Plays voice clips picked at random from lists of IDs on three events: race start for the
 * player's car, race completion in first place, and a share of crashes. Components are looked up
 * lazily and cached, and the race object is found by its "Race" tag.
 */
using UnityEngine;

[RequireComponent(typeof(VehicleSetup))]
[RequireComponent(typeof(RacePosition))]
[RequireComponent(typeof(CarEffects))]
public class DriverSounds : MonoBehaviour
{
    RacePhase _phase;
    RacePosition _position;
    CarEffects _effects;
    VehicleSetup _setup;

    RacePhase phase
    {
        get
        {
            return _phase = _phase ?? Hierarchy.GetComponentWithTag<RacePhase>("Race");
        }
    }

    RacePosition position
    {
        get
        {
            return _position = _position ?? GetComponent<RacePosition>();
        }
    }

    CarEffects effects
    {
        get
        {
            return _effects = _effects ?? GetComponent<CarEffects>();
        }
    }

    VehicleSetup setup
    {
        get
        {
            return _setup = _setup ?? GetComponent<VehicleSetup>();
        }
    }
    public string[] startSounds;
    public string[] winSounds;
    public string[] crashSounds;
    public float crashSoundChance = 0.3f;

    void Start()
    {
        // Without a race object no handlers are registered, so the car stays silent.
        if (phase == null)
        {
            return;
        }
        if (setup.controlType == CarControlType.Player)
        {
            phase.onRaceStarted.Subscribe(() => PlaySound(startSounds));
        }
        phase.onRaceComplete.Subscribe(() => { if (position.currentRank == 1) PlaySound(winSounds); });
        // Each crash rolls once, so at 0.3 about three crashes in ten play a sound.
        effects.onCrash.Subscribe(() => { if (Random.value < crashSoundChance) PlaySound(crashSounds); });
    }

    void PlaySound(string[] sounds)
    {
        // Null or empty lists are allowed and play nothing.
        if (sounds == null || sounds.Length == 0)
            return;
        ManagedAudio.GetClip(Utils.PickRandom(sounds)).PlayOnce(gameObject);
    }
}
