/*
 * Runs a level in play. Begin fades in ambient music and sets the audience to MAX, builds the HUD
 * and starts the session's game with five callbacks: success, failure, turn count, score and
 * whether the HUD may take input. Success leads to the save state, while failure and replay lead
 * to the retry state. Escape and the pause button swap the HUD for a pause view; a non-null
 * _pauseView marks the game as paused, and ResumeGame clears it. Super shots come from the store,
 * with a purchase flow when none are left.
 */
using UnityEngine;
using RenvaTra.ApplicationStates;

public class ApplicationMatchPlayState : ApplicationBaseState
{
    MatchHUDView _hudView;
    MatchPauseView _pauseView;

    public override IDependency[] dependencies
    {
        get
        {
            // The level scene dependency takes the current level's scene ID, so
            // session.currentLevel must be set before this state is entered.
            return new IDependency[]
			{
				new GUIDependency(session),
				new ArenaSceneDependency(session),
                new LevelSceneDependency(session, session.currentLevel.sceneID),
			};
        }
    }

    public override void Begin()
    {
        MusicHandler.FadeToState(MusicHandler.MusicState.Ambient, 1, 0.1f);
        GameAudio.AudienceState(GameAudio.VolumeState.MAX);
        StartGame();
    }

    void StartGame()
    {
        ClearViews();

        _hudView = session.viewmanager.AddToActiveViews<MatchHUDView>();
        _hudView.SetLevel(session.currentLevel);
        _hudView.SetTurns(0);
        _hudView.SetSuperShots(session.store.GetSuperShots(), false);

        _hudView.buttonReplay.onClick = OnClickReplayLevel;
        _hudView.buttonPause.onClick = OnClickPauseLevel;
        _hudView.buttonSuperShot.onClick = OnClickSuperShot;

        // The session drives play from here, and each callback below runs when the game reports
        // that event.
        session.StartGame(OnGameSuccess, OnGameFail, OnGameStep, OnGameScore, OnGameInteraction);
    }

    public override void Update()
    {
        _chain.Update();

        // With a pause view present, Escape resumes if the view is SHOWING and leaves for level
        // select if it is HIDING; without one, Escape pauses.
        if (_pauseView != null)
        {
            if (Input.GetKeyUp(KeyCode.Escape) && _pauseView.state == View.State.HIDING)
            {
                GoToSelectLevel();
            }
            else if (Input.GetKeyUp(KeyCode.Escape) && _pauseView.state == View.State.SHOWING)
            {
                ResumeGame();

            }
        }
        else
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                PauseGame();
            }
        }
    }

    void OnClickSuperShot(SimpleButton pButton)
    {
        // HUD input is switched off and the camera paused before either branch; only the purchase
        // branch turns them back on here, inside its callback.
        HudInteraction(false);
        session.arena.arenaCamera.PauseGame();

        if (session.store.GetSuperShots() > 0)
        {
            // A stored shot is spent in both the store and the running game, and the HUD count is
            // then refreshed from the store.
            session.store.UseSuperShot();
            session.game.UseSuperShot();
            _hudView.SetSuperShots(session.store.GetSuperShots(), false);
        }
        else
        {
            session.store.BuySuperShots((pSuccess) =>
            {
                HudInteraction(true);
                session.arena.arenaCamera.ResumeGame();
                if (pSuccess)
                {
                    // After a successful purchase the HUD is refreshed with the new count and a
                    // true flag, unlike the false passed elsewhere.
                    _hudView.SetSuperShots(session.store.GetSuperShots(), true);
                }
            }, false);
        }
    }

    void OnClickReplayLevel(SimpleButton pButton)
    {
        session.arena.arenaCamera.PauseGame();
        ChangeState(new ApplicationMatchRetryState());
    }

    void OnClickPauseLevel(SimpleButton pButton)
    {
        PauseGame();
    }

    void OnGameSuccess()
    {
        ChangeState(new ApplicationMatchSaveState());
    }

    void OnGameFail()
    {
        ChangeState(new ApplicationMatchRetryState());
    }

    void OnGameStep(int pTurns)
    {
        _hudView.SetTurns(pTurns);
    }

    void OnGameInteraction(bool pValue)
    {
        HudInteraction(pValue);
    }

    /// <summary>
    /// HUD interaction is controlled solely by enabling or disabling the HUD's UI camera.
    /// </summary>
    void HudInteraction(bool pValue)
    {
        _hudView.uiCamera.enabled = pValue;
    }

    void OnGameScore()
    {
        
    }

    void PauseGame()
    {
        session.PauseGame();
        // The HUD is removed while paused, so its buttons are unreachable; ResumeGame adds a new
        // one.
        ClearViews();
        _pauseView = session.viewmanager.AddToActiveViews<MatchPauseView>();
        _pauseView.SetLevel(session.currentLevel);

        // Home leaves for level select, replay restarts through the retry state, and next resumes
        // play.
        _pauseView.buttonHome.onClick = (pButton) =>
        {
            GoToSelectLevel();            
        };
        _pauseView.buttonMusic.onClick = OnClickMusic;
        
        _pauseView.buttonReplay.onClick = (pButton) =>
        {
            ChangeState(new ApplicationMatchRetryState());
        };
        _pauseView.buttonNext.onClick = (pButton) =>
        {
            ResumeGame();
        };
    }

    void GoToSelectLevel()
    {
        Debug.Log("GoToSelectLevel " + _chain.Count);

        // Game teardown, the camera snap and the state change all run inside the fade callback,
        // with 0.14 passed as the fade argument, so the switch happens behind black.
        FadeToBlack(() =>
        {
            session.ClearGame();
            session.arena.arenaCamera.ImmidiateToState(ArenaCamera.ArenaCameraTransition.PresentedByToHome);
            ChangeState(new ApplicationSelectLevelState());
        }, 0.14f);
    }

    void ResumeGame()
    {
        ClearViews();
        _hudView = session.viewmanager.AddToActiveViews<MatchHUDView>();
        session.ResumeGame();
        // Clearing the pause view reference returns Update's Escape handling to the pause branch.
        _pauseView = null;
    }

    void OnClickMusic(SimpleButton pButton)
    {
        ApplicationSettings.OpenMusic();
    }
}
