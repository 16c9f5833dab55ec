using UnityEngine;

/// <summary>
/// A view whose texts come from the current locale; they are set each time the view is shown, so
/// a language change shows on the next appearance.
/// </summary>
public abstract class LocalizedView : View
{
	protected string GetText(string pKey)
	{
		return ApplicationGlobalizer.GetString(pKey);
	}
}
