using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Records alphamap information for a given terrain. Used to determine what type of terrain the player is driving on.
/// </summary>
public class TerrainInformation : MonoBehaviour {
	public struct TerrainPixelInfo {
		public float[] channels;
		public TerrainPixelInfo(float[] channels){
			this.channels = channels;	
		}
	}
	
	[Serializable]
	public class TerrainToIndex {
		public TerrainType terrainType;
		public int[] splatIndices;
	}
	
	public Terrain terrain;
	public List<TerrainToIndex> terrainIndices;
	
	private TerrainData terrainData;
	private Vector3 terrainPosition;
	private float[,,] splats;
	private TerrainPixelInfo[,] pixelInfo;
	
	void Awake(){
		terrainData = terrain.terrainData;
		terrainPosition = terrain.transform.position;
		GetPixelInfo();
	}
	
	void GetPixelInfo() {
		// The alphamap is cached once in Awake, so later paint changes to the terrain are not
		// seen.
		int width		= terrainData.alphamapWidth; //Number of pixels wide
		int height		= terrainData.alphamapHeight; //Number of pixels tall
		splats 		= terrainData.GetAlphamaps( 0, 0, width, height ); //Alphamaps
		int numTerrains	= splats.GetLength(2); //Number of terrain types
		
		// Indexed as [y, x] to match GetAlphamaps, even though the array is declared width by
		// height; this works only for square alphamaps.
		pixelInfo	= new TerrainPixelInfo[width, height]; //Pixel info
		//For each pixel
		for( int y = 0; y < height; y++ )
			for( int x = 0; x < width; x++ ) {
				//Extract the alphamap channel info for each pixel
				float[] pixelInfo_ = new float[numTerrains];
				for( int i = 0; i < numTerrains; i++ ) {
					pixelInfo_[i]	= splats[y, x, i]; //Terrain info
				}
				
				//Add it to the pixel info array
				pixelInfo[y, x] = new TerrainPixelInfo(pixelInfo_);
			}
	}
	
	/// <summary>
	/// Maps a world position to an alphamap pixel by its fraction across the terrain size. For a
	/// terrain 100 wide with a 512 map, x = 50 gives pixel 256. Positions off the terrain, or
	/// exactly on the far edge, go out of range.
	/// </summary>
	public float[] TerrainCoordinate(Vector3 position) {
		//Which pixels are we using?
		int xCoord		= (int)(((position.x - terrainPosition.x) / terrainData.size.x) * terrainData.alphamapWidth);
		int yCoord		= (int)(((position.z - terrainPosition.z) / terrainData.size.z) * terrainData.alphamapHeight);
		return pixelInfo[yCoord, xCoord].channels;
	}
	
	/// <summary>
	/// Returns the splat channels for a terrain type, taking the first match. An unknown type gives
	/// an empty array rather than null.
	/// </summary>
	public int[] GetIndices(TerrainType terrainType) {
		foreach (TerrainToIndex terrToIndex in terrainIndices) {
			if (terrToIndex.terrainType == terrainType) {
				return terrToIndex.splatIndices;
			}
		}
		return new int[0];
	}
}
