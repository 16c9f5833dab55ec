/*
 * Shows the pre-match screen for the session's current level. It moves on when the player presses
 * continue or when a delay queued on _chain runs out, whichever comes first. If the level has a
 * tutorial, an instruction popup is shown and its continue leads on; otherwise the match starts
 * straight away. Starting means a camera transition into game view, and only when that transition
 * completes does the state change to match play.
 */
using RenvaTra.ApplicationStates;

public class ApplicationMatchBeginState : ApplicationBaseState
{
    public override IDependency[] dependencies
    {
        get
        {
            return new IDependency[]
			{
				new LocaleDependency(session),
				new GUIDependency(session),
				new ArenaSceneDependency(session),
			};
        }
    }

    public override void Begin()
    {
        // Resets the fail counter and clears any previous game before the new level's screen is
        // built.
        session.currentLevelFails = 0;
        session.ClearGame();
        ClearViews();

        MatchStartView matchStartView = session.viewmanager.AddToActiveViews<MatchStartView>();
        matchStartView.SetData(session.currentLevel);
        matchStartView.OnContinue = () => 
        {
            ContinueToTutorialCheck();
        };

        session.currentLevel.SetMaterials(session.isHomeTeam);

        // Clearing first drops anything queued by an earlier state, so only this timed continue
        // remains.
        _chain.Clear();
        _chain.AddDelay(4);
        _chain.AddAction(ContinueToTutorialCheck);
    }

    private void ContinueToTutorialCheck()
    {
        // Clearing the chain cancels the pending timed call, so a button press followed by the
        // timer does not run this twice.
        _chain.Clear();

        if (session.currentLevel.hasTutorial)
        {
            ClearViews();
            GenericPopupView view = session.viewmanager.AddToActiveViews<GenericPopupView>();

            switch (session.currentLevel.tutorial)
            {
                case LevelSettings.Tutorial.PASS:
                    view.ShowInstructions(GenericPopupView.PASS, ContinueToMatch);
                    break;
                case LevelSettings.Tutorial.SHOOT:
                    // This case passes a literal identifier, so the popup's text keys become
                    // Popup/Shoot/Title and Popup/Shoot/Info. No section is registered under it,
                    // so every section stays hidden.
                    view.ShowInstructions("Shoot", ContinueToMatch);
                    break;
                case LevelSettings.Tutorial.TOGGLE:
                    view.ShowInstructions(GenericPopupView.TOGGLE, ContinueToMatch);
                    break;
                case LevelSettings.Tutorial.DRIBBLER:
                    view.ShowInstructions(GenericPopupView.DRIBBLER, ContinueToMatch);
                    break;
                case LevelSettings.Tutorial.BLOCKER:
                    view.ShowInstructions(GenericPopupView.BLOCKER, ContinueToMatch);
                    break;
                case LevelSettings.Tutorial.TURRET:
                    view.ShowInstructions(GenericPopupView.TURRET, ContinueToMatch);
                    break;
            }

        }
        else
        {
            ContinueToMatch();
        }
    }

    void ContinueToMatch()
    {
        ClearViews();
        session.arena.DisplayPlayersSetActive(false);
        // The state change waits for the camera transition's completion callback.
        session.arena.arenaCamera.TransitionToState(ArenaCamera.ArenaCameraTransition.OverviewToGame, () =>
        {
            ChangeState(new ApplicationMatchPlayState());
        });
    }

    public override void Update()
    {
        _chain.Update();
    }
}
