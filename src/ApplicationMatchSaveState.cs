/*
 * Saves the session, then moves straight on to the match end screen.
 */
using UnityEngine;

internal class ApplicationMatchSaveState : ApplicationBaseState
{
	public ApplicationMatchSaveState()
	{
	}

	override public void Begin()
	{
		session.Save();
		ChangeState(new ApplicationMatchEndState());
	}	
}
