/*
 * Picks a random clip from the clips array and plays it through SoundManager.PlaySfx. With
 * noRepeat set, clips are drawn without replacement from a list that is refilled from the array
 * once it is empty, so each clip plays once per cycle.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class AudioPool : MonoBehaviour {

	[Tooltip("The array of audio clips to choose from.")]
	public AudioClip[] clips;
	
	[Tooltip("If true, do not repeat audio clips back-to-back.")]
	public bool noRepeat;

	/// Dictionary to track available clips
	static Dictionary<string, List<AudioClip>> _available = new Dictionary<string, List<AudioClip>>();
	
	public void PlayRandomClip(float volume = 1.0f)
	{
		if(clips != null && clips.Length != 0)
		{
			// _available is static and keyed by GameObject name, so every AudioPool whose
			// GameObject has the same name shares one list.
			if(!_available.ContainsKey(this.name)) 
				_available.Add(this.name, new List<AudioClip>());
			
			if(_available[this.name].Count < 1) 
				_available[this.name] = clips.ToList();
			
			AudioClip clip;

			if(noRepeat)
				clip = GetRandomNoRepeat(this.name);
			else
				clip = GetRandomClip();
			
			SoundManager.PlaySfx(clip, volume);
		}
		
	}

	AudioClip GetRandomNoRepeat(string name)
	{
		// Get random
		
		int index = UnityEngine.Random.Range(0, _available[name].Count);
		AudioClip clip = _available[name][index];
		_available[name].RemoveAt(index);
		return clip;
	}
	
	AudioClip GetRandomClip()
	{
		return clips[UnityEngine.Random.Range(0, clips.Length)];
	}
}
