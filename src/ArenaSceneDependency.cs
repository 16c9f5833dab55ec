using UnityEngine;
using RenvaTra.ApplicationStates;

/// <summary>
/// The arena scene, held by the session once its arena has found its camera.
/// </summary>
public class ArenaSceneDependency : IDependency
{
    public const string SCENE = "Arena";

    ApplicationSession _session;

    public ArenaSceneDependency(ApplicationSession pSession)
    {
        _session = pSession;
    }

    public bool isLoaded
    {
        get { return _session.arena != null; }
    }

    public void Load()
    {
        Application.LoadLevelAdditive(SCENE);
    }

    public void Update()
    {
        Arena arena = Object.FindObjectOfType<Arena>();
        if (arena != null && arena.arenaCamera != null)
        {
            _session.arena = arena;
        }
    }
}
