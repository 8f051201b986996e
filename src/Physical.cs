/*
 * Static helpers that convert between Unity layer masks, layer indices and layer names, treating
 * bit i of a mask as layer i, plus a square wave.
 */
using UnityEngine;
using System.Collections.Generic;

public class Physical {
	public static int ToLayerNumber(LayerMask mask){
		for (int i = 0; i < 32; ++i) {
			// Only a mask with exactly this one bit matches. Mask 8 gives 3, but mask 12 or 0
			// falls through to 0.
			if(1 << i == mask){
				return i;
			}
		}
		return 0;
	}
	public static string ToLayerName(LayerMask mask){
		return LayerMask.LayerToName(ToLayerNumber(mask));
	}
	public static LayerMask[] EnumerateLayers(LayerMask mask){
		List<LayerMask> layers = new List<LayerMask>();
		for(int layer = 0; layer < 32; ++layer){
			if(((1 << layer) & mask.value) != 0){
				layers.Add(1 << layer);
			}
		}
		return layers.ToArray();
	}
	public static LayerMask GetLayer(int number){
		return 1 << number;
	}
	public static LayerMask GetLayer(string name){
		return 1 << LayerMask.NameToLayer(name);
	}
	public static bool ContainsLayer(LayerMask mask, string layerName){
		return !(((int) mask & (int) GetLayer(layerName)) == 0);
	}
	public static bool ContainsLayer(LayerMask mask, int layer){
		return !(((int) mask & (int) GetLayer(layer)) == 0);
	}
	public static float SquareWave(float t){
		// This gives -1 for the first half of each unit period and 1 for the second. For example,
		// 2.7 gives 1.
		return (t % 1f) < 0.5f ? -1f : 1f;
	}
}
