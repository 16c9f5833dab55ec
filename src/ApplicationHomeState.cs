/*
 * Runs the home screen. Begin snaps the arena camera to its home pose, silences the audience,
 * shows the home view and wires its buttons. It also queues a trophy reveal on _chain that waits
 * for the view to report SHOWING, and Update must pump _chain every frame for that reveal to run.
 * Play leads to pack selection. Language swap fades to black, flips the session language and
 * enters a fresh home state so the view is rebuilt in the new language.
 */
using UnityEngine;
using RenvaTra.ApplicationStates;
using RenvaTra.ProgrammableResource;

public class ApplicationHomeState : ApplicationBaseState
{
    public override IDependency[] dependencies
    {
        get
        {
            // A new array is built on each read, holding one entry for each dependency this state
            // lists for the session.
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
        ClearViews();

        session.arena.arenaCamera.ImmidiateToState(ArenaCamera.ArenaCameraTransition.PresentedByToHome);
        GameAudio.AudienceState(GameAudio.VolumeState.OFF);

        HomeView view = session.viewmanager.AddToActiveViews<HomeView>();
        // The icon comes from the first locale setting whose language differs from the current
        // one, which is the language the swap button would switch to.
        view.SetLanguageSprite(PRDatabase.GetFirstAttribute<LocaleSetting>(p => p.language != session.locale.language).sprite);
        view.buttonPlay.onClick = OnClickPlay;
        view.buttonMusic.onClick = OnClickMusic;
        view.buttonLanguageSwap.onClick = OnClickLanguage;

        // The trophy appears only after the view has finished appearing; the action stays queued
        // until Update pumps the chain.
        _chain.WaitUntil(() => view.state == View.State.SHOWING);
        _chain.AddAction(() => session.arena.ShowTrophy(0));
    }

    public override void End()
    {
    }

    void OnClickLanguage(SimpleButton pButton)
    {
        FadeToBlack(() =>
        {
            session.arena.HideTrophy();
            // Toggles between two languages: Chinese goes to English, and any other current
            // language goes to Chinese.
            if (session.locale.language == ApplicationLanguages.Languages.CHINESE)
            {
                session.ChangeLanguage(ApplicationLanguages.Languages.ENGLISH);
            }
            else 
            {
                session.ChangeLanguage(ApplicationLanguages.Languages.CHINESE);
            }
            // A new home state is entered instead of refreshing the view, so Begin runs again and
            // the sprite and texts pick up the new language.
            ChangeState(new ApplicationHomeState());
        });
    }

    void OnClickPlay(SimpleButton pButton)
    {
        ClearViews();

        session.arena.HideDisplayPlayers();

        MusicHandler.SetVolume(0.3f);
        session.arena.HideTrophy(1.5f);
        ChangeState(new ApplicationSelectPackState());
    }

    void OnClickMusic(SimpleButton pButton)
    {
        ApplicationSettings.OpenMusic();
    }
        
    public override void Update()
    {
        _chain.Update();
        // Number keys 1 and 2 show trophy 0 or 1, the down arrow hides it, and Escape quits the
        // application.
        if (Input.GetKeyUp(KeyCode.Alpha1))
        {
            session.arena.ShowTrophy(0);
        }
        if (Input.GetKeyUp(KeyCode.Alpha2))
        {
            session.arena.ShowTrophy(1);
        }
        if (Input.GetKeyUp(KeyCode.DownArrow))
        {
            session.arena.HideTrophy(1.5f);
        }
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
}
