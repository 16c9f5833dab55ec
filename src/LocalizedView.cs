using UnityEngine;

/// <summary>
/// A view whose texts come from the current locale. They are set each time the view is shown, and
/// again when a language is loaded while the view shows.
/// </summary>
public abstract class LocalizedView : View
{
	private bool _listening;

	protected string GetText(string pKey)
	{
		return ApplicationGlobalizer.GetString(pKey);
	}

	protected override void Update()
	{
		if (!_listening)
		{
			_listening = true;
			ApplicationGlobalizer.OnReady += OnLanguageLoaded;
		}
		base.Update();
	}

	private void OnLanguageLoaded()
	{
		if (this != null && gameObject.activeInHierarchy && camera.enabled)
		{
			OnViewEnabled();
		}
	}
}
