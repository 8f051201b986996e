/*
 * Holds static audio and screen settings. Load reads the audio mode from EncryptedPrefs,
 * defaulting to on, and applies it. SetAudio and ToggleAudio store the new mode and apply it by
 * setting the sfx and music channel volumes to 1 or 0. The video part reads the screen's
 * resolutions the first time full screen is toggled. After that it switches between a fixed
 * 950x500 window and the chosen full-screen resolution.
 */
using UnityEngine;

public class GameSettings
{
    public enum AudioMode { off, on};
    public static AudioMode audioMode = AudioMode.on;
    
    // Video
    private static Resolution nativeResolution, fullScreenResolution, maxResolution, windowedResolution;
    private static Resolution[] resolutions;

    public static Vector3 gravity = new Vector3(0f, -15f, 0f);

    #region Settings

    public static void Load()
    {
        // A first run gets AudioMode.on but does not write it, because EncryptedPrefs only saves
        // on Set.
        AudioMode audio = (AudioMode)EncryptedPrefs.GetInt("_audio", (int)AudioMode.on);
        audioMode = audio;
        ApplyAudio();
    }

    #endregion

    #region Audio
    
    public static AudioMode ToggleAudio()
    {
        SetAudio((AudioMode)Utils.CycleEnum(audioMode, 1));
        return audioMode;
    }
    
    public static void SetAudio(AudioMode target)
    {
        audioMode = target;

        // The mode is stored as its integer text ("1" for on), which is what the GetInt call in
        // Load parses back.
        EncryptedPrefs.Set("_audio", ((int)audioMode).ToString());

        ApplyAudio();
    }
    
    private static void ApplyAudio()
    {
        Channel sfx = Channels.GetChannel("sfx");
        Channel music = Channels.GetChannel("music");

        // Only the two enum values are handled; any other cast value leaves the channel volumes
        // unchanged.
        switch (audioMode)
        {
            case AudioMode.on:

                Channels.SetVolumeForChannel(sfx, 1f);
                Channels.SetVolumeForChannel(music, 1f);

                break;
            case AudioMode.off: 

                Channels.SetVolumeForChannel(sfx, 0f);
                Channels.SetVolumeForChannel(music, 0f);

                break;
        }
    }

    #endregion

    #region Video

    private static void GetResolutions()
    {
        resolutions = Screen.resolutions;

        // The last entry of Screen.resolutions is taken as native and as the upper bound; an empty
        // array would throw here.
        nativeResolution = resolutions[resolutions.Length - 1];

        maxResolution = nativeResolution;

        windowedResolution = new Resolution();

        windowedResolution.width = 950;
        windowedResolution.height = 500;

        System.Text.StringBuilder sb = new System.Text.StringBuilder("Resolutions acquired:\n");
        for (int i = 0; i < resolutions.Length; i++)
        {
            Resolution res = resolutions[i];
            sb.Append("Resolution[").Append(i).Append("] = (").Append(res.width).Append("x").Append(res.height).Append(")\n");
            // Every entry fits within the last one, so fullScreenResolution ends as the last entry
            // no larger in either dimension. For a list of 800x600 then 1920x1080, it becomes
            // 1920x1080.
            if (res.width <= maxResolution.width && res.height <= maxResolution.height)
            {
                fullScreenResolution = res;
            }
        }

        sb.Append("FullScreen Resolution = (").Append(fullScreenResolution.width).Append("x").Append(fullScreenResolution.height).Append(")");
        Debug.Log(sb.ToString());
    }

    public static void ToggleFullScreen()
    {
        // The resolutions are read once and kept for every later toggle.
        if (resolutions == null)
        {
            GetResolutions();
        }

        if (Screen.fullScreen)
        {
            Screen.SetResolution(windowedResolution.width, windowedResolution.height, false);
        }
        else
        {
            Screen.SetResolution(fullScreenResolution.width, fullScreenResolution.height, true);
        }
    }

    #endregion

}
