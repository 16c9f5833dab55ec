using UnityEngine;
using RenvaTra.ApplicationStates;

/// <summary>
/// The pack is won: the camera moves from the pitch to the champions' stand, the pack's trophy
/// shows and the crowd cheers. A tap or Escape goes back home.
/// </summary>
public class ApplicationChampionState : ApplicationBaseState
{
    bool _canLeave;

    public override IDependency[] dependencies
    {
        get { return new IDependency[] { new GUIDependency(session), new ArenaSceneDependency(session) }; }
    }

    public override void Begin()
    {
        ClearViews();
        session.arena.arenaCamera.ImmidiateToState(ArenaCamera.ArenaCameraTransition.GameToEnd, () =>
        {
            session.arena.arenaCamera.TransitionToState(ArenaCamera.ArenaCameraTransition.CamEndToChampion, () =>
            {
                session.arena.ShowTrophy(session.currentPack.index);
                GameAudio.Champions();
                MusicHandler.FadeToState(MusicHandler.MusicState.Champion, 1f, 1f);
                GameAudio.AudienceState(GameAudio.VolumeState.MAX);
                _canLeave = true;
            });
        });
    }

    public override void Update()
    {
        _chain.Update();
        if (_canLeave && (Input.GetKeyUp(KeyCode.Escape) || Input.GetMouseButtonUp(0)))
        {
            _canLeave = false;
            FadeToBlack(() =>
            {
                session.arena.HideTrophy(0f);
                session.ClearGame();
                session.arena.arenaCamera.ImmidiateToState(ArenaCamera.ArenaCameraTransition.PresentedByToHome);
                ChangeState(new ApplicationHomeState());
            });
        }
    }
}
