/*
 * The events a ChainReaction runs: each begins, is updated every frame until it reports complete,
 * and then ends. Time is read through the time provider the chain hands each event.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace RenvaTra.ChainReaction
{
	public interface ITimeProvider
	{
		float Now();
	}

	public interface IChainReactionEvent
	{
		ITimeProvider timeProvider { get; set; }
		void Begin();
		void Update();
		void End();
		bool CheckComplete();
	}

	/// <summary>
	/// An event made of callbacks. Without OnCheckComplete it completes as soon as it has begun.
	/// </summary>
	public class ChainReactionEvent : IChainReactionEvent
	{
		public Action OnBegin;
		public Action OnUpdate;
		public Action OnEnd;
		public Func<bool> OnCheckComplete;

		public ITimeProvider timeProvider { get; set; }

		public void Begin()
		{
			if(OnBegin != null) OnBegin();
		}

		public void Update()
		{
			if(OnUpdate != null) OnUpdate();
		}

		public void End()
		{
			if(OnEnd != null) OnEnd();
		}

		public bool CheckComplete()
		{
			return OnCheckComplete == null || OnCheckComplete();
		}
	}

	/// <summary>
	/// Completes once the given number of seconds has passed since it began.
	/// </summary>
	public class ChainReactionDelayEvent : IChainReactionEvent
	{
		float _delay;
		float _startAt;

		public ChainReactionDelayEvent(float pDelay)
		{
			_delay = pDelay;
		}

		public ITimeProvider timeProvider { get; set; }

		public void Begin()
		{
			_startAt = timeProvider.Now();
		}

		public void Update() {}
		public void End() {}
		public bool CheckComplete()
		{
			return timeProvider.Now() - _startAt >= _delay;
		}
	}

	/// <summary>
	/// Changes a value from one end to the other over a time, through the given interpolation, and
	/// reports each value through OnChange; the last value reported is the end value.
	/// </summary>
	public class ChainReactionLerpEvent<T> : IChainReactionEvent
	{
		T _from;
		T _to;
		float _time;
		float _startAt;
		float _progress;
		Func<T, T, float, T> _lerp;

		public Action<T> OnChange;

		public ChainReactionLerpEvent(T pFrom, T pTo, float pTime, Func<T, T, float, T> pLerp, Action<T> pOnChange = null)
		{
			_from = pFrom;
			_to = pTo;
			_time = pTime;
			_lerp = pLerp;
			OnChange = pOnChange;
		}

		public ITimeProvider timeProvider { get; set; }

		public void Begin()
		{
			_startAt = timeProvider.Now();
			_progress = 0;
			Change(_from);
		}

		public void Update()
		{
			_progress = _time <= 0 ? 1f : Math.Min(1f, (timeProvider.Now() - _startAt) / _time);
			Change(_progress >= 1f ? _to : _lerp(_from, _to, _progress));
		}

		public void End() {}

		public bool CheckComplete()
		{
			return _progress >= 1f;
		}

		void Change(T pValue)
		{
			if(OnChange != null) OnChange(pValue);
		}
	}

	/// <summary>
	/// Runs an enumerator: each step runs on to its next yield. A yielded event is run to its end
	/// before the next step, and anything else waits one update.
	/// </summary>
	public class EnumeratorChainReactionEvent : IChainReactionEvent
	{
		IEnumerator _enumerator;
		IChainReactionEvent _waiting;
		bool _done;

		public EnumeratorChainReactionEvent(IEnumerator pEnumerator)
		{
			_enumerator = pEnumerator;
		}

		public ITimeProvider timeProvider { get; set; }

		public void Begin()
		{
			Advance();
		}

		public void Update()
		{
			if(_waiting != null)
			{
				_waiting.Update();
				if(!_waiting.CheckComplete()) return;
				_waiting.End();
				_waiting = null;
			}
			Advance();
		}

		public void End() {}

		public bool CheckComplete()
		{
			return _done;
		}

		void Advance()
		{
			if(_done) return;
			if(!_enumerator.MoveNext())
			{
				_done = true;
				return;
			}
			_waiting = _enumerator.Current as IChainReactionEvent;
			if(_waiting != null)
			{
				_waiting.timeProvider = timeProvider;
				_waiting.Begin();
			}
		}
	}

	/// <summary>
	/// The queue of a chain: current is null before the first Next and after the last.
	/// </summary>
	public class ChainReactionEventList : IEnumerable<IChainReactionEvent>, IDisposable
	{
		List<IChainReactionEvent> _events = new List<IChainReactionEvent>();
		int _index = -1;

		public int Count { get { return _events.Count; } }

		public IChainReactionEvent current
		{
			get { return _index >= 0 && _index < _events.Count ? _events[_index] : null; }
		}

		public void Add(IChainReactionEvent pEvent)
		{
			_events.Add(pEvent);
		}

		public void Next()
		{
			if(_index < _events.Count) _index++;
		}

		public void Clear()
		{
			_events.Clear();
			_index = -1;
		}

		/// <summary>
		/// Drops the queue; a running event is not ended.
		/// </summary>
		public void Dispose()
		{
			Clear();
		}

		public IEnumerator<IChainReactionEvent> GetEnumerator()
		{
			return _events.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
