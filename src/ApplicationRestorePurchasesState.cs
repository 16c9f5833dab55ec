/*
 * Asks the store to restore purchases. When the callback fires, it refreshes the store on success
 * or logs a warning, and in both cases returns to pack selection.
 */
using UnityEngine;
using RenvaTra.ApplicationStates;

public class ApplicationRestorePurchasesState : ApplicationBaseState
{
	public ApplicationRestorePurchasesState()
	{
	}

	override public void Begin()
	{
		ClearViews();
		session.store.Restore(OnRestoreCallback);
	}

	public override void End()
	{
	}

	private void OnRestoreCallback(bool pSuccess)
	{
		if (pSuccess)
		{
			session.store.Refresh();
		} else
		{
			Debug.LogWarning("Could not restore");
		}
		ChangeState(new ApplicationSelectPackState());
	}
}
