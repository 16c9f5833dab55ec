/*
 * Binds the home screen's play, music and language swap buttons by path, fills the music button's
 * caption from localized text on enable, and lets the state set the language button's icon.
 */
using Hello.Validation;

public class HomeView : LocalizedView 
{
    private tk2dTextMesh buttonMusicText;

    internal SimpleButton buttonPlay;
    internal ExternalMusicButton buttonMusic;
    internal SimpleButton buttonLanguageSwap;

    protected override void OnValidateGUIElement(ValidationResultHandler pResultHandler)
    {
        buttonPlay = GetElement<SimpleButton>("*/Button Play");

        buttonMusic = GetElement<ExternalMusicButton>("*/Button Music");
        buttonMusicText = GetElement<tk2dTextMesh>("*/Button Music/Content/Text");

        buttonLanguageSwap = GetElement<SimpleButton>("*/Button Language Swap");
    }
  
    protected override void OnViewEnabled()
    {
        buttonMusicText.text = GetText("Shared/Button/Music");

        // Refreshes the music button's visibility each time the view is enabled.
        buttonMusic.UpdateVisability();
    }

    protected override void OnViewDisabled() { }

    /// <summary>
    /// Changes the icon only when the language button carries a tk2dSprite; otherwise the call does
    /// nothing.
    /// </summary>
    public void SetLanguageSprite(IconDefinition pSprite)
    {
        tk2dSprite sprite = buttonLanguageSwap.GetComponent<tk2dSprite>();
        if (sprite != null)
        {
            sprite.SetSprite(pSprite.spriteDefinitionID);
        }
    }
}
