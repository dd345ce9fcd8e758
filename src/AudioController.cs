/*
 * Owns one music AudioSource and one sound-effect AudioSource that persist across scene loads, and
 * maps AudioClipItem values to clips assigned in the inspector. On every level load it stops both
 * sources and reapplies the volumes stored by PersistenceManager. Music can start immediately or
 * after a delay through a coroutine. The delayed variants assign the clip at once but start
 * playback later, and only if a clip was found. Only ButtonClick is handled as an immediate sound
 * effect.
 */
using System.Collections;
using UnityEngine;

public class AudioController : MonoBehaviour 
{
    public AudioClip GameMusic;
    public AudioClip GameOver;
    public AudioClip GameComplete;
    public AudioClip MenuMusic;
    public AudioClip MenuSelection;
    public AudioClip ButtonClick;

    public AudioSource MusicAudio;
	public AudioSource SFXAudio;
	

	void Awake()
    {
        DontDestroyOnLoad(this);
    }

    void OnLevelWasLoaded(int level)
    {
        // Volumes set through SetMusicVolume or SetSFXVolume are replaced by the stored settings
        // at the next level load.
        SettingsData settingsData = PersistenceManager.GetSettings();

        MusicAudio.volume = settingsData.MusicVolume;
        SFXAudio.volume = settingsData.SFXVolume;

        StopSFXAudio();
        StopMusicAudio();
    }

    public void PlaySound(AudioClipItem clipItem)
    {
       switch (clipItem)
        {
            case AudioClipItem.ButtonClick:
                SFXAudio.clip = ButtonClick;
                break;
        }

       // Any other item leaves SFXAudio untouched and silent.
       if (clipItem == AudioClipItem.ButtonClick)
       {
           SFXAudio.loop = false;
           SFXAudio.Play();
       }
    }

    AudioClip GetAudioClipToPlay(AudioClipItem audioClipItem)
    {
        // Items without a case here, such as ButtonClick, return null.
        AudioClip clipToPlay = null;

        switch(audioClipItem)
        {
            case AudioClipItem.GameMusic:
                clipToPlay = GameMusic;
                break;
            case AudioClipItem.GameOver:
                clipToPlay = GameOver;
                break;
            case AudioClipItem.GameComplete:
                clipToPlay = GameComplete;
                break;
            case AudioClipItem.MenuMusic:
                clipToPlay = MenuMusic;
                break;
        }

        return clipToPlay;
    }

    public void PlayMusicAudioClip(AudioClipItem audioClipItem, bool isLoop)
    {
        AudioClip clipToPlay = GetAudioClipToPlay(audioClipItem);

        // When the lookup gives null, the music that is currently playing carries on unchanged.
        if (clipToPlay != null)
        {
            MusicAudio.loop = isLoop;
            MusicAudio.clip = clipToPlay;
            MusicAudio.Play();
        }
    }

    public void PlayMusicAudioClipWithDelay(AudioClipItem audioClipItem, bool isLoop, float timeDelay)
    {
        AudioClip clipToPlay = GetAudioClipToPlay(audioClipItem);
        MusicAudio.loop = isLoop;
        MusicAudio.clip = clipToPlay;
        // A null clip is still assigned here, which clears MusicAudio.clip, so nothing plays once
        // the delay ends.
        StartCoroutine("PlayMusicAudioAfterSeconds", timeDelay);
    }

    IEnumerator PlayMusicAudioAfterSeconds(float timeDuration)
    {
        yield return new WaitForSeconds(timeDuration);

        if(MusicAudio.clip != null)
        {
            MusicAudio.Play();
        }
    }
    
    public void PlaySFXAudioClipWithDelay(AudioClipItem audioClipItem, bool isLoop, float timeDelay)
    {
        // This uses the music mapping, so only the four music items can give this source a clip.
        AudioClip clipToPlay = GetAudioClipToPlay(audioClipItem);
        SFXAudio.loop = isLoop;
        SFXAudio.clip = clipToPlay;
        StartCoroutine("PlaySFXAudioAfterSeconds", timeDelay);
    }

    IEnumerator PlaySFXAudioAfterSeconds(float timeDuration)
    {
        yield return new WaitForSeconds(timeDuration);

        if (SFXAudio.clip != null)
        {
            SFXAudio.Play();
        }
    }

    public void StopMusicAudio()
    {
        MusicAudio.Stop();
    }

    public void StopSFXAudio()
    {
        SFXAudio.Stop();
    }

    public void SetSFXVolume(float audioVolume)
    {
        SFXAudio.volume = audioVolume;
    }

    public void SetMusicVolume(float audioVolume)
    {
        MusicAudio.volume = audioVolume;
    }

    /// <summary>
    /// Reverts both volumes to the given settings, as OnLevelWasLoaded does with the stored ones.
    /// </summary>
    public void ResetVolume(SettingsData settingsData)
    {
        MusicAudio.volume = settingsData.MusicVolume;
        SFXAudio.volume = settingsData.SFXVolume;
    }
}
