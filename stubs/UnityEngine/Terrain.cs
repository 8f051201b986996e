// Stand-in for the Unity engine (UnityEngine.dll): a terrain as the holder of its data's size; no heights.
namespace UnityEngine {
	public class Terrain : Behaviour {
		public TerrainData terrainData;
	}
	public class TerrainData : Object {
		public Vector3 size;
	}
}
