/*
 * Runs several chain events in parallel as one event. Begin hands each child the group's time
 * provider and starts it, and Update ticks all of them. CheckComplete ends and drops finished
 * children and reports complete once none remain.
 */
using System.Collections.Generic;
using RenvaTra.ChainReaction;

namespace RenvaTra.ChainReaction
{
	public class ChainReactionGroupEvent : IChainReactionEvent
	{
		public IList<IChainReactionEvent> eventList;

		/// <summary>
		/// With no arguments the group starts empty, and CheckComplete then reports complete at
		/// once.
		/// </summary>
		public ChainReactionGroupEvent(params IChainReactionEvent[] pEvents)
		{
			eventList = new List<IChainReactionEvent>(pEvents);
		}

		public ITimeProvider timeProvider
		{
			get; 
			set;
		}

		public void Add(IChainReactionEvent pEvent)
		{
			eventList.Add(pEvent);
		}

		public void Begin()
		{
			for(int i = 0; i < eventList.Count; i++)
			{
				eventList[i].timeProvider = timeProvider;
				eventList[i].Begin();
			}
		}
		
		public void Update()
		{
			for(int i = 0; i < eventList.Count; i++)
			{
				eventList[i].Update();
			}
		}
		
		/// <summary>
		/// Ends only the children still in the list; finished ones were already ended by
		/// CheckComplete.
		/// </summary>
		public void End()
		{
			for(int i = 0; i < eventList.Count; i++)
			{
				eventList[i].End();
			}
		}
		
		public bool CheckComplete()
		{
			bool result = true;
			
			// Walks backwards so RemoveAt does not shift entries not yet checked; finished
			// children are ended, then dropped and never updated again.
			for(int i = eventList.Count - 1; i >= 0; i--)
			{
				if(eventList[i].CheckComplete())
				{
					eventList[i].End();
					eventList.RemoveAt(i);
				}
			}
			
			if(eventList.Count > 0) result = false;
			
			return result;
		}
	}
}
