using UnityEngine;

/// <summary>
/// Pause wrapper taking into account the base time scale in the project.
/// </summary>
public class Pause
{
    private static float baseTimeScale;
    public static float timeScale;

    /// <summary>
    /// Counts nested pauses. Setting paused to true adds one and false removes one, never going
    /// below zero. Play resumes only when every pause has been released.
    /// </summary>
    private static int pauseCount;

    static Pause()
    {
        timeScale = 1f;
        // The base scale is the Time.timeScale seen when Pause is first used.
        baseTimeScale = Time.timeScale;
    }

    public static bool paused
    {
        get
        {
            return pauseCount > 0;
        }
        set
        {
            pauseCount += value ? 1 : -1;
            if(pauseCount < 0)
            {
                pauseCount = 0;
            }
            UpdateGameSpeed();
        }
    }

    /// <summary>
    /// Force an unpause whether it's paused or not.
    /// </summary>
    public static void ForceUnpauze()
    {
        pauseCount = 0;
        UpdateGameSpeed();

    }

    private static void UpdateGameSpeed()
    {
        if(paused)
        {
            Time.timeScale = 0f;
        }
        else
        {
            // timeScale multiplies that base, and a change only takes effect at the next pause
            // change.
            Time.timeScale = timeScale * baseTimeScale;
        }
    }
}
