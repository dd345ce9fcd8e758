/*
 * Plays player sound effects over three AudioSources: one loops walking and running, one loops the
 * underwater ambience, and one plays single-shot effects. PlaySound stops the walk/run source and
 * hands the request to the PlaySoundWithTime coroutine. That coroutine puts the clip field
 * matching the PlayerSound value on the right source and starts it. StopSound and SetSfxVolume act
 * on these same sources.
 */
using UnityEngine;
using System.Collections;

public class PlayerAudioController : MonoBehaviour
{
	#region Public Variables
    /// <summary>
    /// Holds the looping movement clips; every PlaySound call stops it, so any other sound also
    /// silences walking or running.
    /// </summary>
    public AudioSource PlayerAudioSource;
    public AudioSource OneShotAudioSource;
    public AudioSource UnderWaterSoundSource;
    public AudioClip Walk;
    public AudioClip Run;
    public AudioClip Hurt;
    public AudioClip Death;
    public AudioClip DeathByTrap;
    public AudioClip UnderWaterEnter;
    public AudioClip UnderWaterExit;
    public AudioClip UseHealingHerb;
    public AudioClip EnterScentKiller;
    public AudioClip ExitScentKiller;
    public AudioClip PickupObject;
    public AudioClip CollectDinoBones;
    public AudioClip StayUnderWater;
    public AudioClip UseClub;
    public AudioClip ClubHit;
    public AudioClip UseRock;
    public AudioClip RockHit;
    public AudioClip Spear;
    public AudioClip SpearHit;
    public AudioClip NormalArrow;
    public AudioClip ArrowHit;
    public AudioClip BroadHeadArrow;
    public AudioClip FireTipArrow;
	#endregion

	#region Public Methods
	public void PlaySound(PlayerSound clipToPlay)
	{
        // Stopping first lets the isPlaying check in PlaySoundWithTime pass, and it also ends
        // walking or running even when the new sound is a one-shot.
        PlayerAudioSource.Stop();
		StartCoroutine("PlaySoundWithTime",clipToPlay);
	}

    IEnumerator PlaySoundWithTime(PlayerSound clipToPlay)
    {
        if (!PlayerAudioSource.isPlaying)
        {
            // Only the source the clip belongs to is changed; a PlayerSound value with no case
            // leaves the one-shot source's previous clip, which the else branch then replays.
            switch (clipToPlay)
            {
            case PlayerSound.Walk:
                PlayerAudioSource.clip = Walk;
                break;
            case PlayerSound.Run:
                PlayerAudioSource.clip = Run;
                break;
            case PlayerSound.Hurt:
                OneShotAudioSource.clip = Hurt;
                break;
            case PlayerSound.Death:
                OneShotAudioSource.clip = Death;
                break;
            case PlayerSound.DeathByTrap:
                OneShotAudioSource.clip = DeathByTrap;
                break;
            case PlayerSound.UnderWaterEnter:
                OneShotAudioSource.clip = UnderWaterEnter;
                break;
            case PlayerSound.StayUnderWater:
                UnderWaterSoundSource.clip = StayUnderWater;
                break;
            case PlayerSound.UnderWaterExit:
                OneShotAudioSource.clip = UnderWaterExit;
                break;
            case PlayerSound.UseHealingHerb:
                OneShotAudioSource.clip = UseHealingHerb;
                break;
            case PlayerSound.EnterScentKiller:
                OneShotAudioSource.clip = EnterScentKiller;
                break;
            case PlayerSound.ExitScentKiller:
                OneShotAudioSource.clip = ExitScentKiller;
                break;
            case PlayerSound.PickupObject:
                OneShotAudioSource.clip = PickupObject;
                break;
            case PlayerSound.CollectDinoBones:
                OneShotAudioSource.clip = CollectDinoBones;
                break;
            case PlayerSound.UseClub:
                OneShotAudioSource.clip = UseClub;
                break;
            case PlayerSound.ClubHit:
                OneShotAudioSource.clip = ClubHit;
                break;
            case PlayerSound.UseRock:
                OneShotAudioSource.clip = UseRock;
                break;
            case PlayerSound.RockHit:
                OneShotAudioSource.clip = RockHit;
                break;
            case PlayerSound.Spear:
                OneShotAudioSource.clip = Spear;
                break;
            case PlayerSound.SpearHit:
                OneShotAudioSource.clip = SpearHit;
                break;
            case PlayerSound.NormalArrow:
                OneShotAudioSource.clip = NormalArrow;
                break;
            case PlayerSound.ArrowHit:
                OneShotAudioSource.clip = ArrowHit;
                break;
            case PlayerSound.BroadHeadArrow:
                OneShotAudioSource.clip = BroadHeadArrow;
                break;
            case PlayerSound.FireTipArrow:
                OneShotAudioSource.clip = FireTipArrow;
                break;
            }
            // Walk and Run loop on the movement source until StopSound or the next PlaySound;
            // StayUnderWater loops on its own source, which StopSound does not touch.
            if (clipToPlay == PlayerSound.Walk || clipToPlay == PlayerSound.Run)
            {
                PlayerAudioSource.loop = true;
                PlayerAudioSource.Play();
            }
            else if (clipToPlay == PlayerSound.StayUnderWater)
            {
                UnderWaterSoundSource.loop = true;
                UnderWaterSoundSource.Play();
            }
            else
            {
                OneShotAudioSource.loop = false;
                // PlayOneShot lets overlapping effects sound together on one source; the coroutine
                // then stays alive for the clip's length.
                OneShotAudioSource.PlayOneShot(OneShotAudioSource.clip);
                yield return new WaitForSeconds(OneShotAudioSource.clip.length);
            }
        }
    }
	
	public void StopSound()
	{
		// Stops only the walk/run loop, so one-shots and the underwater loop keep playing.
		PlayerAudioSource.Stop();
	}
    /// <summary>
    /// Applies one volume, on AudioSource's 0 to 1 scale, to the AudioSource on each of the three
    /// sources' GameObjects.
    /// </summary>
    public void SetSfxVolume(float volume)
    {
        this.PlayerAudioSource.audio.volume = volume;
        this.OneShotAudioSource.audio.volume = volume;
        this.UnderWaterSoundSource.audio.volume = volume;
    }
	#endregion
}
