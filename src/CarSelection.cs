/*
 * Chooses which car prefabs race and spawns them. The selection lives in a static list, so it
 * outlasts the scene that filled it and is read when a later scene's CarSelection wakes. SetObject
 * puts the chosen prefab first and fills the rest with random unlocked prefabs whose vehicleID is
 * not yet taken. Awake spawns the first entry as the player and the rest as AI, or every prefab as
 * AI on the result screen and on a selection screen with nothing selected.
 */
using UnityEngine;
using System.Collections.Generic;

public class CarSelection : MonoBehaviour
{
    private static List<GameObject> selectedPrefabs = new List<GameObject>();
    public static int maxNumberOfRacers = 4;
    public List<GameObject> carPrefabs;

    private Vector3 spawnPos = Vector3.zero;

    private bool HasConflict(GameObject a, GameObject b)
    {
        var aID = a.GetComponent<CarInterface>();
        var bID = b.GetComponent<CarInterface>();
        return aID.vehicleID == bID.vehicleID;
    }

    public static void Clear()
    {
        selectedPrefabs.Clear();
    }

    /// <summary>
    /// Drops from remover every prefab whose vehicleID matches any prefab in conflictor; removal
    /// waits until after the loops because a list cannot change while a foreach walks it.
    /// </summary>
    private void RemoveConflicts( List<GameObject> remover, List<GameObject> conflictor )
    {
        var toRemove = new List<GameObject>();

        foreach( var a in remover )
        {
            foreach( var b in conflictor )
            {
                if( HasConflict( a, b ) )
                {
                    toRemove.Add( a );
                }
            }
        }

        foreach( var b in toRemove )
        {
            remover.Remove( b );
        }
    }

    private void Configure( GameObject go, CarControlType type )
    {
        go.GetComponent<VehicleSetup>().ConfigureAs( type );
    }

    public void SetObject( VehicleIdentity id )
    {
        for( var i = 0; i < carPrefabs.Count; i++ )
        {
            if( carPrefabs[ i ].GetComponent<CarInterface>().vehicleID == id )
            {
                SetObject( carPrefabs[ i ] );
                break;
            }
        }
    }

    public void SetObject( GameObject prefab )
    {
        var availablePrefabs = new List<GameObject>( carPrefabs );
        selectedPrefabs.Clear();

        selectedPrefabs.Add( prefab );

        RemoveLocked(availablePrefabs);
        // The chosen prefab is also in carPrefabs, so this removes it and any prefab sharing its
        // ID from the pool.
        RemoveConflicts( availablePrefabs, selectedPrefabs );

        // Example with no shared IDs: six prefabs minus one locked and the chosen one leave four;
        // three are drawn and the list stops at four racers.
        while( availablePrefabs.Count > 0 && selectedPrefabs.Count < maxNumberOfRacers ) 
        {
            selectedPrefabs.Add( Utils.PickRandomAndRemove<GameObject>( availablePrefabs ) );
            RemoveConflicts( availablePrefabs, selectedPrefabs );
        }


    }

    private Vector3 GetNewSpawnPos()
    {
        // Each spawn is 50 units further along x, so the first car lands at x = 50.
        spawnPos += Vector3.right * 50f;
        return spawnPos;
    }

    private void RemoveLocked(List<GameObject> gos)
    {
        var removeThese = new List<GameObject>();
        foreach (var go in gos)
        {
            var levelsToFinish = go.GetComponent<CarInterface>().levelsFinishedToUnlock;
            if (!Scores.AreLevelsFinished(levelsToFinish))
            {
                removeThese.Add(go);
            }
        }
        foreach (var go in removeThese)
        {
            gos.Remove(go);
        }
    }

    private void Awake()
    {
        if (Application.loadedLevelName == "_TournamentResult")
        {
            foreach (var prefab in carPrefabs)
            {
                var go = (GameObject)Instantiate(prefab, GetNewSpawnPos(), Quaternion.identity);
                Configure(go, CarControlType.AI);
            }
        
        }
        else
        {
            // With nothing selected outside the selection screen, the first prefab becomes the
            // player's car.
            if (selectedPrefabs.Count == 0)
            {
                if (Application.loadedLevelName == "_CarSelectionScreen")
                {
                    foreach (var prefab in carPrefabs)
                    {
                        var go = (GameObject)Instantiate(prefab, GetNewSpawnPos(), Quaternion.identity);
                        Configure(go, CarControlType.AI);
                    }
                }
                else
                {
                    SetObject(carPrefabs[0]);

                }
            }

            // An existing selection is spawned on the selection screen too; with none, this block
            // is skipped.
            if (selectedPrefabs.Count > 0)
            {
                var go = (GameObject)Instantiate(selectedPrefabs[0], GetNewSpawnPos(), Quaternion.identity);
                Configure(go, CarControlType.Player);

                for (var i = 1; i < selectedPrefabs.Count; i++)
                {
                    go = (GameObject)Instantiate(selectedPrefabs[i], GetNewSpawnPos(), Quaternion.identity);
                    Configure(go, CarControlType.AI);
                }
            }
        }
    }
}
