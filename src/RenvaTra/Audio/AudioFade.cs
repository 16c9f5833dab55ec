/*
 * Fades the attached audio linearly toward a target volume in real time, unaffected by time scale,
 * then runs an optional callback and removes itself.
 */
using System;
using UnityEngine;

namespace RenvaTra.Audio
{
	public class AudioFade : MonoBehaviour {
		float startAt = 0;
		float duration = 0;
		float volumeAtStart = 0;
		float volumeDelta = 0;
		System.Action completeCallback = null;
		
		void Update()
		{
			// Example: fading from 0.8 to 0 over 2, after 1 the progress is 0.5 and the volume
			// 0.4.
			float progress = Mathf.Clamp01((Time.realtimeSinceStartup - startAt) / duration);
			audio.volume = volumeAtStart + (volumeDelta * progress);
			
			if(progress >= 1f)
			{
				if(completeCallback != null) completeCallback();
				Destroy(this);
			}
		}
		
		public void FadeTo(float pToVolume, float duration, System.Action CompleteCallback = null)
		{
			completeCallback = CompleteCallback;
			startAt = Time.realtimeSinceStartup;
			volumeAtStart = audio.volume;
			volumeDelta = pToVolume - volumeAtStart;
			this.duration = Mathf.Max(0.0001f, duration);
		}
	}
}
