/*
 * Wraps the dependency loading of the next state in the session's loading view when there is one.
 * The view transitions in before the first dependency loads, and after the last one it transitions
 * out and waits until hidden before handing over to the next state.
 */
using UnityEngine;
using RenvaTra.ApplicationStates;
using RenvaTra.ChainReaction;

public class ApplicationLoadingState : ApplicationLoadState {
	bool _isUsingGraphics;

	public ApplicationSession session {
		get;
		set;
	}
	
	ChainReaction _chain = new ChainReaction();
	
	public ApplicationLoadingState(IApplicationDependencyState pState) : base(pState) {
	}

	public override void Begin () {
		if(session.loadingView != null){
			_isUsingGraphics = true;
			
			session.loadingView.TransitionIn(() => {
				base.Begin();
			});
		}
		else{
			base.Begin ();
		}
	}

	public override void Update () {
		base.Update ();
		// The chain queued by Complete advances only here, once per state update.
		_chain.Update();
	}
	
	public override void End () {
		if(_isUsingGraphics){
			session.loadingView.Dispose();
			base.End();
		}
		else{
			base.End ();
		}
	}

	protected override void Complete(){
		if(_isUsingGraphics){
			_chain.AddAction(() => {
				session.loadingView.TransitionOut();
			});
			
			_chain.WaitUntil(() => session.loadingView.state == View.State.HIDING);
			_chain.AddAction(() => base.Complete());
		}
		else{
			base.Complete();
		}
	}
}
