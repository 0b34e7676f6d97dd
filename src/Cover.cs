/*
 * Runs the title screen. It sets the sound and music toggles from the saved volumes, caps the
 * screen width at 1280 while keeping the aspect ratio, toggles the settings panel, and sends Play
 * to Help or to the Garage.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Cover : MonoBehaviour
{
    public Toggle music;
    public Toggle sound;
    bool isSettingOpen;

    void Start()
    {
        // Calling Main.Sington() here creates the shared game state before any other code on the
        // cover uses it.
        Main.Sington();
        UITween.ShowTween("Cover");
        if (PersistentAudioSettings.MixerVolume == 0)
        {
            sound.isOn = false;
        }
        if (PersistentAudioSettings.MusicVolume == 0)
        {
            music.isOn = false;
        }
        
        // Scales the height by the same factor as the width: 1920x1080 becomes 1280x720.
        if (Screen.width > 1280)
        {
            Screen.SetResolution(1280, (int)(1280 / (float)Screen.width * Screen.height), true);
        }

    }

    /// <summary>
    /// Volumes are stored only as 1 or 0, which matches the zero checks in Start.
    /// </summary>
    public void OnSound(bool ison)
    {
        if (ison)
        {
            PersistentAudioSettings.MixerVolume = 1;
        }
        else
        {
            PersistentAudioSettings.MixerVolume = 0;
        }

    }

    public void OnMusic(bool ison)
    {
        if (ison)
        {

            PersistentAudioSettings.MusicVolume = 1;
        }
        else
        {

            PersistentAudioSettings.MusicVolume = 0;
        }

    }

    public void OnSetting()
    {
        if (!isSettingOpen)
        {
            isSettingOpen = true;
            UITween.ShowTween("Setting");
        }
        else
        {
            isSettingOpen = false;
            UITween.HideTween("Setting");
        }

    }

    public void OnCloseSetting()
    {
        isSettingOpen = false;
        UITween.HideTween("Setting");
    }


    public void OnHelp()
    {
        ChangeScene.StartChange("Help", 2f);
    }

    /// <summary>
    /// When CtrlChoose.GetButtonType(-1) returns -1, the Help scene opens first; otherwise play
    /// goes straight to the Garage.
    /// </summary>
    public void OnPlayer()
    {
        if (CtrlChoose.GetButtonType(-1) == -1)
        {
            OnHelp();
        }
        else
        {
            Loading.LoadScene("Garage", "Loading");
        }
    }

    void Update()
    {

    }

}
