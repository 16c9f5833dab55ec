using UnityEngine;
using RenvaTra.ApplicationStates;

/// <summary>
/// A level's scene, whose root is named after it, held by the session as its game runner.
/// </summary>
public class LevelSceneDependency : IDependency
{
    ApplicationSession _session;
    string _sceneID;

    public LevelSceneDependency(ApplicationSession pSession, string pSceneID)
    {
        _session = pSession;
        _sceneID = pSceneID;
    }

    public bool isLoaded
    {
        get { return _session.game != null && _session.game.name == _sceneID; }
    }

    public void Load()
    {
        Application.LoadLevelAdditive(_sceneID);
    }

    public void Update()
    {
        foreach (GameRunner runner in Object.FindObjectsOfType<GameRunner>())
        {
            if (runner.name == _sceneID)
            {
                _session.game = runner;
            }
        }
    }
}
