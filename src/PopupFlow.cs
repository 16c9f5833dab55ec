/*
 * Carries a popup's identifier, texts and the continue and cancel callbacks that a popup view is
 * filled with.
 */
using System;
using UnityEngine;

public class PopupFlow 
{
	public string identifier;
	public string title = string.Empty;
	public string info = string.Empty;
	public string extra = string.Empty;
	public System.Action OnContinue;
	public System.Action OnCancel;
}
