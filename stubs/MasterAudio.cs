// Stand-in for Master Audio (MasterAudio, PersistentAudioSettings). Sound is a device: this keeps
// what plays and logs it, and outputs nothing. The saved volumes live in PlayerPrefs.
using System.Collections.Generic;
using UnityEngine;

public class MasterAudio : MonoBehaviour
{
    static MasterAudio instance;
    public string playlistName;
    public List<string> playedSounds = new List<string>();

    public static MasterAudio Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("MasterAudio").AddComponent<MasterAudio>();
                DontDestroyOnLoad(instance);
            }
            return instance;
        }
    }

    public static void StartPlaylist(string playlist)
    {
        Instance.playlistName = playlist;
        Debug.Log("Music: playlist " + playlist);
    }

    public static void TriggerRandomPlaylistClip() { Debug.Log("Music: a random clip of " + Instance.playlistName); }

    public static void TriggerNextPlaylistClip() { Debug.Log("Music: the next clip of " + Instance.playlistName); }

    public static void StopAllPlaylists()
    {
        Instance.playlistName = null;
        Debug.Log("Music: stopped");
    }

    /// <summary>
    /// This stub only records and logs the name; the volume is ignored and nothing plays, whereas
    /// Master Audio plays the sound at that volume.
    /// </summary>
    public static void PlaySound(string sound, float volume = 1f)
    {
        Instance.playedSounds.Add(sound);
        Debug.Log("Sound: " + sound);
    }
}

public static class PersistentAudioSettings
{
    public static float MixerVolume
    {
        get { return PlayerPrefs.GetFloat("MixerVolume", 1f); }
        set { PlayerPrefs.SetFloat("MixerVolume", value); }
    }

    public static float MusicVolume
    {
        get { return PlayerPrefs.GetFloat("MusicVolume", 1f); }
        set { PlayerPrefs.SetFloat("MusicVolume", value); }
    }
}
