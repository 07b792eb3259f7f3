/*
 * Plays music and sound effects through static members backed by the single scene instance that
 * Awake records. Awake finds the two AudioSources by GameObject name, restores the saved music
 * volume and gives the listener NGUI's sound volume. Update then fades the music source toward a
 * shared static target every frame. Static calls rely on Awake having set MusicSource and
 * Instance.
 */
using UnityEngine;


[System.Serializable]
public class AudioClipList {
	public AudioClip[] ClipList;
}


public class SoundManager : MonoBehaviour {

	public AudioClipList[] UISounds;
	public AudioClip FrontEndMusic, InGameMusic;

	public enum MusicType {
		FRONTEND,
		INGAME,
	}

	private void Awake() {
		//	Restore volume levels.
		MusicVolumeTarget = 0.0f;
		musicVolume = PlayerPrefs.GetFloat("Music", 1.0f);

		// Get children as components.
		GameObject go;
		go = GameObject.Find("Audio (Music)");
		if (go != null) {
            MusicSource = go.GetComponent<AudioSource>();
		}

		if(MusicSource == null) {
	        Debug.LogError("SoundManager cannot find the AudioSource for music!");
		}
        // Music ignores AudioListener pause and volume, so the effects volume set through the
        // listener never scales the music and a paused listener does not stop it.
        MusicSource.ignoreListenerPause = true;
        MusicSource.ignoreListenerVolume = true;

		go = GameObject.Find("Audio (SFX)");
		if (go != null) {
            SfxSource = go.GetComponent<AudioSource>();
        }

		if (SfxSource == null) {
			Debug.LogError("SoundManager cannot find the AudioSource for sound effects!");
		}

		SetMusicVolume(musicVolume);
        AudioListener.volume = NGUITools.soundVolume;

		Instance = this;
	}

	void Start()
    {
    }

	void OnDestroy()
    {
    }

	void Update()
    {
		// RealTime is NGUI's unscaled clock, so fades continue while timeScale is zero. Going from
		// 0 to 1 rises at 2 per second and takes 0.5 s; falling from 1 to 0 at 0.5 per second
		// takes 2 s.
		if (MusicSource.volume < MusicVolumeTarget)
        {
			// Fade in.
			float change = MusicTimeIn * RealTime.deltaTime;
			MusicSource.volume += change;
			if (MusicSource.volume >= MusicVolumeTarget)
            {
				MusicSource.volume = MusicVolumeTarget;
			}
		}
        else if (MusicSource.volume > MusicVolumeTarget)
        {
			//	Fade out.
            float change = MusicTimeOut * RealTime.deltaTime;
            MusicSource.volume -= change;
            if (MusicSource.volume <= MusicVolumeTarget)
            {
				MusicSource.volume = MusicVolumeTarget;
				// The source is stopped only when a fade ends at zero, which is how StopMusic
				// finishes.
				if( MusicVolumeTarget == 0.0f ) {
		            MusicSource.Stop();
				}
            }
		}
	}

	public static void SetSfxVolume(float volume)
    {
		NGUITools.soundVolume = volume;
		AudioListener.volume = volume;
	}
	/// <summary>
	/// Applies the volume at once with no fade, saves it to PlayerPrefs and mutes the source at
	/// zero or below.
	/// </summary>
	public static void SetMusicVolume(float volume)
    {
		musicVolume = volume;
		MusicVolumeTarget = musicVolume;
		PlayerPrefs.SetFloat("Music", volume);
        MusicSource.volume = musicVolume;

        if (volume > 0)
        {
            MusicSource.mute = false;
        }
        else
        {
            MusicSource.mute = true;
        }
	}

	public static float GetSfxVolume()
    {
		return NGUITools.soundVolume;
	}
	public static float GetMusicVolume()
    {
        return musicVolume;
	}

	public static void PlaySfx(AudioClip clip, float volume = 1.0f)
    {
		NGUITools.PlaySound(clip, volume);
	}



    /// <summary>
    /// The enum value indexes UISounds, so the array order must match the enum; Random.Range with
    /// integers excludes the upper bound, so any clip in the list can be picked.
    /// </summary>
    public static void PlaySfxById(SoundEffects.Sfx sfx)
    {
        if(Instance != null)
        {
            var count = Instance.UISounds[(int)sfx].ClipList.Length;
            PlaySfx(Instance.UISounds[(int)sfx].ClipList[UnityEngine.Random.Range(0,count)]);
        }
    }

	/// <summary>
	/// After StopMusic the volume has faded to zero, so Update fades the music back in from zero; a
	/// source still fading out keeps playing and turns back up.
	/// </summary>
	public static void PlayMusic() {
		MusicVolumeTarget = musicVolume;
		if (!MusicSource.isPlaying) {
			MusicSource.Play();
		}
	}

	public static void StopMusic() {
		MusicVolumeTarget = 0.0f;
	}

	/// <summary>
	/// Only swaps the clip; PlayMusic starts it.
	/// </summary>
	public static void SetMusic(MusicType type) {
		switch (type) {
			case MusicType.FRONTEND:
				MusicSource.clip = Instance.FrontEndMusic;
				break;
			case MusicType.INGAME:
				MusicSource.clip = Instance.InGameMusic;
				break;
			default:
				break;
		}
	}

	private static float musicVolume = 1;
	private const float MusicTimeIn = 2.0f;
	private const float MusicTimeOut = 0.5f;
    private static float MusicVolumeTarget;

    private static AudioSource MusicSource;
    private static AudioSource SfxSource;
    private static AudioClip CurrentClip;

	private static SoundManager Instance;
}
