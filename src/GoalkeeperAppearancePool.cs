/*
 * Pool hooks for goalkeeper looks. A returned instance is deactivated and moved under the pool's
 * home object; a fetched one is only reactivated, so the caller sets its parent.
 */
using UnityEngine;
using RenvaTra.ProgrammableResource;
using RenvaTra.InCommon;

public class GoalkeeperAppearancePool : PRPool<GoalkeeperAppearance>
{
	public override void OnReturnedToPool(GoalkeeperAppearance pInstance)
	{
		pInstance.gameObject.SetActive(false);
		pInstance.transform.parent = poolHome.gameObject.transform;
	}

	public override void OnFetchedFromPool(GoalkeeperAppearance pInstance)
	{
		pInstance.gameObject.SetActive(true);
	}
	
    protected override void OnPoolCreated()
    {
	    
    }
}
