using UnityEngine;

/// <summary>
/// Toggles the water quality between two levels to determine the quality at which the water renders.
/// </summary>
public class ToggleWaterQuality : MonoBehaviour {
	public Water water;
	/// <summary>
	/// The two texture sizes the water cycles through; index wraps around, so any number of entries
	/// works.
	/// </summary>
	public int[] resolutions = new int[] {256, 512};
    int index;
	int currentResolution;
	
	void Start() {
		currentResolution = resolutions[index];
        water.m_TextureSize = currentResolution;	
	}
	
	void LateUpdate () {
        // A "ToggleWaterQuality" button must be defined in the input settings or this throws.
        if (Input.GetButtonDown("ToggleWaterQuality")) { 
                ToggleQuality();
        }
    }
	
	/// <summary>
	/// Toggles the quality level.
	/// </summary>
    void ToggleQuality() {
        index++;
        index %= resolutions.Length;
		currentResolution = resolutions[index];
        water.m_TextureSize = currentResolution;			
    }
}
