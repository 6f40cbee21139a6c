/*
 * Walks the main menu and car selection through GameRun command scripts and checks the screen each
 * command leaves. Screens() starts with the opening screen and adds one for each command run, so
 * an index counts commands. Tests reach car selection by starting free play and pressing Escape.
 * Every GameRun begins with the 12000 first-run grant, which sets the cash figures below.
 */
using System.Linq;
using Xunit;

/// <summary>The main menu and car selection, driven through the console as a user would.</summary>
public class MenuTests
{
	/// <summary>
	/// These three commands leave three screens after the opening one, so Skip(3) below puts the
	/// screen after Escape first.
	/// </summary>
	const string ToCarSelection = "MainMenu FreePlayPressed; wait 1; key Escape; ";

	[Fact]
	public void AModeButtonClicksShowsLoadingAndLoadsGamePlayInThatMode()
	{
		using (GameRun game = new GameRun()) {
			game.Run("MainMenu FreePlayPressed; wait 0.5");
			string[][] screens = game.Screens();
			Assert.Contains("sound: click", screens[1]);
			Assert.Contains("LoadingText: Loading...", screens[1]);
			Assert.Contains("-- GamePlayScene --", screens[2]);
			Assert.DoesNotContain(screens[2], l => l.StartsWith("TimeLabel"));
		}
	}

	[Fact]
	public void EscapeOnTheMainMenuQuits()
	{
		using (GameRun game = new GameRun()) {
			game.Run("key Escape; MainMenu FreePlayPressed");
			// Escape quits, so the later command never runs and only the opening screen and
			// Escape's screen are recorded.
			Assert.Equal(2, game.Screens().Length);
			Assert.DoesNotContain(game.Screen(), l => l.StartsWith("-- "));
		}
	}

	[Fact]
	public void BrowsingShowsEachCarsStateAndDriveOnlyForAnUnlockedCar()
	{
		using (GameRun game = new GameRun()) {
			game.Run(ToCarSelection + "CarSelection RightButtonPressed; drag -250; wait 0.5; drag -250; wait 0.5; "
				+ "CarSelection RightButtonPressed; wait 0.5; CarSelection RightButtonPressed; wait 0.5; drag 300");
			// The first drag comes before the right press's 0.5 s wait and leaves car 2 shown.
			// After a wait, a 250 px drag left moves on to the next car, and a 300 px drag right
			// moves back one.
			string[][] screens = game.Screens().Skip(3).ToArray();
			Assert.Contains("DriveButton: Drive", screens[0]);
			Assert.Contains("InfoText: Unlock by $5000", screens[1]);
			Assert.DoesNotContain("DriveButton: Drive", screens[1]);
			Assert.Contains("InfoText: Unlock by $5000", screens[2]);
			Assert.Contains("InfoText: Total Distance: 0.0/2 km", screens[4]);
			Assert.Contains("InfoText: Total Jump: 0/300 m", screens[6]);
			Assert.Contains("InfoText: Total Drift: 0/200 m", screens[8]);
			Assert.Contains("InfoText: Total Jump: 0/300 m", screens[10]);
		}
	}

	[Fact]
	public void TheShownCarsStandStrippedOfTheirScripts()
	{
		using (GameRun game = new GameRun()) {
			game.Run(ToCarSelection + "CarSelection RightButtonPressed; wait 0.5", "--platform Android");
			// On Android the cars shown here never turn touch input on, since their scripts are
			// removed.
			Assert.DoesNotContain(game.Screens().Skip(3), s => s.Contains("touch input on"));
		}
	}

	[Fact]
	public void ASwipeUnder200PixelsDoesNothing()
	{
		using (GameRun game = new GameRun()) {
			// 150 px is under the 200 px swipe threshold, so there is no click sound and car 1
			// stays shown.
			game.Run(ToCarSelection + "drag -150");
			Assert.DoesNotContain("sound: click", game.Screen());
			Assert.Contains("DriveButton: Drive", game.Screen());
		}
	}

	[Fact]
	public void BuyingACarSpendsItsCashAndKeepsItUnlockedAfterARestart()
	{
		using (GameRun game = new GameRun()) {
			game.Run(ToCarSelection + "CarSelection RightButtonPressed; wait 0.5; CarSelection BuyPressed");
			Assert.Contains("sound: buy", game.Screen());
			// 12000 minus the 5000 price leaves 7000, and the second run shows the same cash and
			// the car still drivable.
			Assert.Contains("CashText: $ 7000", game.Screen());
			Assert.Contains("DriveButton: Drive", game.Screen());
			game.Run(ToCarSelection + "CarSelection RightButtonPressed; wait 0.5");
			Assert.Contains("CashText: $ 7000", game.Screen());
			Assert.Contains("DriveButton: Drive", game.Screen());
		}
	}

	[Fact]
	public void ReachingExactlyTheUnlockValueUnlocksTheCar()
	{
		using (GameRun game = new GameRun()) {
			string right = "CarSelection RightButtonPressed; wait 0.5; ";
			game.Run("MainMenu FreePlayPressed; wait 1.5; GameController UpdateJumpDistance \"Jump 300 m\" 300; GameController HideMessageLabel; "
				+ "key Escape; " + right + right + right);
			Assert.Contains("DriveButton: Drive", game.Screen());
			Assert.DoesNotContain(game.Screen(), l => l.StartsWith("InfoText"));
		}
	}

	[Fact]
	public void TooLittleCashShowsThePopupWhichBlocksBrowsingUntilDismissed()
	{
		using (GameRun game = new GameRun()) {
			string right = "CarSelection RightButtonPressed; wait 0.5; ";
			game.Run(ToCarSelection + right + right + right + right + right + "CarSelection BuyPressed; CarSelection LeftButtonPressed; wait 0.5");
			Assert.Contains("PopupMessage: Not Enough Cash to purchase this Vehicle", game.Screen());
			// The sixth car costs 40000 against 12000 cash; the popup stays and the left press
			// does not move, so the same car and cash remain.
			Assert.Contains("InfoText: Unlock by $40000", game.Screen());
			Assert.Contains("CashText: $ 12000", game.Screen());
			game.Run(ToCarSelection + right + right + right + right + right + "CarSelection BuyPressed; Popup Button1Pressed; CarSelection LeftButtonPressed; wait 0.5");
			Assert.DoesNotContain("PopupMessage: Not Enough Cash to purchase this Vehicle", game.Screen());
			// With the popup dismissed, the left press moves back to the fifth car.
			Assert.Contains("InfoText: Total Drift: 0/200 m", game.Screen());
		}
	}

	[Fact]
	public void DriveLoadsGamePlayWithTheShownCar()
	{
		using (GameRun game = new GameRun()) {
			game.Run(ToCarSelection + "CarSelection RightButtonPressed; wait 0.5; CarSelection BuyPressed; CarSelection DrivePressed; wait 1.5");
			Assert.Contains("-- GamePlayScene --", game.Screen());
			// The car shown when Drive is pressed is the one spawned in game play.
			Assert.Contains("Car_2(Clone) repaired", game.Screen());
		}
	}

	[Fact]
	public void CarStatsShowThisCarsRecordsUntilHidden()
	{
		using (GameRun game = new GameRun()) {
			game.Run(ToCarSelection + "CarSelection CarStatsPressed");
			Assert.Contains("TopSpeed: Top Speed: 0 km/h", game.Screen());
			Assert.Contains("CarBestJump: Best Jump: 0 m", game.Screen());
			Assert.Contains("CarBestDrift: Best Drift: 0 m", game.Screen());
			game.Run(ToCarSelection + "CarSelection CarStatsPressed; CarSelection HideCarStats");
			Assert.DoesNotContain(game.Screen(), l => l.StartsWith("TopSpeed"));
		}
	}

	[Fact]
	public void TotalStatsShowTheTotalsAndRefreshWhenTheCashChanges()
	{
		using (GameRun game = new GameRun()) {
			game.Run(ToCarSelection + "CarSelection TotalStatsPressed; CarSelection MoreMoneyPressed; PurchasesPanel WatchVideoPressed");
			Assert.Contains("TotalDistance: Distance Travelled: 0 m", game.Screen());
			// The rewarded video adds 2000 to both earned and available cash, and the open totals
			// panel shows 14000 at once.
			Assert.Contains("CashEarned: Cash Earned: $14000", game.Screen());
			Assert.Contains("CashAvailable: Cash Available: $14000", game.Screen());
			game.Run(ToCarSelection + "CarSelection TotalStatsPressed; CarSelection HideTotalStats");
			Assert.DoesNotContain(game.Screen(), l => l.StartsWith("CashEarned"));
		}
	}

	[Fact]
	public void MoreMoneyPaysForAVideoThroughTheAdAndOpensTheStoreOnAPhone()
	{
		using (GameRun game = new GameRun()) {
			game.Run(ToCarSelection + "CarSelection MoreMoneyPressed; PurchasesPanel WatchVideoPressed; VideoPopup Button1Pressed; "
				+ "PurchasesPanel RateUsPressed; CarSelection HideMoreMoney", "--platform Android");
			string[][] screens = game.Screens();
			// Counting back from the end, four from last is the screen after WatchVideoPressed and
			// two from last the one after RateUsPressed.
			string[] video = screens[screens.Length - 4];
			Assert.Contains("rewarded video: incentivized_result_complete", video);
			Assert.Contains("VideoPopupMessage: Video Completed, You Earned $2000.", video);
			Assert.Contains("CashText: $ 14000", video);
			Assert.Contains("open URL: market://details?id=YOUR_GOOGLE_PACKAGE_NAME", screens[screens.Length - 2]);
			Assert.DoesNotContain(game.Screen(), l => l.StartsWith("PurchasesPanel"));
		}
	}

	[Fact]
	public void ShareHandsTheStoreTextToTheShareSheetOnAndroid()
	{
		using (GameRun game = new GameRun()) {
			game.Run(ToCarSelection + "CarSelection SharePressed", "--platform Android");
			Assert.Contains("share: The secret Racing game that everyone will be talking about: market://details?id=YOUR_GOOGLE_PACKAGE_NAME", game.Screen());
		}
	}

	[Fact]
	public void WhatARunEarnsIsSavedWhenTheGameQuits()
	{
		using (GameRun game = new GameRun()) {
			game.Run("MainMenu FreePlayPressed; wait 1; LandingTrigger OnTriggerEnter Loot; quit");
			game.Run(ToCarSelection);
			// 12000 plus the 500 from the loot, saved on quit and read in the next run.
			Assert.Contains("CashText: $ 12500", game.Screen());
		}
	}

	[Fact]
	public void AnUnknownCommandObjectOrMethodPrintsALineAndThePlayerGoesOn()
	{
		using (GameRun game = new GameRun()) {
			// Each bad command only prints a line, and the last command still runs and shows
			// loading.
			game.Run("fly; Nobody BarrelsPressed; MainMenu Jump; MainMenu FreePlayPressed");
			Assert.Contains("unknown command: fly", game.Output);
			Assert.Contains("no active object: Nobody", game.Output);
			Assert.Contains("MainMenu has no method Jump taking 0 arguments", game.Output);
			Assert.Contains("LoadingText: Loading...", game.Screen());
		}
	}
}
