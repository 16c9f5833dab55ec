/*
 * Boot state whose Begin hands control straight to a new ApplicationPreloadState.
 */
using UnityEngine;
using RenvaTra.ApplicationStates;

internal class ApplicationBootState : ApplicationBaseState
{
    public ApplicationBootState()
    {
    }

    public override void Begin()
    {
        ChangeState(new ApplicationPreloadState());
    }
}
