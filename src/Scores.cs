/*
 * Records level completion in EncryptedPrefs under "_lf" plus the scene name, using "u" as the
 * unset default and "f" once finished. Objects subscribed here are told when a level becomes
 * finished. Static queries check whether one or several levels are finished. DoUnlocking marks the
 * current scene finished when the first race result belongs to the Player-tagged vehicle.
 */
using UnityEngine;
using System.Collections.Generic;

public class Scores : MonoBehaviour 
{
  const string levelTag = "_lf";
  public string unlockTextID;

  static List<GameObject> unlockListeners = new List<GameObject>();

  /// <summary>
  /// Writes "f" only when the stored value reads "u" or is missing, so listeners hear about each
  /// level once and any other stored value is kept.
  /// </summary>
  void FinishLevel(string lvl)
  {
    // Only finish when unset or unlocked, don't overwrite finished
    if (EncryptedPrefs.Get(levelTag + lvl, "u") == "u")
    {
      EncryptedPrefs.Set(levelTag + lvl, "f");
      InformUnlock(lvl);
    }
  }

  void InformUnlock(string lvl)
  {
    foreach (GameObject go in unlockListeners)
    {
      // Destroyed listeners convert to false and are skipped, but they stay in the list until
      // unsubscribed.
      if ((bool)go)
        go.SendMessage("Unlocked", lvl, SendMessageOptions.DontRequireReceiver);
    }
  }
    
  /// <summary>
  /// An empty list returns true.
  /// </summary>
  public static bool AreLevelsFinished(List<string> levelNames)
  {
    bool done = true;
    foreach (string s in levelNames)
      done = done && (EncryptedPrefs.Get(levelTag + s, "u") == "f");
    
    return done;
  }
    
  public static bool IsLevelFinished(string levelName)
  {
    bool done = true;
    done = done && (EncryptedPrefs.Get(levelTag + levelName, "u") == "f");
    
    return done;
  }

  public static void SubscribeToUnlocks(GameObject go)
  {
    unlockListeners.Add(go);
  }

  public static void UnsubscribeToUnlocks(GameObject go)
  {
    unlockListeners.Remove(go);
  }

  void DoUnlocking(List<RaceData> results)
  {
    // Expects at least one result; the level counts as finished only when the first one is the
    // Player-tagged vehicle.
    if (results[0].vehicle.tag == "Player")
      FinishLevel(Application.loadedLevelName);
  }
}
