/*
 * Creates two AudioSources at Start, one looping background source and one for one-shot effects.
 * Both are exposed as statics so other scripts can call the static methods, which only work after
 * Start has run. Inspector clips are copied into static fields by AffectVars for the same reason.
 */
using UnityEngine;

public class soundManager : MonoBehaviour {

	//CreateSound componant 
	public static AudioSource SFXAudioSource;
	private GameObject SFXAudioSource_obj;
	public static AudioSource MainAudioSource;
	private GameObject MainAudioSource_obj;

	
	// audioclip
	public AudioClip correctAnswer; 			// flag found correctly
	public AudioClip wrongAnswer;   			// flag not found 
	public AudioClip background; 				// background sound
	
	public static AudioClip _correctAnswer;		
	public static AudioClip _wrongAnswer; 
	public static AudioClip _background; 
	
	void Start()
	{
		AffectVars ();
		SFXAudioSource_obj = new GameObject();
		MainAudioSource_obj = new GameObject();
		SFXAudioSource_obj.name = "SFXAudioSource_obj";
		MainAudioSource_obj.name = "MainAudioSource_obj";
		SFXAudioSource = SFXAudioSource_obj.AddComponent<AudioSource> ();
		MainAudioSource = MainAudioSource_obj.AddComponent<AudioSource> ();
		MainAudioSource.clip = _background;
		PlayAudio(_background,true);
	}

	void AffectVars()
	{
		_correctAnswer = correctAnswer;
		_wrongAnswer = wrongAnswer;
		_background = background;
	}

	/// <summary>
	/// With loop set, this plays the clip already assigned to MainAudioSource and ignores the audio
	/// argument. Otherwise the clip plays once on the effects source.
	/// </summary>
	public static void PlayAudio(AudioClip audio, bool loop)
	{
		if (loop) {
			MainAudioSource.Play ();
			MainAudioSource.loop = true;
		}
		
	
		else SFXAudioSource.PlayOneShot(audio);
	}

	public static void StopSound_MAIN() // menu interface sounds included
	{
		// Toggles the background between stopped and playing.
		if(MainAudioSource.isPlaying)
		{
			MainAudioSource.Stop();
		}else
		{
			MainAudioSource.Play();
		}
	}

	public static void StopSound_SFX() // menu interface sounds included
	{
		// Toggles the effects volume between 0 and 1. Any volume other than exactly 1 becomes 1.
		if(SFXAudioSource.volume == 1)
		{
			SFXAudioSource.volume = 0;
		}else
		{
			SFXAudioSource.volume = 1;
		}
	}
}
