/*
 * Holds a vehicle's display data, unlock requirements and rating values, and orders vehicles by
 * sortRank.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CarInterface : MonoBehaviour 
{
    public Texture2D screenName;
    public Texture2D screenNameBig;
    public string screenID = "Piet";
    public string vehicleNameID = "Piet";
    public Texture2D HUDMug;
    public Texture2D mainMenuIcon;
    public Texture2D resultIcon;
    public VehicleIdentity vehicleID;
    public bool aiOnly;
    public int sortRank;

    public List<string> levelsFinishedToUnlock = new List<string>();

    public float mainMenuScaling = 1.0f;

    public float accelleration = 0.6f;
    public float speed = 0.3f;
    public float handling = 1.0f;

    private Translator _translator;

    /// <summary>
    /// Returns the translation of vehicleNameID from the vehicles translator.
    /// </summary>
    public string vehicleScreenName
    {
        get
        {
            return translator.Translate( vehicleNameID );
        }
    }

    /// <summary>
    /// Fetched on first use and cached in _translator.
    /// </summary>
    private Translator translator
    {
        get
        {
            if( _translator == null )
            {
                _translator = Languages.GetTranslator( "vehicles" );
            }
            return _translator;
        }
    }
}


public class CarInterfaceComparer : IComparer<CarInterface>
{
    public int Compare(CarInterface a, CarInterface b)
    {
        // Ascending: a car with sortRank 1 sorts before one with sortRank 3.
        return a.sortRank.CompareTo(b.sortRank);
    }
}
