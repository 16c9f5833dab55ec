/*
 * Base pool of CharacterAppearance objects that the opponent appearance pools derive from. They
 * override the fetch and return hooks, and pool creation needs no extra setup.
 */
using System;
using UnityEngine;
using RenvaTra.ProgrammableValidation;
using RenvaTra.ProgrammableResource;
using RenvaTra.InCommon;

public class AppearancePool : PRPool<CharacterAppearance>
{
	public override void OnReturnedToPool(CharacterAppearance pInstance)
	{
		throw new System.NullReferenceException("not implemented");
	}

	public override void OnFetchedFromPool(CharacterAppearance pInstance)
	{
		throw new System.NullReferenceException("not implemented");
	}
	
    protected override void OnPoolCreated()
    {
	    
    }
}
