using UnityEngine;
using RenvaTra.ApplicationStates;

/// <summary>
/// The GUI scene with its views, held by the session as its view manager.
/// </summary>
public class GUIDependency : IDependency
{
    public const string SCENE = "GUI";

    ApplicationSession _session;

    public GUIDependency(ApplicationSession pSession)
    {
        _session = pSession;
    }

    public bool isLoaded
    {
        get { return _session.viewmanager != null; }
    }

    public void Load()
    {
        Application.LoadLevelAdditive(SCENE);
    }

    /// <summary>
    /// Once the scene is there, its texts take the session's language and font.
    /// </summary>
    public void Update()
    {
        ViewManager viewmanager = Object.FindObjectOfType<ViewManager>();
        if (viewmanager != null)
        {
            _session.viewmanager = viewmanager;
            _session.RefreshLanguage();
        }
    }
}
