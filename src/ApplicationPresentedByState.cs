/*
 * Plays the intro screen: it starts the intro music and shows PresentedByView, then uses the
 * shared chain to wait for the view manager to finish its transition. After a further half second
 * it clears the views.
 */
using UnityEngine;
using RenvaTra.ChainReaction;
using RenvaTra.ProgrammableResource;
using RenvaTra.ApplicationStates;

public class ApplicationPresentedByState : ApplicationBaseState
{
	public ApplicationPresentedByState()
	{
	}

	public override IDependency[] dependencies
	{
		get
		{
			return new IDependency[] { new LocaleDependency(session), new GUIDependency(session), new ArenaSceneDependency(session) };
		}
	}

	override public void Begin()
	{
		ClearViews();
		MusicHandler.StartMusic(MusicHandler.MusicState.Intro);
		session.viewmanager.AddToActiveViews<PresentedByView>();
		_chain.WaitUntil(delegate {
			return session.viewmanager.IsInTransition() == false;
		});
		_chain.AddDelay(0.5f);
		_chain.AddAction(delegate {
			ClearViews();
			// The players are shown before the camera moves, so they are in view during the move
			// to home; the home state starts only when the camera transition callback fires.
			session.arena.ShowDisplayPlayers();
			session.arena.arenaCamera.TransitionToState(ArenaCamera.ArenaCameraTransition.PresentedByToHome, delegate {
				ChangeState(new ApplicationHomeState());
			});
		});
	}
	
	override public void Update()
	{
		_chain.Update();
	}
}
