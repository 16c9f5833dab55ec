/*
 * Base for application states. It gives empty Begin, End and Update overrides and declares no
 * dependencies. Its helpers work through the shared session's view manager and the string table.
 */
using System;
using UnityEngine;
using RenvaTra.ChainReaction;
using RenvaTra.ApplicationStates;

public class ApplicationBaseState : ApplicationDependencyState
{ 
    public ApplicationSession session;
    protected RenvaTra.ChainReaction.ChainReaction _chain = new RenvaTra.ChainReaction.ChainReaction();

    public override IDependency[] dependencies { get { return new IDependency[0]; } }

    public override void Begin()
    { 
    }

    public override void End()
    {
    }

    public override void Update()
    {
    }

    protected void ClearViews()
    {
        session.viewmanager.RemoveAllActiveViews();
    }

    /// <summary>
    /// Queues four steps in order: clear the views and add the cover-up view, wait until the view
    /// manager is out of its transition, wait pDelay seconds (0.14 by default), then call
    /// pOnComplete.
    /// </summary>
    protected void FadeToBlack(Action pOnComplete, float pDelay = 0.14f)
    {
        _chain.AddAction(() =>
        {
            ClearViews();
            session.viewmanager.AddToActiveViews<CoverUpView>();
        });
        _chain.WaitUntil(() => session.viewmanager.IsInTransition() == false);
        _chain.AddDelay(pDelay);
        _chain.AddAction(pOnComplete);
    }

    protected string GetText(string pKey)
    {
        return ApplicationGlobalizer.GetString(pKey);
    }
}
