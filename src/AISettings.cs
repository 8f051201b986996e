/*
 * Tuning values used by AIInput for steering limits, stuck recovery, lane switching, hostility
 * start, rubber banding and puddle reactions.
 */
using System;

[Serializable]
public class AISettings
{
    public float steerMaxAngle = 40;
    public float stuckRecoverTime = 3;
    public float stuckIgnoreTime = 0.3f;
    public float maxLaneSwitchOffset = 3;
    public float laneSwitchDelay = 2;
    public float hostilityDistance = 25;
    public float hostilityStart = 10;
    public float rubberBandStart = -0.5f;
    public float rubberBandEnd = 0.5f;
    public float gooReactionTime = 0.2f;
    public float gooMistakeChance = 0.3f;
}
