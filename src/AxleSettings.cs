/*
 * Holds one WheelSettings per axle and returns the one for a wheel location.
 */
using System;
using UnityEngine;

[Serializable]
public class AxleSettings
{
    public WheelSettings frontAxle = new WheelSettings();
    public WheelSettings rearAxle = new WheelSettings();

    public AxleSettings()
    {
        
    }

    /// <summary>
    /// Builds new WheelSettings from each axle of copy, so the two objects hold separate instances.
    /// </summary>
    public AxleSettings( AxleSettings copy )
    {
        frontAxle = new WheelSettings( copy.frontAxle );
        rearAxle = new WheelSettings( copy.rearAxle );
    }

    public WheelSettings GetSettingsForAxle( WheelLocation location )
    {
        switch( location )
        {
            case WheelLocation.front:   return frontAxle;
            case WheelLocation.rear:    return rearAxle;
        }

        // Any location other than front or rear gets the front axle.
        return frontAxle;
    }
}
