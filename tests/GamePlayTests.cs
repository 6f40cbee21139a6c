/*
 * Drives a GameRun through scripts of semicolon-separated commands that press buttons, wait
 * seconds, set fields or call methods on named objects, and checks the lines the game shows.
 * After(command) gives the lines that follow that command, and a count picks its nth use. Screen()
 * is the last screen and Output is all printed text. Each GameRun starts without a save, so the
 * first-run grant of 12000 and zero records hold unless a test adds to them.
 */
using System.Linq;
using Xunit;

/// <summary>What GameController does in GamePlayScene as the start builds it, and the rules it rests on.</summary>
public class GamePlayTests
{
	/// <summary>
	/// Sets the car's speed reading directly; a reading of 90 shows as 288 km/h.
	/// </summary>
	const string Car = "set Car_1(Clone) VehicleParent.velMag ";
	/// <summary>
	/// Reports a jump with its message text and its length in metres.
	/// </summary>
	const string Jump = "GameController UpdateJumpDistance ";

	[Fact]
	public void ARunRotatesItsStartingPointAndMusicFollowsTheCarAndShowsLoadingAndCoins()
	{
		using (GameRun game = new GameRun()) {
			for (int run = 1; run <= 2; run++) {
				// Each run of the same GameRun advances the saved starting point, so the camera
				// starts at x = 0 in the first run and at 1000 in the second, and the music and
				// helicopter set follow as 1 and then 2.
				game.Run("MainMenu FreePlayPressed; wait 0.8; get MainCamera Transform.position; wait 10");
				string[] start = game.After("wait 0.8");
				Assert.Contains("MainCamera Transform.position = (" + (run - 1) * 1000 + ".0, 2.0, -6.0)", game.After("get MainCamera Transform.position"));
				Assert.Contains("sound: music " + run, start);
				Assert.Contains("Car_1(Clone) repaired", start);
				Assert.Contains("LoadingPanel: Loading...", start);
				Assert.Contains("CoinsLabel: 0/355", start);
				// Ten seconds in, the loading panel is gone.
				Assert.DoesNotContain("LoadingPanel: Loading...", game.Screen());
				Assert.Contains("show helis env= " + run, game.Screen());
			}
		}
	}

	[Fact]
	public void TheTimerCountsDownAndAtZeroEndsTheGame()
	{
		using (GameRun game = new GameRun()) {
			game.Run("MainMenu HelicoptersPressed; wait 1");
			// Helicopters mode starts at 2:30 and barrels at 2:00: one second in they read 2:29
			// and 1:59, and 55.5 s into the barrel run 64.5 s remain, shown as 1:04.
			Assert.Contains("TimeLabel: Time: 2:29", game.Screen());
			game.Run("MainMenu BarrelsPressed; wait 1; wait 54.5; wait 65");
			Assert.Contains("TimeLabel: Time: 1:59", game.After("wait 1"));
			Assert.Contains("TimeLabel: Time: 1:04", game.After("wait 54.5"));
			// A further 65 s takes the barrel run past 120 s, so the clock stops at 0:00 and the
			// game-over panel and an interstitial show.
			Assert.Contains("GameOverPanel: Game Over", game.Screen());
			Assert.Contains("TimeLabel: Time: 0:00", game.Screen());
			Assert.Contains("Ad Show Interstial", game.Screen());
			// On Android an ad pauses the game, so each ResumePressed sets the clock running
			// again; game over then also turns touch input off.
			game.Run("MainMenu BarrelsPressed; wait 51; GamePlayClickHandler ResumePressed; wait 46; GamePlayClickHandler ResumePressed; wait 30", "--platform Android");
			Assert.Contains("GameOverPanel: Game Over", game.Screen());
			Assert.Contains("touch input off", game.Screen());
		}
	}

	[Fact]
	public void SpeedBonusesPayOneAReadingAndReArmBelow150AndTheBestSpeedIsSaved()
	{
		using (GameRun game = new GameRun()) {
			// Reading 90 pays the speed bonus and 80 the double bonus. Reading 50 and the second
			// 80 pay nothing, since 50 stays above 150 km/h. Only 40 drops below that re-arm line,
			// so 57 pays again, for 100 + 200 + 100 = 400 cash.
			game.Run("MainMenu FreePlayPressed; wait 1; " + Car + "90; " + Car + "80; " + Car + "50; " + Car + "80; " + Car + "40; " + Car + "57; "
				+ "key Escape; CarSelection CarStatsPressed");
			Assert.Contains("SpeedLabel: 288 km/h", game.After(Car + "90"));
			Assert.Contains("BonusCashLabel: +$ 100 / Speed Bonus", game.After(Car + "90"));
			Assert.Contains("BonusCashLabel: +$ 200 / Double Speed Bonus", game.After(Car + "80"));
			Assert.DoesNotContain("sound: speed bonus", game.After(Car + "80", 2));
			Assert.Contains("BonusCashLabel: +$ 100 / Speed Bonus", game.After(Car + "57"));
			Assert.Contains("CashLabel: $ 400", game.After(Car + "57"));
			// The best reading, 288 km/h, is kept in the car's saved stats.
			Assert.Contains("TopSpeed: Top Speed: 288 km/h", game.Screen());
		}
	}

	[Fact]
	public void JumpsPayTheirBonusesAndFlipTiersWhenTheMessageHides()
	{
		using (GameRun game = new GameRun()) {
			string hide = "GameController HideMessageLabel; ";
			// The 200 m jump 0.4 s in shows no message and is not taken as a record, so the later
			// 160 m jump is announced as the record.
			game.Run("MainMenu FreePlayPressed; wait 0.4; " + Jump + "\"Jump 200 m\" 200; wait 1; "
				+ Jump + "\"Jump 160 m\" 160; GameController ShowFlipMessage \"Front Flip\" 1; GameController ShowFlipMessage \"Front Flip\" 2; " + hide
				+ Jump + "\"Jump 105 m\" 105; GameController ShowFlipMessage \"Front Flip\" 3; GameController ShowFlipMessage \"Back Flip\" 1; " + hide
				+ Jump + "\"Jump 30 m\" 30; GameController ShowFlipMessage \"Back Flip\" 5; " + hide
				+ "GameController ResetJumpNotification; " + Jump + "\"Jump 170 m\" 170");
			Assert.DoesNotContain(game.After(Jump + "\"Jump 200 m\" 200"), l => l.StartsWith("MsgLabel"));
			string[] first = game.After(Jump + "\"Jump 160 m\" 160");
			Assert.Contains("MsgLabel: Jump 160 m", first);
			Assert.Contains("AchLabel: Record Jump", first);
			Assert.Contains("sound: jump 150 m", first);
			Assert.Contains("CashLabel: $ 150", first);
			Assert.Contains("sound: car flip", game.After("GameController ShowFlipMessage \"Front Flip\" 1"));
			Assert.DoesNotContain("sound: car flip", game.After("GameController ShowFlipMessage \"Front Flip\" 2"));
			// Jump and flip payouts are added only when HideMessageLabel runs, so each payout is
			// looked up after the nth hide.
			Assert.Contains("BonusCashLabel: +$ 164", game.After("GameController HideMessageLabel"));
			string[] second = game.After(Jump + "\"Jump 105 m\" 105");
			Assert.Contains("BonusCashLabel: +$ 50 / Jump Bonus", second);
			// 105 m is under the 160 m record, so it pays the $50 jump bonus and plays no record
			// sound.
			Assert.DoesNotContain("sound: record jump", second);
			Assert.Contains("BonusCashLabel: +$ 240", game.After("GameController HideMessageLabel", 2));
			Assert.Contains("BonusCashLabel: +$ 1012", game.After("GameController HideMessageLabel", 3));
			// The record sound for 170 m comes only after ResetJumpNotification.
			Assert.Contains("sound: record jump", game.Screen());
		}
	}

	[Fact]
	public void ADriftShowsItsRecordAndPaysTenAFullTenMetres()
	{
		using (GameRun game = new GameRun()) {
			game.Run("MainMenu FreePlayPressed; wait 1; GameController ShowDriftMessage \"Drift 87 m\" 87; GameController HideMessageLabel; "
				+ "GameController ShowDriftMessage \"Drift 90 m\" 90; GameController ResetDriftNotification; GameController ShowDriftMessage \"Drift 95 m\" 95");
			Assert.Contains("AchLabel: Record Drift", game.After("GameController ShowDriftMessage \"Drift 87 m\" 87"));
			// An 87 m drift pays 80, ten for each full ten metres: 8 × 10.
			Assert.Contains("BonusCashLabel: +$ 80", game.After("GameController HideMessageLabel"));
			// 90 m follows without ResetDriftNotification and gets no record sound; after the
			// reset, 95 m does.
			Assert.DoesNotContain("sound: record drift", game.After("GameController ShowDriftMessage \"Drift 90 m\" 90"));
			Assert.Contains("sound: record drift", game.Screen());
		}
	}

	[Fact]
	public void AModesScoreSoundsEachTimeAndVictoryOnlyPastTheSavedRecord()
	{
		using (GameRun game = new GameRun()) {
			string hit = "LandingTrigger OnTriggerEnter Barrel_03";
			// Quit saves this run's score, so in the second run the same single hit only equals
			// the record and no victory sound plays.
			game.Run("MainMenu BarrelsPressed; wait 1; " + hit + "; quit");
			Assert.Contains("sound: objective complete", game.After(hit));
			Assert.Contains("sound: victory", game.After(hit));
			game.Run("MainMenu BarrelsPressed; wait 1; " + hit);
			Assert.Contains("sound: objective complete", game.After(hit));
			Assert.DoesNotContain("sound: victory", game.After(hit));
			game.Run("MainMenu ScorePressed; wait 1; LandingTrigger OnTriggerEnter Loot");
			Assert.Contains("sound: objective complete", game.Screen());
		}
	}

	[Fact]
	public void PauseStopsTimeAndBlocksRepairAndResetUntilResumed()
	{
		using (GameRun game = new GameRun()) {
			string[] buttons = { "PausePressed", "RepairPressed", "ResetPressed", "ResumePressed", "RepairPressed", "RepairPressed", "ResetPressed" };
			game.Run("MainMenu BarrelsPressed; wait 1; " + string.Join("; ", buttons.Select(b => "GamePlayClickHandler " + b)) + "; wait 1");
			string[] paused = game.After("GamePlayClickHandler PausePressed");
			Assert.Contains("PausePanel: Paused", paused);
			Assert.Contains("TimeLabel: Time: 1:59", game.After("GamePlayClickHandler ResumePressed"));
			// Repair and reset pressed while paused do nothing.
			Assert.DoesNotContain(game.After("GamePlayClickHandler RepairPressed"), l => l.Contains("repair"));
			Assert.DoesNotContain("Car_1(Clone) set upright", game.After("GamePlayClickHandler ResetPressed"));
			// After resuming, the repair sounds alternate their clip: 1 then 2.
			Assert.Contains("sound: repair 1", game.After("GamePlayClickHandler RepairPressed", 2));
			Assert.Contains("sound: repair 2", game.After("GamePlayClickHandler RepairPressed", 3));
			Assert.Contains("Car_1(Clone) set upright", game.After("GamePlayClickHandler ResetPressed", 2));
			// One second after resuming, the clock moves from 1:59 to 1:58.
			Assert.Contains("TimeLabel: Time: 1:58", game.Screen());
		}
	}

	[Fact]
	public void RestartReloadsTheSceneWithTheCoinCountResetAndQuitGoesToCarSelection()
	{
		using (GameRun game = new GameRun()) {
			game.Run("MainMenu FreePlayPressed; wait 1; LandingTrigger OnTriggerEnter Coin1; GamePlayClickHandler RestartPressed; GamePlayClickHandler QuitPressed");
			Assert.Contains("CoinsLabel: 1/355", game.After("LandingTrigger OnTriggerEnter Coin1"));
			Assert.Contains("-- GamePlayScene --", game.After("GamePlayClickHandler RestartPressed"));
			// Restart reloads the scene, but the collected coin stays counted because coin flags
			// are saved.
			Assert.Contains("CoinsLabel: 1/355", game.After("GamePlayClickHandler RestartPressed"));
			Assert.Contains("-- CarSelectionScene --", game.Screen());
		}
	}

	[Fact]
	public void LightsSwitchTheCarsAndTheLampsButAHitLampStaysDark()
	{
		using (GameRun game = new GameRun()) {
			game.Run("MainMenu FreePlayPressed; wait 1; GameController LightsOn; GameController LightsOff; "
				+ "LandingTrigger OnTriggerEnter LampPost; GameController LightsOn");
			Assert.Contains("Lights: on", game.After("GameController LightsOn"));
			Assert.Contains("LampLight: lit", game.After("GameController LightsOn"));
			Assert.DoesNotContain("Lights: on", game.After("GameController LightsOff"));
			Assert.DoesNotContain("LampLight: lit", game.After("GameController LightsOff"));
			Assert.Contains("Lights: on", game.Screen());
			Assert.DoesNotContain("LampLight: lit", game.Screen());
		}
	}

	[Fact]
	public void TailLightsTakeTheNormalTextureOnAccelerationAndTheBrakeTextureOnlyAfterIt()
	{
		const string Texture = "get TailLights MeshRenderer.material.mainTexture";
		using (GameRun game = new GameRun()) {
			game.Run("MainMenu FreePlayPressed; wait 1; Car_1(Clone) SetBrakeShader; " + Texture + "; Car_1(Clone) SetAccelerationShader; "
				+ Texture + "; Car_1(Clone) SetBrakeShader; " + Texture + "; Car_1(Clone) SetBrakeShader; " + Texture);
			string shown = "TailLights MeshRenderer.material.mainTexture = ";
			// The bare prefix matches an empty texture: braking before any acceleration changes
			// nothing.
			Assert.Contains(shown, game.After(Texture, 1));
			Assert.Contains(shown + "tail lights normal", game.After(Texture, 2));
			Assert.Contains(shown + "tail lights brake", game.After(Texture, 3));
			Assert.Contains(shown + "tail lights brake", game.After(Texture, 4));
		}
	}

	[Fact]
	public void AnAdIsAnnouncedThenShownAndPausesTheGameOnAPhone()
	{
		using (GameRun game = new GameRun()) {
			game.Run("MainMenu FreePlayPressed; wait 45.5; wait 5; GamePlayClickHandler ResumePressed; GamePlayClickHandler MoreGamesPressed", "--platform Android");
			// On a phone the ad is announced 45.5 s in and shown 5 s later, pausing the game until
			// ResumePressed.
			Assert.Contains("AdLabel: Ad will be shown in / 5 seconds", game.After("wait 45.5"));
			Assert.Contains("interstitial: show", game.After("wait 5"));
			Assert.Contains("PausePanel: Paused", game.After("wait 5"));
			// MoreGamesPressed shows the interstitial again without pausing.
			Assert.Contains("interstitial: show", game.Screen());
			Assert.DoesNotContain("PausePanel: Paused", game.Screen());
		}
	}

	[Fact]
	public void AircraftLaunchOnTimeAndAHitPaysOnceAndScoresInItsMode()
	{
		using (GameRun game = new GameRun()) {
			string hit = "LandingTrigger OnTriggerEnter Helicopter_2";
			game.Run("MainMenu HelicoptersPressed; wait 10.5; " + hit + "; " + hit + "; wait 10");
			string[] launch = game.After("wait 10.5");
			// By 10.5 s four helicopters have launched, each with its own sound.
			Assert.Equal(4, launch.Count(l => l == "sound: helicopter"));
			Assert.Contains("HeliLabel: Helicopters", launch);
			string[] first = game.After(hit);
			Assert.Contains("BonusCashLabel: +$ 500 / Wow!  You nailed it!", first);
			Assert.Contains("sound: helicopter hit", first);
			Assert.Contains("sound: objective complete", first);
			Assert.Contains("Explosion: boom", first);
			// A second hit on the same helicopter adds nothing: cash stays $500 and no hit sound
			// plays.
			Assert.Contains("CashLabel: $ 500", game.After(hit, 2));
			Assert.DoesNotContain("sound: helicopter hit", game.After(hit, 2));
			Assert.Contains("HeliLabel: Planes", game.Screen());
			game.Run("MainMenu PlanesPressed; wait 20.5; LandingTrigger OnTriggerEnter Plane_1");
			Assert.Contains("sound: objective complete", game.Screen());
		}
	}

	[Fact]
	public void WhatARunDroveJumpedDriftedAndEarnedIsAddedToTheTotals()
	{
		using (GameRun game = new GameRun()) {
			game.Run("MainMenu FreePlayPressed; wait 1.5; " + Jump + "\"Jump 120 m\" 120; GameController HideMessageLabel; "
				+ "GameController ShowDriftMessage \"Drift 50 m\" 50; GameController HideMessageLabel; " + Car + "40; wait 30; "
				+ "key Escape; CarSelection TotalStatsPressed");
			string[] stats = game.Screen();
			// A speed reading of 40 held through the 30 s wait matches the 1.2 km travelled.
			Assert.Contains("TotalDistance: Distance Travelled: 1.2 km", stats);
			Assert.Contains("BestJump: Best Jump: 120 m", stats);
			Assert.Contains("TotalJump: Total Jump: 120 m", stats);
			Assert.Contains("BestDrift: Best Drift: 50 m", stats);
			Assert.Contains("TotalDrift: Total Drift: 50 m", stats);
			// Earned equals available because nothing was spent: the 12000 first-run grant plus
			// this run's payouts.
			Assert.Contains("CashEarned: Cash Earned: $12148", stats);
			Assert.Contains("CashAvailable: Cash Available: $12148", stats);
		}
	}
}
