/*
 * Runs queued events one after another: each event begins, is updated every frame until it reports
 * complete, then ends and the next one begins. Callers add actions, waits, delays and enumerators,
 * then call Update once per frame, and when the last event ends the list is replaced by an empty
 * one.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections;

namespace RenvaTra.ChainReaction
{
	public class ChainReaction : IChainReactionEvent, ITimeProvider
	{
		ChainReactionEventList _list = new ChainReactionEventList();
		
		/// <summary>
		/// Every added event reads its time through this chain, so delay events use timeProvider,
		/// which defaults to Time.time.
		/// </summary>
		ITimeProvider IChainReactionEvent.timeProvider{
			get{
				return this;
			}
			set{
				//DOES NOT SUPPORT NESTED TIMEPROVIDERS
			}
		}
		
		public Func<float> timeProvider = () => Time.time;

		bool _isPaused;
		
		public void Begin(){}
		public void End()
		{
			_list.Clear();
		}
		public bool CheckComplete()
		{
			return _list.Count == 0;
		}
		
		public int Count{
			get{
				return _list.Count;
			}
		}

		public string ToString(){
			StringBuilder sb = new StringBuilder();
			foreach(IChainReactionEvent chainEvent in _list){
				string debug = string.Empty;
				if(chainEvent.GetType() == typeof(ChainReactionEvent)){
					ChainReactionEvent plainEvent = (ChainReactionEvent)chainEvent;
					debug = string.Format("OnBegin: {0},\tOnUpdate: {1},\tOnEnd: {2}",
					                      plainEvent.OnBegin == null ? "null" : "true",
					                      plainEvent.OnUpdate == null ? "null" : "true",
					                      plainEvent.OnEnd == null ? "null" : "true");
				}
				sb.Append(string.Format("{0}: {1}\n", chainEvent.GetType(),debug));

			}
			return sb.ToString();
		}
		
		public void Clear(){
			_list.Dispose();
			_list = new ChainReactionEventList();
		}
		
		public void Add(IChainReactionEvent pEvent){
			pEvent.timeProvider = this;
			_list.Add(pEvent);
		}
		
		public void AddDelay(float pTime){
			Add(new ChainReactionDelayEvent(pTime));
		}
		
		/// <summary>
		/// A null action is dropped rather than queued, so it adds no step.
		/// </summary>
		public void AddAction(Action pAction){
			if( pAction == null ) return;
			
			Add(new ChainReactionEvent
			    {
				OnBegin = () => pAction(),
			});
		}
		
		public void WaitUntil(Func<bool> pCheckComplete){
			Add(new ChainReactionEvent{
				OnCheckComplete = pCheckComplete
			});
		}
		
		public void AddEnumerable(IEnumerator pEnumerator){
			Add(new EnumeratorChainReactionEvent(pEnumerator));
		}
		
		public void AddLog(string pMessage){
			Add(new ChainReactionEvent{
				OnBegin = () => Debug.Log(pMessage)
			});
		}
		
		public void Pause(){
			_isPaused = true;
		}
		
		public void Resume(){
			_isPaused = false;
		}
		
		/// <summary>
		/// With no current event, Next starts the first queued one, and an event that completes
		/// during its own Update is ended and followed in the same frame.
		/// </summary>
		public void Update(){
			if(!(_isPaused)){
				if(_list.current != null){
					_list.current.Update();
					
					if(_list.current.CheckComplete()){
						Next();
					}
				}
				else{
					Next();
				}
			}
		}
		
		/// <summary>
		/// Ends the current event before advancing so its OnEnd runs first; once the list is
		/// exhausted, Clear drops it so later additions start a new run.
		/// </summary>
		void Next(){
			if(_list.current != null){
				_list.current.End();
			}
			
			_list.Next();
			
			if(_list.current != null){
				_list.current.Begin();
			}
			else{
				Clear();
			}
		}
		
		public float Now(){
			return timeProvider();
		}
	}
}
