/*
 * Picks an item by weighted chance for a car, based on its rank, vehicle identity, unlocked levels
 * and distance to the next racer.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemListing : MonoBehaviour
{
	public List<Item> items;						
	
	void Update()
	{
		
	}

	public Item PickRandom(VehicleIdentity vid, RacePosition racePosition)
	{
		int rank = racePosition.currentRank;
		// currentRank is made zero-based. Only cars behind the leader measure minDistance, and
		// items whose minimumDistanceToNextRacer is below it are skipped.
		rank--;
		List<float> odds = new List<float>();
		List<Item> list = new List<Item>();

		float sum = 0;

		float minDistance = 0;
		if(rank > 0)
		{
			RacePosition next = racePosition.GetNextOpponent();
			minDistance = racePosition.GetDistanceToCar(next);
		}

		foreach(Item i in items)
		{
			if(i.requireLevelsForUnlock.Count > 0 && !Scores.AreLevelsFinished(i.requireLevelsForUnlock)) continue;
			if(i.minimumDistanceToNextRacer < minDistance) continue;

			if(i.canBeUsedBy == vid || i.canBeUsedBy == VehicleIdentity.All)
			{
				list.Add(i);

				float odd = 1;
				if(i.oddsPerRank.Count > 0)
				{
					// Ranks past the list reuse the last entry. With odds 5, 3, 1, rank 4 gets 1.
					odd = i.oddsPerRank[i.oddsPerRank.Count - 1];
					if(rank < i.oddsPerRank.Count - 1) odd = i.oddsPerRank[rank];
				}
				odds.Add(odd);
				sum += odd;
			}
		}
		
		for(int i = 0; i < odds.Count; i++)
		{
			// The weights are normalized to sum to 1.
			odds[i] /= sum;
		}

		Item r = Utils.PickRandom(list, odds);
		
		return r;
	}
}
