/*
 * Central sound hub: other scripts call its play methods through the static Instance, and each
 * method sends one clip to its own AudioSource so overlapping sounds do not cut each other off.
 * Every method does nothing when audio is disabled, a flag read from player preferences once in
 * Start. Gem, wall and splat sounds share one pitched layer whose pitch climbs with each hit and
 * falls back to normal after a short quiet spell. Splats also count a streak that triggers
 * announcer clips.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class AudioPlayer : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it is ready before the Start of any object in the scene that calls into it.
    /// </summary>
    public static AudioPlayer Instance;

    public AudioSource musicLayer;
    public AudioSource SoundEffectsLayer;
    public AudioSource SoundEffectsLayer2;
    public AudioSource SoundEffectsLoopLayer;
    public AudioSource EnemySoundEffectsLayer;
    public AudioSource PitchSoundEffectsLayer;
    public AudioSource PitchSoundEffectsLayer2;


    public AudioClip musicClip;

    public AudioClip boostSound;
    public AudioClip slowDownSound;
    public AudioClip shootingSound;
    public AudioClip crashSound;
    public AudioClip disruptorGun;
    public AudioClip enemyDeath;
    public AudioClip bossIntro;
    public AudioClip textLoop;
    public AudioClip greenGemCollection;
    public AudioClip wallDestruction;
    public AudioClip splat;
    public AudioClip rampage, godlike;
    public AudioClip starSound;

    public AudioClip selectionSound;
    public AudioClip startSectionSound;

    /// <summary>
    /// Seconds without a gem, wall or splat sound before the pitched layer and the streak reset;
    /// each of those sounds restarts the countdown.
    /// </summary>
    private float pitchCoolDown = 0.7f;
    private float pitchCountDown;

    /// <summary>
    /// Splat streak counts at which the rampage and godlike clips play; each plays once per streak
    /// because the checks test equality.
    /// </summary>
    private int rampageLevel = 5, godLikeLevel = 9;
    private bool audioEnabled = true;

    private int currentLevel;
    // Start is called before the first frame update
    void Start()
    {
        // A missing key reads as 1, so sound is on by default; any other value turns it off for
        // the life of this component.
        int soundOption = PlayerPrefs.GetInt(OutRushConstants.Option.SOUNDOPTION.ToString(), 1);

        if (soundOption == 1)
        {
            audioEnabled = true;
        }
        else
        {
            audioEnabled = false;
        }

        pitchCountDown = pitchCoolDown;
    }

    // Update is called once per frame
    void Update()
    {
        // Example: three splats 0.2 s apart leave pitch at 1.12; 0.7 s after the last one, pitch
        // returns to 1.0 and the streak count to 0.
        pitchCountDown -= Time.deltaTime;

        if (pitchCountDown <= 0.0f)
        {
            currentLevel = 0;
            PitchSoundEffectsLayer.pitch = 1.0f;
            pitchCountDown = pitchCoolDown;
        }



    }

    void Awake()
    {
        Instance = this;
    }

    public void playMusic(string songName)
    {
        if (audioEnabled)
        {
            // Loads from a Resources folder named Music, so songName must match a clip path there.
            musicClip = Resources.Load<AudioClip>("Music/" + songName);
            musicLayer.clip = musicClip;
            musicLayer.Play();
        }
    }

    public void pauseMusic()
    {
        if (audioEnabled)
        {
            musicLayer.Pause();
        }
    }

    public void resumeMusic()
    {
        if (audioEnabled)
        {
            musicLayer.Play();
        }
    }

    public void playMusicOnce(string songName)
    {
        if (audioEnabled)
        {
            musicClip = Resources.Load<AudioClip>("Music/" + songName);
            musicLayer.clip = musicClip;
            musicLayer.PlayOneShot(musicLayer.clip);
        }
    }

    public void playTextLoop(bool play)
    {
        if (audioEnabled)
        {
            SoundEffectsLoopLayer.clip = textLoop;

            if (play)
            {
                SoundEffectsLoopLayer.Play();
            }
            else
            {
                SoundEffectsLoopLayer.Stop();
            }
        }

    }

    public void playBossIntro()
    {
        if (audioEnabled)
        {
            // DOFade tweens the music source's volume: it dips to 0.5 in 0.1 s, holds for 2 s
            // while the intro plays, then rises to 0.8 over 0.5 s. Music is left at 0.8, not at
            // its earlier volume.
            Sequence s = DOTween.Sequence();

            s.Append(musicLayer.DOFade(0.5f, 0.1f));
            s.AppendInterval(2);
            s.Append(musicLayer.DOFade(0.8f, 0.5f));

            SoundEffectsLayer.PlayOneShot(bossIntro);
        }
    }

    public void playShootingSound()
    {
        if (audioEnabled)
        {
            SoundEffectsLayer.PlayOneShot(shootingSound);
        }
    }

    public void playGreenGemCollectionSound()
    {
        if (audioEnabled)
        {
            // Pitch only ever rises here; Update is what lowers it back to 1.
            PitchSoundEffectsLayer.pitch += 0.04f;
            pitchCountDown = pitchCoolDown;
            PitchSoundEffectsLayer.PlayOneShot(greenGemCollection);
        }
    }

    public void playWallDestructionSound()
    {
        if (audioEnabled)
        {
            PitchSoundEffectsLayer.pitch += 0.04f;
            pitchCountDown = pitchCoolDown;

            PitchSoundEffectsLayer.PlayOneShot(wallDestruction);

        }

    }

    public void playRampage()
    {
        if (audioEnabled)
        {
            SoundEffectsLayer2.PlayOneShot(rampage);
        }
    }

    public void playGodLike()
    {
        if (audioEnabled)
        {
            SoundEffectsLayer2.PlayOneShot(godlike);
        }
    }

    public void playSplatSound()
    {
        if (audioEnabled)
        {
            // The streak grows only on splats, but gem and wall sounds also keep it alive by
            // restarting the countdown. Example: the fifth splat inside the window plays rampage
            // and the ninth plays godlike.
            currentLevel++;

            if (currentLevel == rampageLevel)
            {
                playRampage();
            }
            if (currentLevel == godLikeLevel)
            {
                playGodLike();
            }

            PitchSoundEffectsLayer.pitch += 0.04f;
            pitchCountDown = pitchCoolDown;
            PitchSoundEffectsLayer.PlayOneShot(splat);
        }
    }

    public void playStarSound(float pitch)
    {
        if (audioEnabled)
        {
            // This layer keeps the caller's pitch; the reset in Update does not touch it.
            PitchSoundEffectsLayer2.pitch = pitch;
            PitchSoundEffectsLayer2.PlayOneShot(starSound);
        }
    }

    public void playCrashSound()
    {
        if (audioEnabled)
        {
            SoundEffectsLayer.PlayOneShot(crashSound);
        }

    }

    public void playStartSectionSound()
    {
        if (audioEnabled)
        {
            SoundEffectsLayer.PlayOneShot(startSectionSound);
        }
    }

    public void playBoostSound()
    {
        if (audioEnabled)
        {
            SoundEffectsLayer2.PlayOneShot(crashSound);
            // Stopping this layer cuts any sound still playing on it before the boost clip starts;
            // slowdown does the same, so the two replace each other.
            SoundEffectsLayer.Stop();
            SoundEffectsLayer.PlayOneShot(boostSound);
        }
    }

    public void playEnemyDeathSound()
    {
        if (audioEnabled)
        {
            // Restores the full volume and normal pitch that the disruptor sound lowers and
            // randomises.
            EnemySoundEffectsLayer.volume = 1.0f;
            EnemySoundEffectsLayer.pitch = 1.0f;
            EnemySoundEffectsLayer.PlayOneShot(enemyDeath);
        }
    }

    public void playDisruptorGunSound()
    {
        if (audioEnabled)
        {
            // Volume and pitch stay set on this layer until an enemy death sound sets them back.
            EnemySoundEffectsLayer.volume = 0.2f;
            EnemySoundEffectsLayer.pitch = UnityEngine.Random.Range(1.0f, 1.1f);
            EnemySoundEffectsLayer.PlayOneShot(disruptorGun);
        }
    }

    public void playSlowdownSound()
    {
        if (audioEnabled)
        {
            SoundEffectsLayer.Stop();
            SoundEffectsLayer.PlayOneShot(slowDownSound);
        }
    }

    public void playSelectionSound()
    {
        if (audioEnabled)
        {
            SoundEffectsLayer.PlayOneShot(selectionSound);
        }
    }
}
