/*
 * Plays the practice round on Android, where ads pause the game so a ResumePressed follows each
 * later wait, and checks that free play starts none of the round's rain, fire rain or chase car.
 */
using Xunit;

/// <summary>The practice round of ActionsController, chosen on the main menu.</summary>
public class PracticeTests
{
	[Fact]
	public void ThePracticeRoundRunsItsStepsAndEndsWithTheFinalAd()
	{
		using (GameRun game = new GameRun()) {
			string resume = "GamePlayClickHandler ResumePressed; ";
			// The waits add up to 8, 20, 47, 57, 82, 107 and 127 s: rain and fire rain are on by 8
			// s, the chase car replaces fire rain by 20 s, and the round ends by 127 s.
			game.Run("MainMenu PracticePressed; wait 8; wait 12; wait 27; " + resume + "wait 10; " + resume + "wait 25; " + resume + "wait 25; " + resume
				+ "wait 20; " + resume + "wait 1", "--platform Android");
			Assert.Contains("HeavyRain: rain", game.After("wait 8"));
			Assert.Contains("FireRain: fire rain", game.After("wait 8"));
			Assert.Contains("ChaseCar: chasing", game.After("wait 12"));
			Assert.DoesNotContain("FireRain: fire rain", game.After("wait 12"));
			string[] end = game.After("wait 20");
			Assert.Contains("interstitial: hide", end);
			Assert.Contains("sound: victory", end);
			Assert.Contains("HeliLabel: Practice Round Complete!", end);
			Assert.DoesNotContain("ChaseCar: chasing", end);
		}
	}

	[Fact]
	public void NoOtherModeRunsTheRound()
	{
		using (GameRun game = new GameRun()) {
			game.Run("MainMenu FreePlayPressed; wait 8; wait 10", "--platform Android");
			Assert.DoesNotContain(game.Output.Split('\n'), l => l.StartsWith("FireRain") || l.StartsWith("ChaseCar") || l.StartsWith("HeavyRain"));
		}
	}
}
