using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Item
{

	public enum ItemType{thrown, used, freeze}
	public ItemType type = ItemType.used;
	
	// One entry per rank, last one filled in will repeat with higher indecies.
	public List<float> oddsPerRank = new List<float>();
	/// <summary>
	/// The item is skipped when the gap to the next racer exceeds this.
	/// </summary>
	public float minimumDistanceToNextRacer = 0; 

	// When not met, this will just not be picked.
	public List<string> requireLevelsForUnlock;
	public VehicleIdentity canBeUsedBy = VehicleIdentity.All;


	public GameObject spawnedObjectPrefab;
	public Texture2D icon;
}
