/*
 * Plays one of five clips on the assigned AudioSource: PlaySound stores the chosen clip in the
 * source's clip field, then plays it with PlayOneShot so overlapping sounds can play together. A
 * value with no case replays the last clip assigned.
 */
using UnityEngine;

public class EvilCavemanAudioController : MonoBehaviour {
	
	public AudioSource EvilCavemanAudioSource;
	public AudioClip Idle;
	public AudioClip AttackBoulder;
	public AudioClip AttackClub;
	public AudioClip Hurt;
	public AudioClip Death;
	
	public void PlaySound(EvilCavemanSound clipToPlay)
	{
		switch (clipToPlay)
		{
		case EvilCavemanSound.Idle:
			EvilCavemanAudioSource.clip = Idle;
			break;
		case EvilCavemanSound.AttackBoulder:
			EvilCavemanAudioSource.clip = AttackBoulder;
			break;
		case EvilCavemanSound.AttackClub:
			EvilCavemanAudioSource.clip = AttackClub;
			break;
		case EvilCavemanSound.Hurt:
			EvilCavemanAudioSource.clip = Hurt;
			break;
		case EvilCavemanSound.Death:
			EvilCavemanAudioSource.clip = Death;
			break;
		}
		EvilCavemanAudioSource.PlayOneShot(EvilCavemanAudioSource.clip);
	}
}
