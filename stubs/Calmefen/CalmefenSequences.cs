/*
 * Stand-in for CalmefenSequences: a named sequence that plays over its length and then calls back.
 * Nothing is drawn; the sequence is its time.
 */
using System;
using UnityEngine;

namespace CalmefenSequences
{
	public class CalmefenSequencePlayer : MonoBehaviour
	{
		public string sequenceName = string.Empty;
		public float length = 0.3f;
		float _time;
		bool _playing;
		Action _onComplete;

		/// <summary>
		/// Plays from the start; the callback runs once the length has passed.
		/// </summary>
		public void Play(Action pOnComplete = null)
		{
			_time = 0;
			_playing = true;
			_onComplete = pOnComplete;
		}

		public void Stop()
		{
			_playing = false;
			_onComplete = null;
		}

		public void SampleStart()
		{
			_time = 0;
		}

		public void SampleEnd()
		{
			_time = length;
		}

		void Update()
		{
			if (!_playing) return;
			_time += Time.deltaTime;
			if (_time >= length)
			{
				_time = length;
				_playing = false;
				var callback = _onComplete;
				_onComplete = null;
				if (callback != null) callback();
			}
		}
	}
}
