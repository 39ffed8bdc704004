using UnityEngine;

/// <summary>
/// Plays the music and the effects. The first instance registers in GameController and survives scene
/// loads; copies placed in later scenes destroy themselves.
/// </summary>
public class SoundController : MonoBehaviour {

	public AudioSource MusicSource;
	public AudioSource EffectSource;
	public AudioClip HitSound;
	public AudioClip TypeSound;
	public AudioClip ButtonClick;
	public AudioClip InGameMusic;
	private static bool isCreated = false;

	void Awake(){
		if(!isCreated){
			isCreated = true;
			DontDestroyOnLoad (this);
			Singleton<GameController>.Instance.soundController = this;
		}else{
			Destroy(gameObject);
		}
	}

	public void PlayHitSound(){
		EffectSource.PlayOneShot (HitSound);
	}

	public void PlaytypeSound(){
		EffectSource.PlayOneShot (TypeSound);
	}

	public void PlayButtonClick(){
		EffectSource.PlayOneShot (ButtonClick);
	}

	public void PlayInGameMusic(){
		MusicSource.clip = InGameMusic;
		MusicSource.Play ();
	}

	public void StopMusic(){
		MusicSource.Stop ();
	}
}
