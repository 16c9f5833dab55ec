/*
 * Drives a reusable popup with title, info and extra text, a continue and a cancel button, and
 * named sections of which at most one is visible. OnValidateGUIElement finds the elements by path
 * and registers the sections under the string constants. SetContent fills the texts, stores the
 * callbacks and shows the section matching the flow's identifier. A button is active only when its
 * callback is set, with handlers attached on enable and detached on disable, and ShowInstructions
 * builds such a flow from localized text keyed by the identifier.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Hello.Validation;
using RenvaTra.ProgrammableResource;

public class GenericPopupView : LocalizedView
{
    public const string BLOCKER = "Blocker";
    public const string DRIBBLER = "Dribbler";
    public const string TURRET = "Turret";
    public const string SUPERSHOT = "SuperShot";
    public const string PACK = "Pack";

    public const string ERROR = "Error";
    public const string PASS = "Pass";
    public const string TOGGLE = "Toggle";
    public const string STANDARD = "Standard";

    internal SimpleButton buttonContinue;
    internal SimpleButton buttonCancel;

    tk2dTextMesh _labelTitle;
    tk2dTextMesh _labelInfo;
    tk2dTextMesh _labelExtra;

    Action OnContinue;
    Action OnCancel;

    Dictionary<string,Transform> _sections;

    protected override void OnValidateGUIElement(ValidationResultHandler pResultHandler)
    {
        buttonContinue = GetElement<SimpleButton>("*/Button-OK");
        buttonCancel = GetElement<SimpleButton>("*/Button-Cancel");

        _labelTitle = GetElement<tk2dTextMesh>("*/Text-Title");
        _labelInfo = GetElement<tk2dTextMesh>("*/Text-Info");
        _labelExtra = GetElement<tk2dTextMesh>("*/Text-Extra");

        // Eight sections are registered; ERROR and any other identifier outside these keys match
        // none of them.
        _sections = new Dictionary<string, Transform>();
        _sections[BLOCKER] = GetElement<Transform>("*/Sections/Blocker");
        _sections[DRIBBLER] = GetElement<Transform>("*/Sections/Dribbler");
        _sections[TURRET] = GetElement<Transform>("*/Sections/Turret");
        _sections[PACK] = GetElement<Transform>("*/Sections/Pack");
        _sections[SUPERSHOT] = GetElement<Transform>("*/Sections/SuperShot");
        _sections[PASS] = GetElement<Transform>("*/Sections/Pass");
        _sections[TOGGLE] = GetElement<Transform>("*/Sections/Toggle");
        _sections[STANDARD] = GetElement<Transform>("*/Sections/Standard");
    }

    protected override void OnViewEnabled()
    {
        buttonContinue.onClick = OnClickContinue;
        buttonCancel.onClick = OnClickCancel;
    }

    protected override void OnViewDisabled()
    {
        buttonContinue.onClick = null;
        buttonCancel.onClick = null;
        buttonCancel.Reset();
        buttonContinue.Reset();
    }

    public void SetContent(PopupFlow pFlow)
    {
        _labelTitle.text = pFlow.title;
        _labelInfo.text = pFlow.info;
        _labelExtra.text = pFlow.extra;

        OnContinue = pFlow.OnContinue;
        OnCancel = pFlow.OnCancel;

        // A button whose callback is null is hidden, so its click handler never runs for a missing
        // action.
        buttonContinue.gameObject.SetActive(pFlow.OnContinue != null);
        buttonCancel.gameObject.SetActive(pFlow.OnCancel != null);

        ShowSection(pFlow.identifier);
    }

    void ShowSection(string pKey)
    {
        // Every section is hidden first so the previous popup's section does not linger, and then
        // the matching one, if any, is shown.
        foreach(var kvp in _sections)
        {
            kvp.Value.gameObject.SetActive(false);
        }

        if (_sections.ContainsKey(pKey))
        {
            _sections[pKey].gameObject.SetActive(true);
        }
    }

    void OnClickContinue(SimpleButton pButton)
    {
        OnContinue();
    }

    void OnClickCancel(SimpleButton pButton)
    {
        OnCancel();
    }

    /// <summary>
    /// Builds a flow with no cancel callback, so only continue is shown; for PASS the title key
    /// becomes Popup/Pass/Title.
    /// </summary>
    public void ShowInstructions(string pIdentifier, Action pOnContinue)
    {
        PopupFlow flow = new PopupFlow()
        {
            identifier = pIdentifier,
            title = GetText(string.Format("Popup/{0}/Title", pIdentifier)),
            info = GetText(string.Format("Popup/{0}/Info", pIdentifier)),
            extra = string.Empty,
            OnContinue = pOnContinue,
        };
        SetContent(flow);
    }
}
