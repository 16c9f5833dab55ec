using UnityEngine;
using RenvaTra.ProgrammableResource;

/// <summary>
/// A named sound: its clip and volume, played on one audio source of its own that outlives scene
/// loads.
/// </summary>
public class AudioSetting : PRScriptableObject
{
	public AudioClip clip;
	public float volume = 1f;

	private AudioSource _source;

	/// <summary>
	/// Starts the clip after the delay at the given share of the setting's volume, and returns the
	/// source it plays on.
	/// </summary>
	public AudioSource Play(float pDelay, float pVolume)
	{
		if (_source == null)
		{
			GameObject go = new GameObject("Audio " + name);
			DontDestroyOnLoad(go);
			_source = go.AddComponent<AudioSource>();
		}
		_source.clip = clip;
		_source.volume = volume * pVolume;
		_source.PlayDelayed(pDelay);
		return _source;
	}
}
