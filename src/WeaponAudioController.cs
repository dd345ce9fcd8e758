using UnityEngine;

/// <summary>
/// Controls the weapon sound FX that play at various times for each weapon
/// </summary>
public class WeaponAudioController : MonoBehaviour
{
  /// <summary>
  /// Source of the sound FX for weapons
  /// </summary>
  public AudioSource WeaponAudioSource;
  /// <summary>
  /// Sound FX for using the Club
  /// </summary>
  public AudioClip UseClub;
  /// <summary>
  /// Sound FX for hitting a target with the Club
  /// </summary>
  public AudioClip ClubHit;
  /// <summary>
  /// Sound FX for using the Rcok
  /// </summary>
  public AudioClip UseRock;
  /// <summary>
  /// Sound FX for hitting a target with the Rock
  /// </summary>
  public AudioClip RockHit;
  /// <summary>
  /// Sound FX for using Spear
  /// </summary>
  public AudioClip Spear;
  /// <summary>
  /// Sound FX for hitting a target with a Spear
  /// </summary>
  public AudioClip SpearHit;
  /// <summary>
  /// Sound FX fr a normal arrow firing
  /// </summary>
  public AudioClip NormalArrow;
  /// <summary>
  /// Sound FX for hitting a target with a normal arrow
  /// </summary>
  public AudioClip ArrowHit;
  /// <summary>
  /// Sound FX for use of a Broad head an row
  /// </summary>
  public AudioClip BroadHeadArrow;
  /// <summary>
  /// Sound FX for use of a fire tip arrow
  /// </summary>
  public AudioClip FireTipArrow;
    
  /// <summary>
  /// Plays the sound FX for the correct weapon
  /// </summary>
  /// <param name="clipToPlay"></param>
  public void PlaySound (WeaponSound clipToPlay)
  {
    switch (clipToPlay)
    {
      case WeaponSound.UseClub:
        WeaponAudioSource.clip = UseClub;
        break;
      case WeaponSound.ClubHit:
        WeaponAudioSource.clip = ClubHit;
        break;
      case WeaponSound.UseRock:
        WeaponAudioSource.clip = UseRock;
        break;
      case WeaponSound.RockHit:
        WeaponAudioSource.clip = RockHit;
        break;
      case WeaponSound.Spear:
        WeaponAudioSource.clip = Spear;
        break;
      case WeaponSound.SpearHit:
        WeaponAudioSource.clip = SpearHit;
        break;
      case WeaponSound.NormalArrow:
        WeaponAudioSource.clip = NormalArrow;
        break;
      case WeaponSound.ArrowHit:
        WeaponAudioSource.clip = ArrowHit;
        break;
      case WeaponSound.BroadHeadArrow:
        WeaponAudioSource.clip = BroadHeadArrow;
        break;
      case WeaponSound.FireTipArrow:
        WeaponAudioSource.clip = FireTipArrow;
        break;
      default:
        break;
    }

    WeaponAudioSource.PlayOneShot(WeaponAudioSource.clip);
  }
}
