/*
 * A returned appearance is deactivated and parented under the pool home; a fetched one is only
 * reactivated and keeps its parent.
 */
using UnityEngine;




public class PlayerDribblerAppearancePool : AppearancePool {

	public PlayerDribblerAppearancePool()
	{
	}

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
