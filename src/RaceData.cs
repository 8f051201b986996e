using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RaceData
{

  public Texture2D name;
  public GameObject vehicle;
  public Texture2D icon;
  public bool finished;
  public List<float> lapTimes = new List<float>();
  public VehicleIdentity id;
  public float lastPass = -1.0f;

  public RaceData(GameObject go, Texture2D n, Texture2D ic)
  {
    name = n;
    vehicle = go;
    icon = ic;
    id = go.GetComponent<CarInterface>().vehicleID;
  }
}

public class RaceDataSorter: IComparer<RaceData>
{
  public int Compare(RaceData lhs, RaceData rhs)
  {
    // Finished cars rank ahead of unfinished ones.
    if (lhs.finished != rhs.finished)
    {
      if (lhs.finished)
        return -1;
      return 1;
    }

    // if lap times are inequal, more is more
    if (lhs.lapTimes.Count != rhs.lapTimes.Count)
      return rhs.lapTimes.Count.CompareTo(lhs.lapTimes.Count);

    // if all else is equal, the earliest lap pass wins
    return lhs.lastPass.CompareTo(rhs.lastPass);
  }
}
