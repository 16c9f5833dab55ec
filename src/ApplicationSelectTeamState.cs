/*
 * Runs team selection. It shows SelectTeamView filled with every TeamSettings in PRDatabase,
 * stores the chosen team in the session and moves to level selection. Home or Escape hides the
 * buttons and, after 0.1 seconds on the chain, returns to pack selection.
 */
using UnityEngine;
using RenvaTra.ProgrammableResource;
using RenvaTra.ApplicationStates;

public class ApplicationSelectTeamState : ApplicationBaseState
{
	private SelectTeamView _view;
	
	public ApplicationSelectTeamState()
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
		
		_view = session.viewmanager.AddToActiveViews<SelectTeamView>();
		_view.SetContent(PRDatabase.GetAll<TeamSettings>());
		_view.OnSelectTeam = delegate(TeamSettings pTeam) {
			_view.HideButtons();
			// The team is stored before the state changes, so level selection sees it.
			session.SelectTeam(pTeam);
			ChangeState(new ApplicationSelectLevelState());
		};
		_view.buttonHome.onClick = delegate (SimpleButton pButton) {
			GoBack();
		};
		
		_view.ShowButtons();
	}
	
	private void GoBack()
	{
		_view.HideButtons();
		_chain.AddDelay(0.1f);
		_chain.AddAction(delegate {
			ChangeState(new ApplicationSelectPackState());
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
}
