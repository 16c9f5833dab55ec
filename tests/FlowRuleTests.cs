/*
 * Drives the game through the Play helper and checks what the screens show. The first test sets a
 * stored preference between two launches, replays six times, clicks through the popup, and reads
 * the match HUD. The second test skips play: it fills the end view straight from a session for
 * several turn counts and reads that view's banner text and star.
 */
using Hello.Validation;
using RenvaTra.ProgrammableResource;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules of the screens around play: the purchase offer on the sixth fail, and the end screen's
/// feedback.
/// </summary>
public class FlowRuleTests
{
	[Fact]
	public void TheSixthFailWithoutShotsOffersThePurchase()
	{
		Play.Launch();
		PlayerPrefs.SetInt(UnibillStore.CURRENCY_SUPER_SHOT, 1);
		// The second launch keeps the preference set just above, so the game starts with that
		// stored value rather than fresh prefs.
		Play.Launch(pFreshPrefs: false);
		Play.ToLevel(1);
		Play.Kickoff();
		string offer = Play.Replays(6);
		Assert.Contains("Text-Info: \"A super shot scores from anywhere on the pitch. Buy some?\"", offer);
		Assert.Contains("button Button-Cancel", offer);
		string after = Play.Run("click GenericPopupView/Button-OK", "wait 3", "screen");
		Assert.Contains("view MatchHUDView", after);
		Assert.Contains("Button-SuperShot/Text: \"0\"", after);
	}

	[Theory]
	[InlineData(3, "Brilliant! Under the target.", true)]
	[InlineData(5, "Just 1 move over the target!", false)]
	[InlineData(6, "2 moves over the target. Close!", false)]
	[InlineData(9, "5 moves over the target. Look for a shorter way.", false)]
	public void TheEndScreenJudgesTheMovesAgainstTheTarget(int pTurns, string pFeedback, bool pStar)
	{
		Play.Launch();
		var session = Play.Session();
		session.SelectTeam(PRDatabase.GetAttribute<TeamSettings>("Ita"));
		session.ChangeLevel(LevelDatabase.GetLevelByID("PACK1", 1));
		var view = session.viewmanager.GetView<MatchEndView>();
		// The team and level are chosen first, so the view can judge the turn count against the
		// session's current level.
		view.SetContents(session.currentLevel, pTurns, true, false);
		Assert.Equal(pFeedback, ElementPath.Find<tk2dTextMesh>(view, "*/Banner/Moves").text);
		Assert.Equal(pStar, ElementPath.Find<tk2dSprite>(view, "Star").renderer.enabled);
	}
}
