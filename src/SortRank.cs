/*
 * Orders race positions so the car further along compares greater: first by lap, then by waypoint
 * number, then by being closer to its waypoint.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

internal class SortRank: IComparer<RacePosition>
{
    public int Compare(RacePosition lhs, RacePosition rhs)
    {
        if (lhs.currentLap != rhs.currentLap)
        {
            return lhs.currentLap > rhs.currentLap ? 1 : -1;
        }
        if (lhs.currentWaypoint.number != rhs.currentWaypoint.number)
        {
            // On any lap past 0, waypoint 0 outranks every other waypoint number.
            if (lhs.currentWaypoint.number == 0 && lhs.currentLap != 0)
            {
                return 1;
            }
            else if (rhs.currentWaypoint.number == 0 && rhs.currentLap != 0)
            {
                return -1;
            }

            return lhs.currentWaypoint.number > rhs.currentWaypoint.number ? 1 : -1;
        }
        if (lhs.distanceToWaypoint != rhs.distanceToWaypoint)
        {
            return lhs.distanceToWaypoint < rhs.distanceToWaypoint ? 1 : -1;
        }
        return 0;
    }
}
