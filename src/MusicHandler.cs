using UnityEngine;
using RenvaTra.Audio;
using RenvaTra.ProgrammableResource;

/// <summary>
/// Plays one music loop at a time, from the AudioSetting named "Music " and the state, and fades
/// its volume.
/// </summary>
public static class MusicHandler
{
	public enum MusicState
	{
		Intro,
		Ambient,
		Winning,
		Champion
	}

	private static AudioSource _source;

	public static MusicState state { get; private set; }

	public static void StartMusic(MusicState pState)
	{
		Play(pState, 0f, 1f, 0f);
	}

	public static void FadeToState(MusicState pState, float pFadeTime, float pVolume)
	{
		FadeToState(pState, pFadeTime, pVolume, 0f);
	}

	/// <summary>
	/// A new state starts its loop after the delay; the volume then fades over the fade time.
	/// </summary>
	public static void FadeToState(MusicState pState, float pFadeTime, float pVolume, float pDelay)
	{
		if (_source == null || state != pState)
		{
			Play(pState, pDelay, 0f, pFadeTime);
		}
		_source.gameObject.GetOrAddComponent<AudioFade>().FadeTo(pVolume, pFadeTime);
	}

	public static void SetVolume(float pVolume)
	{
		if (_source != null)
		{
			_source.volume = pVolume;
		}
	}

	/// <summary>
	/// Starts the state's loop at the given share of its setting's volume; the loop before it fades
	/// out over the fade time and stops.
	/// </summary>
	private static void Play(MusicState pState, float pDelay, float pVolume, float pFadeTime)
	{
		AudioSource previous = _source;
		state = pState;
		AudioSetting setting = PRDatabase.GetAttribute<AudioSetting>("Music " + pState);
		_source = setting.Play(pDelay, pVolume);
		_source.loop = true;
		if (previous != null && previous != _source)
		{
			previous.gameObject.GetOrAddComponent<AudioFade>().FadeTo(0f, pFadeTime, previous.Stop);
		}
	}
}
