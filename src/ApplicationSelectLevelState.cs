/*
 * Runs level selection for the current pack. Begin sets ambient music, mutes the audience, fills
 * SelectLevelView and wires the level and home callbacks. Picking a level either starts it or,
 * when it is partly locked, first runs the pack purchase. Leaving hides the buttons and goes back
 * to team selection.
 */
using UnityEngine;
using RenvaTra.ProgrammableResource;
using RenvaTra.ApplicationStates;

public class ApplicationSelectLevelState : ApplicationBaseState
{
	private SelectLevelView _view;
	
	public ApplicationSelectLevelState()
	{
	}

	public override IDependency[] dependencies
	{
		get
		{
			return new IDependency[] {new GUIDependency(session), new ArenaSceneDependency(session)};
		}
	}
	
	override public void Begin()
	{
		ClearViews();
		MusicHandler.FadeToState(MusicHandler.MusicState.Ambient, 1f, 0.3f);
		GameAudio.AudienceState(GameAudio.VolumeState.OFF);
		
		_view = session.viewmanager.AddToActiveViews<SelectLevelView>();
		_view.SetContent(session.currentPack);
		_view.OnSelectLevel = delegate(int pIndex) {
			// The view reports a zero-based button index while levels are looked up by one-based
			// ID, so button 0 maps to level 1.
			var level = LevelDatabase.GetLevelByID(session.currentPack.tournamentName, pIndex + 1);
			if (level != null)
			{
				if (session.currentPack.CheckPartlyLocked(level.levelID))
				{
					ClearViews();
					session.store.BuyLevelPack("se.renvatra.findawaysoccer2.levelpack1and2", delegate (bool pSuccess)
					{
						if (pSuccess)
						{
							ChangeLevel(level);
						} else
						{
							// The views were already cleared, so a failed purchase re-enters this
							// state to rebuild the grid.
							ChangeState(new ApplicationSelectLevelState());
						}
					});
				} else
				{
					ChangeLevel(level);
				}
			} else
			{
				Debug.Log(string.Format("No level at index {0}", pIndex));
			}
		};
		_view.buttonHome.onClick = delegate (SimpleButton pButton) {
			GoBack();
		};
		
		_view.ShowButtons();
	}
	
	private void GoBack()
	{
		_view.HideButtons();
		// The 0.1 second delay lets the hide animation start before the state changes.
		_chain.AddDelay(0.1f);
		_chain.AddAction(delegate {
			ChangeState(new ApplicationSelectTeamState());
		});
	}
	
	override public void Update()
	{
		_chain.Update();
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			GoBack();
		}
	}
	
	private void ChangeLevel(LevelSettings pLevel)
	{
		_view.HideButtons();
		session.ChangeLevel(pLevel);
		ClearViews();
		// The match-begin state starts only once the camera reaches the overview.
		session.arena.arenaCamera.TransitionToState(ArenaCamera.ArenaCameraTransition.HomeToOverview, delegate {
			ChangeState(new ApplicationMatchBeginState());
		});
	}
}
