/*
 * Plays menu music and the selection sound, gated by the saved sound option. Start reads the
 * option once, and checkMute reads it again to mute or unmute the music and restart it if it has
 * stopped.
 */
using UnityEngine;

public class MenuAudioPlayer : MonoBehaviour
{
    public static MenuAudioPlayer Instance;
    public AudioSource music;
    public AudioSource selectionSound;

    /// <summary>
    /// Only the saved option changes this flag, in Start or checkMute.
    /// </summary>
    bool audioEnabled = true;

    private void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // retrieve sound setting from player prefs (defaults to on)
        int soundEnabled = PlayerPrefs.GetInt(OutRushConstants.Option.SOUNDOPTION.ToString(), 1);
        if (soundEnabled == 1)
        {
            audioEnabled = true;
        }
        else
        {
            audioEnabled = false;
        }
    }

    /// <summary>
    /// Turning sound on clears the mute and starts the music if it is not playing; turning it off
    /// only mutes.
    /// </summary>
    public void checkMute()
    {
        int soundEnabled = PlayerPrefs.GetInt(OutRushConstants.Option.SOUNDOPTION.ToString(), 1);
        if (soundEnabled == 1)
        {
            audioEnabled = true;
            music.mute = false;
            if (!music.isPlaying)
            {
                music.Play();
            }
        }
        else
        {
            audioEnabled = false;
            music.mute = true;
        }
    }

    /// <summary>
    /// Play starts the clip from the beginning, even if it is already playing.
    /// </summary>
    public void playMenuMusic()
    {
        if (audioEnabled)
        {
            music.Play();
        }
    }

    /// <summary>
    /// Does nothing while sound is off.
    /// </summary>
    public void playSelectionSound()
    {
        if (audioEnabled)
        {
            selectionSound.Play();
        }
    }
}
