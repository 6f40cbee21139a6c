/*
 * Calls Controller's static save methods directly in this process against a temp prefs file, named
 * through the PLAYERPREFS_FILE environment variable. Where a check needs the game itself to read
 * that file, the test copies it into a GameRun. All tests share the file and Controller's state,
 * so each one reads the current value first and asserts only the change it makes.
 */
using System;
using System.IO;
using Xunit;

/// <summary>The saved-progress rules of Controller and KTPlayerPrefs, run in this process on a temp file.</summary>
public class ControllerTests
{
	/// <summary>
	/// The Guid gives each test process its own file, so values saved by another run never leak in.
	/// </summary>
	static readonly string prefsFile = Path.Combine(Path.GetTempPath(), "controller-tests-" + Guid.NewGuid() + ".prefs");

	static ControllerTests()
	{
		// A static constructor runs before any test in this class, so the variable is in place
		// before the first Controller call here.
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
	}

	[Fact]
	public void RecordSettersKeepTheMaximum()
	{
		Action<int>[] updates = { Controller.UpdateBarrelsHit, Controller.UpdateHelisHit, Controller.UpdatePlanesHit, Controller.UpdateScoreHit };
		Func<int>[] records = { Controller.GetBarrelsHitRecord, Controller.GetHelisHitRecord, Controller.GetPlanesHitRecord, Controller.GetScoreRecord };
		for (int i = 0; i < updates.Length; i++) {
			// With a saved record of 7, setting 12 and then 9 leaves 12, because the lower value
			// does not replace the record.
			int start = records[i]();
			updates[i](start + 5);
			updates[i](start + 2);
			Assert.Equal(start + 5, records[i]());
		}
	}

	[Fact]
	public void MoneyIsEarnedIntoBothTotalsAndDeductedFromTheAvailableOnlyDownToZero()
	{
		int total = Controller.GetTotalMoney();
		int available = Controller.GetAvailableMoney();
		Controller.UpdateMoney(300);
		Controller.DeductMoney(100);
		Assert.Equal(total + 300, Controller.GetTotalMoney());
		Assert.Equal(available + 200, Controller.GetAvailableMoney());
		// Deducting far more than is available leaves 0 rather than a negative balance, and the
		// earned total is untouched.
		Controller.DeductMoney(available + 1000);
		Assert.Equal(0, Controller.GetAvailableMoney());
		Assert.Equal(total + 300, Controller.GetTotalMoney());
	}

	[Fact]
	public void StartingPointAndBackgroundMusicRotateZeroOneTwo()
	{
		foreach (Func<int> next in new Func<int>[] { Controller.GetStartingPoint, Controller.GetBackgroundMusicIndex }) {
			int first = next();
			Assert.InRange(first, 0, 2);
			Assert.Equal((first + 1) % 3, next());
			Assert.Equal((first + 2) % 3, next());
			Assert.Equal(first, next());
		}
	}

	[Fact]
	public void RepairClipAlternates()
	{
		int first = Controller.GetRepairClipIndex();
		Assert.Equal(1 - first, Controller.GetRepairClipIndex());
		Assert.Equal(first, Controller.GetRepairClipIndex());
	}

	[Fact]
	public void LootRocketAndUnlockFlagsArePerCarWhileCoinFlagsAreShared()
	{
		// Car 3 sets its own loot, rocket and unlock flags, and switching to car 4 hides them,
		// while coin 909 stays collected for every car.
		Controller.carNumber = 3;
		Controller.CollectLoot(9, 500);
		Controller.HitRocket(9);
		Controller.UnlockCar();
		Controller.CollectCoin(909);
		Controller.carNumber = 4;
		Assert.False(Controller.IsLootCollected(9, 500));
		Assert.False(Controller.IsRocketHit(9));
		Assert.False(Controller.IsCarUnlocked());
		Assert.True(Controller.IsCoinCollected(909));
		Controller.carNumber = 3;
		Assert.True(Controller.IsLootCollected(9, 500));
		Assert.True(Controller.IsRocketHit(9));
		Assert.True(Controller.IsCarUnlocked());
	}

	[Fact]
	public void AValueWrittenThroughKTPlayerPrefsReadsBackWhenTheFileIsLoadedAgain()
	{
		Controller.Init();
		Controller.SetTime((long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds);
		Controller.UpdateMoney(345);
		int available = Controller.GetAvailableMoney();
		using (GameRun game = new GameRun()) {
			File.Copy(prefsFile, game.prefsFile);
			game.Run("MainMenu FreePlayPressed; wait 1; key Escape");
			Assert.Contains("CashText: $ " + available, game.Screen());
		}
	}

	[Fact]
	public void SixHoursAwayPaysTheRewardOnceAndReschedulesTheReminders()
	{
		Controller.Init();
		// Seven hours back passes the six-hour mark, so the next game start pays the $2000 reward.
		Controller.SetTime((long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds - 7 * 3600);
		int available = Controller.GetAvailableMoney();
		using (GameRun game = new GameRun()) {
			File.Copy(prefsFile, game.prefsFile);
			// Both runs read the same copied file, so the second showing the same cash proves the
			// reward was saved as paid and not paid again.
			for (int run = 0; run < 2; run++) {
				game.Run("MainMenu FreePlayPressed; wait 1; key Escape");
				Assert.Contains("CashText: $ " + (available + 2000), game.Screen());
			}
			File.Delete(game.prefsFile);
			File.Copy(prefsFile, game.prefsFile);
			game.Run("MainMenu FreePlayPressed; wait 1");
			Assert.Contains("6 hour reward", game.Output);
			Assert.Contains("notification 1 in 21600 s: Driver 355: $2000 Bonus Cash", game.Output);
		}
	}

	[Fact]
	public void TheFirstRunGrantOf12000HappensOnce()
	{
		// Nothing is copied in, so the game starts with no save and grants 12000; the second run
		// on the same file still shows 12000.
		using (GameRun game = new GameRun()) {
			for (int run = 0; run < 2; run++) {
				game.Run("MainMenu FreePlayPressed; wait 1; key Escape");
				Assert.Contains("CashText: $ 12000", game.Screen());
			}
		}
	}
}
