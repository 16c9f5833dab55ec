using Hello.Validation;

/// <summary>
/// A team in the team select grid, shown by its flag.
/// </summary>
public class TeamFlagButton : SimpleButton
{
	public void SetContent(IconDefinition pFlag)
	{
		pFlag.Apply(ElementPath.Find<tk2dSprite>(this, "Flag"));
	}
}
