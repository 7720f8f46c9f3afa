/*
 * Keeps one audio manager alive across scenes and plays sound through two sources: looping
 * background music on one, and overlapping one-shot effects on the other. Callers pick a clip by a
 * string key, and PlayAudio matches that key to an assigned AudioClip. Effects are played only
 * while DataManager.CheckSoundPlay is true, while MuteSource silences both sources at once.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {

  public static AudioManager Instanse;
  [Header("Audio Source")]
  public AudioSource backgroundSource;
  public AudioSource shotSource;

  [Header("Audio Clip")]
  public AudioClip bgMusic;
  public AudioClip blastBomb;
  public AudioClip buttonClick;
  public AudioClip Eat;
  public AudioClip clockSound;
  public AudioClip powerComplate;
  public AudioClip snakeDie;
  
  // Use this for initialization
  void Awake () {
    CreateInstanse();
  }

  private void CreateInstanse()
  {
    // The first instance keeps itself through DontDestroyOnLoad, and a copy loaded with a later
    // scene destroys its own GameObject, so Instanse always points at the first one.
    if (Instanse !=null)
    {
     Destroy(gameObject);
    }
    else
    {
      Instanse = this;
      DontDestroyOnLoad(gameObject);
    }
  }

  public void MuteSource(bool condition)
  {    
    backgroundSource.mute = condition;
    shotSource.mute = condition;
  } 

  public void PlayBackgroundSound()
  {
    // Background music always plays at a quarter of full volume, and the sound setting does not
    // block it.
    PlayAudio(backgroundSource, "Background", 0.25f);    
  }

  public void PlayShotSound(string audioClip)
  {
    // Only effects check this flag, so turning sound off stops new effects but leaves music to
    // MuteSource.
    if (DataManager.CheckSoundPlay)
    {
      PlayAudio(shotSource, audioClip);
    }
  }

  public void StopShotSound()
  {
    shotSource.Stop();
  }

  private void PlayAudio(AudioSource audioSource, string clip, float volume = 1.0f)
  {
    // A key that matches no case, for example a misspelled name, plays nothing and raises no
    // error.
    switch (clip)
    {
      case "Background":
        audioSource.clip = bgMusic;
        audioSource.volume = volume;
        audioSource.Play();
        audioSource.loop = true;
        break;

      case "BombBlast":
        // PlayOneShot leaves the source's clip unchanged, so several effects can overlap on
        // shotSource.
        audioSource.PlayOneShot(blastBomb, volume);
        break;

      case "Button":
        audioSource.PlayOneShot(buttonClick, volume);
        break;

      case "Eat":
        audioSource.PlayOneShot(Eat, volume);
        break;

      case "ClockSound":
        audioSource.PlayOneShot(clockSound, volume);
        break;
        
      case "PowerComplate":
        audioSource.PlayOneShot(powerComplate, volume);
        break;

      case "Die":
        audioSource.PlayOneShot(snakeDie, volume);
        break;
    }
  }
}
