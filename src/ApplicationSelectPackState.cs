/*
 * Runs the pack selection screen. Begin lists every pack from LevelDatabase; picking one shows its
 * arena, stores it as session.currentPack and moves to team selection. The home button and Escape
 * return to the home state after a short delay on _chain, which Update pumps. Restore asks the
 * store to restore purchases and then always moves to the refresh pack state. The view's extra
 * buttons show only while pack index 1 is not unlocked.
 */
using System;
using RenvaTra.ApplicationStates;

public class ApplicationSelectPackState : ApplicationBaseState
{
    SelectPackView _view;

    public override IDependency[] dependencies
    {
        get
        {
            return new IDependency[]
			{
				new GUIDependency(session),
				new ArenaSceneDependency(session),
				new LocaleDependency(session),
			};
        }
    }

    public override void Begin()
    {
        ClearViews();

        MusicHandler.FadeToState(MusicHandler.MusicState.Ambient, 1, 0.3f);
        GameAudio.AudienceState(GameAudio.VolumeState.OFF);

        _view = session.viewmanager.AddToActiveViews<SelectPackView>();
        _view.SetPacks(LevelDatabase.GetPacks());

        _view.OnSelectPack = (pIndex) =>
        {
            LevelPack pack = LevelDatabase.GetPackByIndex(pIndex);
            if (pack != null)
            {
                // All four listed states lead on the same way, so a locked pack opens too; any
                // other state value does nothing.
                switch(pack.state)
                {
                    case LevelPack.State.LOCKED:
                    case LevelPack.State.UNLOCKED:
                    case LevelPack.State.COMPLETED:
                    case LevelPack.State.PARTLY_UNLOCKED:
                        session.arena.ShowArena(pack.index);
                        session.currentPack = pack;
                        ChangeState(new ApplicationSelectTeamState());
                    break;
                }
            }
            else
            {
                // An index with no pack throws instead of staying on this screen.
                throw new Exception(String.Format("Could not find pack with index {0}", pIndex));
            }
        };

        _view.buttonHome.onClick = (pButton) =>
        {
            GotoPrev();
        };

        _view.buttonRestore.onClick = (pButton) =>
        {
            ClearViews();
            // Views are cleared first, and whatever the result, the state moves on to refreshing
            // the packs.
            session.store.Restore((pSuccess) =>
            {
                if (pSuccess)
                    UnityEngine.Debug.Log("Restore success");
                else
                    UnityEngine.Debug.Log("Restore failed");

                ChangeState(new ApplicationRefreshPackState());
            });
        };

        if (LevelDatabase.GetPackByIndex(1).isUnlocked)
        {
            _view.HideButtons();
        }
        else
        {
            _view.ShowButtons();
        }
    }

    void GotoPrev()
    {
        // Leaving waits 0.1 on the chain after the display players are shown, before the state
        // changes to home.
        _view.HideButtons();
        session.arena.ShowDisplayPlayers();
        _chain.AddDelay(0.1f);
        _chain.AddAction(() => ChangeState(new ApplicationHomeState()));
    }

    public override void Update()
    {
        _chain.Update();
        if (UnityEngine.Input.GetKeyUp(UnityEngine.KeyCode.Escape))
        {
            GotoPrev();
        }
    }

    void BuyPack()
    {
        ClearViews();

        // On success pack index 1 becomes the current pack and its arena is shown before team
        // selection; on failure this state is entered again to rebuild the screen.
        session.store.BuyLevelPack("se.renvatra.findawaysoccer2.levelpack1and2", (pSuccess) =>
        {
            if (pSuccess)
            {
                session.currentPack = LevelDatabase.GetPackByIndex(1);
                session.arena.ShowArena(session.currentPack.index);
                ChangeState(new ApplicationSelectTeamState());

            }
            else
            {
                ChangeState(new ApplicationSelectPackState());
            }
        });
    }
}
