/*
 * Switches between application states, ending the old one before the new one begins. Each incoming
 * state is verified: it is hooked up to ChangeState and, if it has unloaded dependencies, replaced
 * by a load state that later calls ChangeState with the original.
 */
using UnityEngine;
using System;

namespace RenvaTra.ApplicationStates{
	public class ApplicationStateMachine {
		public delegate IApplicationState VerifyFunction(IApplicationState pState);
		public delegate IApplicationState CreateLoadStateDelegate(IApplicationDependencyState pState);
		
		public VerifyFunction OnVerify = (pState) => pState;
		public Action<IApplicationState> OnBegin;
		public Action<IApplicationState> OnEnd;
		
		public CreateLoadStateDelegate CreateLoadState = (pState) => new ApplicationLoadState(pState);
		
		IApplicationState prevState;
		public IApplicationState currentState{
			get;
			private set;
		}
		
		public void Update(){
			if(currentState != null){
				currentState.Update ();
			}
		}
		
		IApplicationState VerifyState(IApplicationState pState){
			pState = OnVerify(pState);
			pState.ChangeState = ChangeState;
			
			IApplicationDependencyState state = pState as IApplicationDependencyState;
			if(state != null && state.isDependenciesLoaded == false){
				pState = CreateLoadState(state);
				pState.ChangeState = ChangeState;
			}
			
			return pState;
		}
		
		public void ChangeState(IApplicationState pState){
			// Ending first means a state that calls ChangeState from its own Update is ended
			// before its successor starts.
			EndState(currentState);
			
			pState = VerifyState(pState);

			prevState = currentState;
			currentState = pState;
			
			BeginState(pState);
		}
		
		void EndState(IApplicationState pState){
			if(pState != null){
				if(OnEnd != null) OnEnd(pState);
				pState.End();
			}
		}
		
		void BeginState(IApplicationState pState){
			if(pState != null){
				if(OnBegin != null) OnBegin(pState);
				pState.Begin();
				// The new state gets an Update in the same call, so its first step does not wait
				// for the next frame.
				pState.Update();
			}
		}
	}
}
