/*
 * Store state entered after failed initialisation; its Begin does nothing.
 */
using UnityEngine;

class StoreErrorState : StoreBaseState
{
	public override void Begin()
	{
		
	}
}
