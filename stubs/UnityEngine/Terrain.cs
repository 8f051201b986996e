// Stand-in for the Unity engine (UnityEngine.dll): a terrain as the holder of its data's size and splat
// map ([y, x, texture] weights; the first map set gives its size); no heights.
namespace UnityEngine {
	public class Terrain : Behaviour {
		public TerrainData terrainData;
	}
	public class TerrainData : Object {
		public Vector3 size;
		float[,,] alphamaps = new float[0, 0, 0];
		public int alphamapWidth { get { return alphamaps.GetLength(1); } }
		public int alphamapHeight { get { return alphamaps.GetLength(0); } }
		public float[,,] GetAlphamaps(int x, int y, int width, int height) {
			float[,,] part = new float[height, width, alphamaps.GetLength(2)];
			for (int j = 0; j < height; j++)
				for (int i = 0; i < width; i++)
					for (int k = 0; k < part.GetLength(2); k++) part[j, i, k] = alphamaps[y + j, x + i, k];
			return part;
		}
		public void SetAlphamaps(int x, int y, float[,,] map) {
			if (alphamaps.Length == 0) alphamaps = new float[y + map.GetLength(0), x + map.GetLength(1), map.GetLength(2)];
			for (int j = 0; j < map.GetLength(0); j++)
				for (int i = 0; i < map.GetLength(1); i++)
					for (int k = 0; k < map.GetLength(2); k++) alphamaps[y + j, x + i, k] = map[j, i, k];
		}
	}
}
