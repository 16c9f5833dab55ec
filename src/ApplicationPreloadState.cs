using UnityEngine;

/// <summary>
/// Hands the boot scene's loading view to the session, hidden, so the loads that follow show it,
/// and goes on to the presented-by screen.
/// </summary>
public class ApplicationPreloadState : ApplicationBaseState
{
    public override void Begin()
    {
        LoadingView view = Object.FindObjectOfType<LoadingView>();
        if (view != null)
        {
            view.Hide();
            session.loadingView = view;
        }
        ChangeState(new ApplicationPresentedByState());
    }
}
