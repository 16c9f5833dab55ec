/*
 * Pack selection screen. Validation binds one row of two pack buttons, the restore button and the
 * labels. Enabling the view fills each button from LevelDatabase by its position, with a localised
 * title and the collected over total stars. A click reaches OnSelectPack as the button's
 * zero-based index, and disabling the view removes the click handlers.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using RenvaTra.ProgrammableResource;
using Hello.Validation;

public class SelectPackView : LocalizedView
{
	public Action<int> OnSelectPack = null;

	private List<PackButton> buttons = null;
	internal SimpleButton buttonHome = null;
	internal SimpleButton buttonRestore = null;
	private tk2dTextMesh buttonRestoreTitle = null;

	private tk2dTextMesh labelHeadline;

	private List<LevelPack> _packs;

	protected override void OnValidateGUIElement(ValidationResultHandler pResultHandler)
	{
		buttonRestore = GetElement<SimpleButton>("*/Button-Restore");
		buttonRestoreTitle = GetElement<tk2dTextMesh>("*/Button-Restore/Title");

		buttonHome = GetElement<SimpleButton>("*/Button Home");

		buttons = new List<PackButton>();

		// One row of two buttons, so button index i is filled from pack index i.
		for (int i = 1; i <= 1; i++)
		{
			for (int j = 1; j <= 2; j++)
			{
				PackButton packButton = GetElement<PackButton>(string.Format("*/PackRow-{0}/PackButton-{1}", i, j));
				buttons.Add(packButton);
			}
		}

		labelHeadline = GetElement<tk2dTextMesh>("*/Headline");
	}

	protected override void OnViewEnabled()
	{
		for (int i = 0; i < buttons.Count; i++)
		{
			var button = buttons[i];
			var pack = LevelDatabase.GetPackByIndex(i);
			button.onClick = OnClickPackButton;
			// Pack keys are one-based, so pack index 0 uses PackSelect/Pack-1.
			var title = GetText(string.Format("PackSelect/Pack-{0}", pack.index+1));
			// Example: a pack with 12 of 48 stars collected shows 12/48.
			var subTitle = string.Format("{0}/{1}", pack.GetCollectedStars(), pack.GetTotalStars());
			button.SetContent(title, subTitle);
			button.SetState(pack.state);
		}
		labelHeadline.text = GetText("PackSelect/Title");
		buttonRestoreTitle.text = GetText("PackSelect/Restore");
	}

	protected override void OnViewDisabled()
	{
		foreach (PackButton packButton in buttons)
		{
			packButton.onClick = null;
		}
	}

	private void OnClickPackButton(SimpleButton pButton)
	{
		OnSelectPack(buttons.FindIndex(p => p == pButton));
	}

	public void SetPacks(List<LevelPack> pPacks)
	{
		_packs = pPacks;
	}

	/// <summary>
	/// Only the restore button is toggled here; the pack buttons stay as they are.
	/// </summary>
	public void ShowButtons()
	{
		buttonRestore.gameObject.SetActive(true);
	}

	public void HideButtons()
	{
		buttonRestore.gameObject.SetActive(false);
	}
}
