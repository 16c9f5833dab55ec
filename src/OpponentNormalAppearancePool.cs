/*
 * Pool hooks for normal opponent looks. A returned instance is hidden and parked under the pool's
 * home object; a fetched one is just reactivated, and the caller sets its parent.
 */
using UnityEngine;
using RenvaTra.ProgrammableValidation;
using RenvaTra.ProgrammableResource;
using RenvaTra.InCommon;

public class OpponentNormalAppearancePool : AppearancePool
{
public override void OnReturnedToPool(CharacterAppearance pInstance)
	{
		pInstance.gameObject.SetActive(false);
		pInstance.transform.parent = poolHome.gameObject.transform;
	}

	public override void OnFetchedFromPool(CharacterAppearance pInstance)
	{
		pInstance.gameObject.SetActive(true);
	}
}
