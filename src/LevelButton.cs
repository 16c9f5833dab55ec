using Hello.Validation;

/// <summary>
/// A level in the level select grid: its number and a sprite for its state. A locked level can not
/// be chosen.
/// </summary>
public class LevelButton : SimpleButton
{
	public void SetState(LevelSettings.State pState)
	{
		isEnabled = pState != LevelSettings.State.LOCKED;
		GetComponent<tk2dSprite>().SetSprite("level_" + pState.ToString().ToLower());
	}

	public void SetText(string pText)
	{
		ElementPath.Find<tk2dTextMesh>(this, "Text").text = pText;
	}
}
