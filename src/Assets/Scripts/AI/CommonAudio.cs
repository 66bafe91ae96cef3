/*
 * Plays one-shot interface and train sounds through a single AudioSource, which the scene's
 * CommonAudio component creates in Start and exposes through a static instance so any code can
 * call the static helpers without holding a reference. The source's volume follows
 * Settings.SoundVolume at start and on every SoundVolumeChanged event, until OnDestroy
 * unsubscribes and clears the instance. Before Start or after destruction every helper does
 * nothing.
 */
using UnityEngine;

public class CommonAudio : MonoBehaviour 
{
    public AudioClip startBuilding;
    public AudioClip buildSuccessful;
    public AudioClip buildFailed;
    public AudioClip putRail;
    public AudioClip movePanel;
    public AudioClip switchRails;
    public AudioClip bonusPassed;
    public AudioClip bonusFailed;
    public AudioClip trainReceived;
    public AudioClip trainScheduled;
    public AudioClip semaphor;
    
    /// <summary>
    /// Set in Start and cleared in OnDestroy; Unity's bool test on it is also false once the object
    /// has been destroyed.
    /// </summary>
    private static CommonAudio instance;
    
    private void Start()
    {
        instance = this;

        gameObject.AddComponent<AudioSource>();
        // Ignoring the listener volume leaves the sound setting as the only volume control for
        // these clips.
        audio.ignoreListenerVolume = true;
        audio.volume = Settings.SoundVolume;
        Settings.SoundVolumeChanged += OnSoundVolumeChanged;
    }
    
    private void OnDestroy()
    {
        Settings.SoundVolumeChanged -= OnSoundVolumeChanged;
        instance = null;
    }
    
    void OnSoundVolumeChanged()
    {
        audio.volume = Settings.SoundVolume;
    }
    
    public static void PlaySound(AudioClip clip)
    {
        // PlayOneShot lets overlapping clips play together instead of cutting each other off.
        if (instance)
        {
            instance.audio.PlayOneShot(clip); // at the source's volume, the setting
        }
    }

    public static void StartBuilding()
    {
        // The check is needed here too, because the clip field is read from instance before
        // PlaySound's own check runs.
        if (instance)
        {
            PlaySound(instance.startBuilding);
        }
    }

    public static void BuildSuccessful()
    {
        if (instance)
        {
            PlaySound(instance.buildSuccessful);
        }
    }

    public static void BuildFailed()
    {
        if (instance)
        {
            PlaySound(instance.buildFailed);
        }
    }
    
    public static void PutRail()
    {
        if (instance)
        {
            PlaySound(instance.putRail);
        }
    }
    
    public static void SwitchRails()
    {
        if (instance)
        {
            PlaySound(instance.switchRails);
        }
    }
    
    public static void MovePanel()
    {
        if (instance)
        {
            PlaySound(instance.movePanel);
        }
    }
    
    public static void BonusPassed()
    {
        if (instance)
        {
            PlaySound(instance.bonusPassed);
        }
    }
    
    public static void BonusFailed()
    {
        if (instance)
        {
            PlaySound(instance.bonusFailed);
        }
    }

    public static void TrainReceived()
    {
        if (instance)
        {
            PlaySound(instance.trainReceived);
        }
    }

    public static void TrainScheduled()
    {
        if (instance)
        {
            PlaySound(instance.trainScheduled);
        }
    }

    public static void Semaphor()
    {
        if (instance)
        {
            PlaySound(instance.semaphor);
        }
    }
}
