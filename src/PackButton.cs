using Hello.Validation;

/// <summary>
/// A level pack: its title, its stars and a sprite for its state.
/// </summary>
public class PackButton : SimpleButton
{
	public void SetContent(string pTitle, string pSubTitle)
	{
		ElementPath.Find<tk2dTextMesh>(this, "Title").text = pTitle;
		ElementPath.Find<tk2dTextMesh>(this, "SubTitle").text = pSubTitle;
	}

	public void SetState(LevelPack.State pState)
	{
		GetComponent<tk2dSprite>().SetSprite("pack_" + pState.ToString().ToLower());
	}
}
