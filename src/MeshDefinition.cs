using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A road's cross-section: half its width, the scale of profile heights and the profile of each sub mesh.
/// </summary>
[System.Serializable]
public class MeshDefinition
{
	public float meshWidth = 5;
	public float meshHeight = 1;
	
	public List<ProfileSubMesh> profiles = new List<ProfileSubMesh>();
}
