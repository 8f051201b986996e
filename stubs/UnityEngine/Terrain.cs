// Stand-in for the Unity engine (UnityEngine.dll): a terrain as the holder of its data's size and painted
// layers; no heights.
namespace UnityEngine {
	public class Terrain : Behaviour {
		public TerrainData terrainData;
	}
	public class TerrainData : Object {
		public Vector3 size;
		/// <summary>The painted layers' weights by [y, x, layer].</summary>
		public float[,,] alphamaps = new float[1, 1, 1];
		public int alphamapWidth { get { return alphamaps.GetLength(1); } }
		public int alphamapHeight { get { return alphamaps.GetLength(0); } }
		public float[,,] GetAlphamaps(int x, int y, int width, int height) {
			float[,,] block = new float[height, width, alphamaps.GetLength(2)];
			for (int i = 0; i < height; i++)
				for (int j = 0; j < width; j++)
					for (int k = 0; k < block.GetLength(2); k++) block[i, j, k] = alphamaps[y + i, x + j, k];
			return block;
		}
	}
}
