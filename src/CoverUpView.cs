using Hello.Validation;

/// <summary>
/// A black screen laid over everything while the scene behind it changes.
/// </summary>
public class CoverUpView : View
{
	protected override void OnValidateGUIElement(ValidationResultHandler pResultHandler)
	{
	}

	protected override void OnViewEnabled()
	{
	}

	protected override void OnViewDisabled()
	{
	}
}
