/*
 * Maps each DinosaurSound value to an assigned clip and plays it through one shared audio source.
 * PlaySound starts a coroutine by name, and the coroutine sets the clip, plays it, and waits for
 * its length. Because every request reuses the same source with Play, a new sound cuts off one
 * already playing instead of overlapping it. SetSfxVolume changes that source's volume, which
 * applies to the current sound and to all later ones.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Three sounds, attack, hurt and death, for each of five species.
/// </summary>
public enum DinosaurSound
{
    TrexAttack,
    TrexHurt,
    TrexDeath,
    ComposgnathusAttack,
    ComposgnathusHurt,
    ComposgnathusDeath,
    StegosaurusAttack,
    StegosaurusHurt,
    StegosaurusDeath,
    VelociraptorAttack,
    VelociraptorHurt,
    VelociraptorDeath,
    PterodactylAttack,
    PterodactylHurt,
    PterodactylDeath
}

public class DinosaurAudioController : MonoBehaviour
{
    public AudioSource DinosaurAudioSource;

    /// <summary>
    /// Assigned per species in the inspector. The switch below reads exactly one field per enum
    /// value.
    /// </summary>
    public AudioClip TrexAttack;
    public AudioClip TrexHurt;
    public AudioClip TrexDeath;

    public AudioClip ComposgnathusAttack;
    public AudioClip ComposgnathusHurt;
    public AudioClip ComposgnathusDeath;

    public AudioClip StegosaurusAttack;
    public AudioClip StegosaurusHurt;
    public AudioClip StegosaurusDeath;

    public AudioClip VelociraptorAttack;
    public AudioClip VelociraptorHurt;
    public AudioClip VelociraptorDeath;

    public AudioClip PterodactylAttack;
    public AudioClip PterodactylHurt;
    public AudioClip PterodactylDeath;

    // Use this for initialization
    private void Start()
    {
    }

    /// <summary>
    /// Makes the dinosaur sounds depending on the activity
    /// </summary>
    /// <param name="clipToPlay">Clip to play.</param>
    public void PlaySound(DinosaurSound clipToPlay)
    {
        // Started by name with the enum value as its single argument.
        StartCoroutine("PlaySoundWithTime", clipToPlay);
    }

    IEnumerator PlaySoundWithTime(DinosaurSound clipToPlay)
    {
        // The switch covers all fifteen enum values, so every call sets a clip before playing.
        switch (clipToPlay)
        {
            case DinosaurSound.TrexAttack:
                DinosaurAudioSource.clip = TrexAttack;
                break;
            case DinosaurSound.TrexHurt:
                DinosaurAudioSource.clip = TrexHurt;
                break;
            case DinosaurSound.TrexDeath:
                DinosaurAudioSource.clip = TrexDeath;
                break;
            case DinosaurSound.ComposgnathusAttack:
                DinosaurAudioSource.clip = ComposgnathusAttack;
                break;
            case DinosaurSound.ComposgnathusHurt:
                DinosaurAudioSource.clip = ComposgnathusHurt;
                break;
            case DinosaurSound.ComposgnathusDeath:
                DinosaurAudioSource.clip = ComposgnathusDeath;
                break;
            case DinosaurSound.PterodactylAttack:
                DinosaurAudioSource.clip = PterodactylAttack;
                break;
            case DinosaurSound.PterodactylHurt:
                DinosaurAudioSource.clip = PterodactylHurt;
                break;
            case DinosaurSound.PterodactylDeath:
                DinosaurAudioSource.clip = PterodactylDeath;
                break;
            case DinosaurSound.StegosaurusAttack:
                DinosaurAudioSource.clip = StegosaurusAttack;
                break;
            case DinosaurSound.StegosaurusHurt:
                DinosaurAudioSource.clip = StegosaurusHurt;
                break;
            case DinosaurSound.StegosaurusDeath:
                DinosaurAudioSource.clip = StegosaurusDeath;
                break;
            case DinosaurSound.VelociraptorAttack:
                DinosaurAudioSource.clip = VelociraptorAttack;
                break;
            case DinosaurSound.VelociraptorHurt:
                DinosaurAudioSource.clip = VelociraptorHurt;
                break;
            case DinosaurSound.VelociraptorDeath:
                DinosaurAudioSource.clip = VelociraptorDeath;
                break;
        }

        // Play restarts this one source, so an earlier clip stops here.
        DinosaurAudioSource.Play();

        // Waits for the clip's length, measured in seconds.
        yield return new WaitForSeconds(DinosaurAudioSource.clip.length);
    }

    public void SetSfxVolume(float volume)
    {
        // Changes the volume of the shared source, which plays every dinosaur sound.
        this.DinosaurAudioSource.volume = volume;
    }
}
