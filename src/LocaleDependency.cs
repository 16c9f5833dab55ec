using RenvaTra.ApplicationStates;

/// <summary>
/// The session's language and its phrases.
/// </summary>
public class LocaleDependency : IDependency
{
    ApplicationSession _session;

    public LocaleDependency(ApplicationSession pSession)
    {
        _session = pSession;
    }

    public bool isLoaded
    {
        get { return _session.locale != null && ApplicationGlobalizer.isReady; }
    }

    public void Load()
    {
        _session.ChangeLanguage(_session.locale != null ? _session.locale.language : ApplicationLanguages.language);
    }

    /// <summary>
    /// Loading is immediate, so a load that did not take is tried again.
    /// </summary>
    public void Update()
    {
        if (!isLoaded)
        {
            Load();
        }
    }
}
