/*
 * Picks one of three assigned clips for a CaveWomanSound value and plays it on one shared audio
 * source.
 */
using UnityEngine;

public class CaveWomanAudioController : MonoBehaviour
{
    public AudioSource CaveWomanAudioSource;

    public AudioClip Idle;
    public AudioClip Hurt;
    public AudioClip Death;

    public void PlaySound(CaveWomanSound clipToPlay)
    {
        switch (clipToPlay)
        {
            case CaveWomanSound.Idle:
                CaveWomanAudioSource.clip = Idle;
                break;
            case CaveWomanSound.Hurt:
                CaveWomanAudioSource.clip = Hurt;
                break;
            case CaveWomanSound.Death:
                CaveWomanAudioSource.clip = Death;
                break;
        }

        // PlayOneShot lets this sound overlap one already playing; for an unlisted value, the clip
        // set last time is played again.
        CaveWomanAudioSource.PlayOneShot(CaveWomanAudioSource.clip);
    }
}
