/*
 * Holds the pause overlay's home, replay, next and music buttons for the owning state to wire,
 * plus a level label. Enabling the view localises the music label and refreshes the music button.
 */
using UnityEngine;
using Hello.Validation;

public class MatchPauseView : LocalizedView
{
	internal SimpleButton buttonHome;
	internal SimpleButton buttonReplay;
	internal SimpleButton buttonNext;
	internal ExternalMusicButton buttonMusic;

	private tk2dTextMesh _labelLevel;
	private tk2dTextMesh _labelAnthem;

	public MatchPauseView()
	{
	}

	override protected void OnValidateGUIElement(ValidationResultHandler pResultHandler)
	{
		buttonHome = GetElement<SimpleButton>("*/Button Home");
		buttonReplay = GetElement<SimpleButton>("*/Button Replay");
		buttonNext = GetElement<SimpleButton>("*/Button Play");
		buttonMusic = GetElement<ExternalMusicButton>("*/Button Music");

		_labelLevel = GetElement<tk2dTextMesh>("*/Level");
		_labelAnthem = GetElement<tk2dTextMesh>("*/Button Music/Content/Text");
	}
	
	override protected void OnViewEnabled()
	{
		_labelAnthem.text = GetText("Shared/Button/Music");
		buttonMusic.UpdateVisability();
	}
	
	override protected void OnViewDisabled()
	{
	}
	
	public void SetLevel(LevelSettings pLevel)
	{
		// The level ID fills the placeholder of the localised Pause/Level-no text.
		_labelLevel.text = string.Format(GetText("Pause/Level-no"), pLevel.levelID);
	}
}
