/*
 * Keeps game-wide progress in KTPlayerPrefs: money, per-car records, unlocks, collected loot and
 * rockets, score records and several values that cycle on each read. Many keys have the shared
 * `carNumber` appended, so the same method reads or writes a different car's data depending on
 * what `carNumber` holds at the time. The coin totals are the exception: they live only in memory,
 * and a stored per-coin flag remembers which coins were taken. `Init` must run first so that
 * `AdManager` is set up and the first-run cash bonus is granted. Flags written here count as set
 * when the stored value is any nonzero number.
 */
using UnityEngine;

public static class Controller 
{
	public enum UnlockType
	{
		kUnlocked,
		kTotalDistance,
		kTotalJump,
		kTotalDrift,
		kCash		
	}
	public static bool canPlayStartingAd = false;
	public static bool isProVersion = false;

	private static bool isInitialized = false;
	public static bool isAmazon = false;

	/// <summary>
	/// Appended to the record, loot, rocket and car-unlock keys, so changing it switches which car
	/// those methods read and write.
	/// </summary>
	public static int carNumber = 1;
	public static string appleId = "YOUR_APPLE_APP_ID";
	public static string googlePackageName = "YOUR_GOOGLE_PACKAGE_NAME";
	public static string amazonPackageName = "YOUR_AMAZON_PACKAGE_NAME";
	
	public static int hours6Reward = 2000;
	public static int hours24Reward = 2000;
	public static int hours48Reward = 2000;
	public static int hours72Reward = 2000;
	public static int hours6Time = 21600;
	public static int hours24Time = 86400;
	public static int hours48Time = 172800;
	public static int hours72Time = 259200;

	
	private static string firstRunKey = "FKSdlaskdl";
	
	private static string recordJumpKey = "RJlkdasklasdkla";
	private static string recordDriftKey = "DLKldsakdlaskd";
	private static string repairClipKey = "rcasldlsa;d;l";
	
	private static string totalMoneyKey = "TMslkdaslkaslk";
	private static string availableMoneyKey = "AMLKSldaskdalsk";
	
	private static string recordSpeedKey = "TSDKls[pw[2";
	private static string totalDistanceKey = "TDKldkladka23";
	
	private static string totalJumpKey = "TksldsaldkaeoJK";
	private static string totalDriftKey = "TDAslkaflaklaskdDK";
	
	private static string lootKey = "LKRKZKILYAlkadlkasd";
	private static string rocketKey = "RKdslpoasdp";
	
	private static string carUnlockKey = "CUKlkas2po";
	
	private static string localNotificationsKey = "LNKsadlwadkqwlkdll";
	private static string startingPointKey = "SDLSLdlPOlsdkalskkl";
	private static string lastTimeKey = "LTKLDKSLKSlksadoas09i";

	private static string barrelsKey = "BKLSdsdlas;ld";
	private static string helisKey = "HKLKLSdsdlas;ld";
	private static string planesKey = "pKLsldk;ld";
	private static string scoreKey = "sKsdlsalk;ld";
	private static string backgroundMusicKey = "BKMasldkaslkd";
	
	
	/// <summary>
	/// `FlyingObject.Hit` compares this with the helicopter and plane game types to decide whether
	/// a hit adds to the score.
	/// </summary>
	public static Constants.GameType gameType = Constants.GameType.kGameNone;
	
	
	private static string coinsKey = "Colksdaswqpo";
	/// <summary>
	/// In-memory only and not saved; `ResetCoinsCount` zeroes both.
	/// </summary>
	private static int totalCoins = 0;
	private static int collectedCoins = 0;

	private static string gameCompleteShownKey = "GCKlsadkpaodpo";
	
	
	/// <summary>
	/// The `isInitialized` guard makes repeat calls do nothing, so `AdManager.Init` and the
	/// first-run check run once per process.
	/// </summary>
	public static void Init()
	{
		if (isInitialized == false)
		{
			AdManager.Init();
			isInitialized = true;

			CheckForFirstRun();
		}
	}

	/// <summary>
	/// Any nonzero stored value counts as shown.
	/// </summary>
	public static bool IsGameCompleteShown()
	{
		int val = KTPlayerPrefs.GetInt(gameCompleteShownKey);

		if (val == 0)
		{
			return false;
		}

		return true;
	}

	public static void GameCompleteShown()
	{
		KTPlayerPrefs.SetInt(gameCompleteShownKey, 1234);
	}

	public static void ResetCoinsCount()
	{
		totalCoins = 0;
		collectedCoins = 0;
	}

	/// <summary>
	/// Clamps the running total at 355: a total of 350 plus 10 gives 355. A negative value lowers
	/// it with no floor.
	/// </summary>
	public static void UpdateTotalCoins(int val)
	{
		totalCoins += val;
		if (totalCoins > 355)
			totalCoins = 355;
	}

	public static int GetTotalCoins()
	{
		return totalCoins;
	}

	/// <summary>
	/// Fires the complete label on every collect at or past the total, not just the first; with a
	/// total of 0 the first collect triggers it. The recount of earlier collects at start does not
	/// fire it, as later coin parents have not added their totals yet.
	/// </summary>
	public static void UpdateCollectedCoins(bool isStarting = false)
	{
		collectedCoins ++;
		if (!isStarting && collectedCoins >= totalCoins)
		{
			if (GameController.SharedController())
				GameController.SharedController().ShowGameCompleteLabel();
		}
	}

	public static int GetCollectedCoins()
	{
		return collectedCoins;
	}
	/// <summary>
	/// Returns the stored value and saves the next one, cycling 0, 1, 2, 0. A stored 2 is returned
	/// and 0 is saved for the next call.
	/// </summary>
	public static int GetStartingPoint()
	{
		int val = GetValue(startingPointKey);
		int next = val;
		next ++;

		if (next > 2)
		{
			next = 0;
		}
		
		SetValue(startingPointKey, next);
		return val;
	}

	/// <summary>
	/// Same three-step cycle as `GetStartingPoint`, under its own key.
	/// </summary>
	public static int GetBackgroundMusicIndex()
	{
		int val = GetValue(backgroundMusicKey);
		int next = val + 1;
		if (next >= 3)
		{
			next = 0;
		}
		
		SetValue(backgroundMusicKey, next);
		return val;
	}


	/// <summary>
	/// Key joins car, id and value with separators, so car 1 loot 12 value 3 and car 11 loot 2
	/// value 3 keep their own keys.
	/// </summary>
	public static bool IsLootCollected(int lootId, int lootVal)
	{
		int val = GetValue(lootKey + carNumber + "_" + lootId + "_" + lootVal);
		
		if (val == 0)
		{
			return false;
		}
		
		return true;
	}

	public static void CollectCoin(int coinId)
	{
		// The coin key has no car number, so collected coins are shared by all cars, unlike loot
		// and rockets.
		SetValue(coinsKey + coinId, 1241);
	}

	public static bool IsCoinCollected(int coinId)
	{
		int val = GetValue(coinsKey + coinId);
		
		if (val == 0)
		{
			return false;
		}
		
		return true;
	}

	

	
	public static void CollectLoot(int lootId, int lootVal)
	{
		SetValue(lootKey + carNumber + "_" + lootId + "_" + lootVal, 1241);
	}

	public static bool IsRocketHit(int rocketId)
	{
		int val = GetValue(rocketKey + carNumber + rocketId);
		
		if (val == 0)
		{
			return false;
		}
		
		return true;
	}
	
	public static void HitRocket(int rocketId)
	{
		SetValue(rocketKey + carNumber + rocketId, 1241);
	}
	
	
	/// <summary>
	/// Marks only the car currently in `carNumber` as unlocked.
	/// </summary>
	public static void UnlockCar()
	{
		SetValue(carUnlockKey + carNumber, 141);
	}
	
	
	public static bool IsCarUnlocked()
	{
		int val = GetValue(carUnlockKey + carNumber);
		
		if (val == 0)
		{
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Toggles between 0 and 1 and returns the value from before the toggle. Any nonzero stored
	/// value saves 0 next.
	/// </summary>
	public static int GetRepairClipIndex()
	{
		int val = GetValue(repairClipKey);
		int next = 0;
		
		if (val == 0)
		{
			next = 1;
		}
		else
		{
			next = 0;
		}
		
		SetValue(repairClipKey, next);
		return val;
	}
	
	/// <summary>
	/// Overwrites the current car's record without comparing it to the stored value; unlike
	/// `UpdateBarrelsHit`, the caller must decide that it is a new record.
	/// </summary>
	public static void UpdateRecordJump(int val)
	{
		SetValue(recordJumpKey + carNumber, val);
	}
	
	/// <summary>
	/// Totals are global rather than per car, and are updated by read-add-write.
	/// </summary>
	public static void UpdateTotalJump(int val)
	{
		SetValue(totalJumpKey, val + GetTotalJump());
	}
	
	public static void UpdateRecordDrift(int val)
	{
		SetValue(recordDriftKey + carNumber, val);
	}
	
	public static void UpdateTotalDrift(int val)
	{
		SetValue(totalDriftKey, val + GetTotalDrift());
	}
	
	public static void UpdateRecordSpeed(int val)
	{
		SetValue(recordSpeedKey + carNumber, val);
	}
	
	
	public static void UpdateTotalDistance(int val)
	{
		SetValue(totalDistanceKey, val + GetTotalDistance());
	}
	
	public static int GetRecordJump()
	{
		return (GetValue(recordJumpKey + carNumber));
	}
	
	public static int GetRecordDrift()
	{
		return (GetValue(recordDriftKey + carNumber));
	}
	
	public static int GetRecordSpeed()
	{
		return (GetValue(recordSpeedKey + carNumber));
	}

	/// <summary>
	/// Reuses `GetRecordJump` by setting `carNumber` to each of 1 to 20 in turn, then restores it.
	/// Cars above 20 are not checked, and the result starts at 0, so it is never negative.
	/// </summary>
	public static int GetBestJump()
	{
		int bestJump = 0;
		int current = carNumber;
		for (int i = 1; i <= 20; ++i)
		{
			carNumber = i;
			int currJump = GetRecordJump();
			if (currJump > bestJump)
				bestJump = currJump;
		}
		carNumber = current;

		return bestJump;
	}

	public static int GetBestDrift()
	{
		int bestDrift = 0;
		int current = carNumber;
		for (int i = 1; i <= 20; ++i)
		{
			carNumber = i;
			int currDrift = GetRecordDrift();
			if (currDrift > bestDrift)
				bestDrift = currDrift;
		}
		carNumber = current;
		return bestDrift;
	}
	
	public static int GetTotalJump()
	{
		return (GetValue(totalJumpKey));
	}
	
	public static int GetTotalDrift()
	{
		return (GetValue(totalDriftKey));
	}
	
	public static int GetTotalDistance()
	{
		return (GetValue(totalDistanceKey));
	}
	
	/// <summary>
	/// Adds to both the lifetime total and the spendable balance. `DeductMoney` only ever lowers
	/// the spendable balance.
	/// </summary>
	public static void UpdateMoney(int val)
	{
		SetValue(totalMoneyKey, GetTotalMoney() + val);
		SetValue(availableMoneyKey, GetAvailableMoney() + val);
	}
	
	/// <summary>
	/// Clamps at zero: available 300 minus 500 saves 0. The lifetime total is left unchanged.
	/// </summary>
	public static void DeductMoney(int val)
	{
		int newVal = GetAvailableMoney();
		newVal -= val;
		if (newVal < 0)
		{
			newVal = 0;
		}
		SetValue(availableMoneyKey, newVal);
	}
	
	public static int GetAvailableMoney()
	{
		return (GetValue(availableMoneyKey));
	}
	
	public static int GetTotalMoney()
	{
		return (GetValue(totalMoneyKey));
	}
	
	/// <summary>
	/// Notification flags bypass `SetValue` and store 1 or 0 directly.
	/// </summary>
	public static void NotificationScheduled(int notId)
	{
		KTPlayerPrefs.SetInt(localNotificationsKey + notId, 1);
	}
	
	public static void NotificationUnScheduled(int notId)
	{
		KTPlayerPrefs.SetInt(localNotificationsKey + notId, 0);
	}
	
	public static bool IsNotificationScheduled(int notId)
	{
		int val = KTPlayerPrefs.GetInt(localNotificationsKey + notId);
		
		if (val == 0)
		{
			return false;
		}
		return true;
	}
	
	public static void SetTime(long time)
	{
		KTPlayerPrefs.SetLong(lastTimeKey, time);
	}
	
	public static long GetLastTime()
	{
		return (KTPlayerPrefs.GetLong(lastTimeKey));
	}
	
	/// <summary>
	/// The bonus goes through `UpdateMoney`, so it raises both total and available money. Saving
	/// the marker afterwards stops the bonus from repeating on later runs.
	/// </summary>
	private static void CheckForFirstRun()
	{
		if (GetValue(firstRunKey) == 0)
		{
			UpdateMoney(12000);
			SetValue(firstRunKey, 12);
		}
	}


	/// <summary>
	/// Writes only on a strictly higher value, so an equal score leaves the record as it is. The
	/// helicopter, plane and score records below follow the same rule.
	/// </summary>
	public static void UpdateBarrelsHit(int val)
	{
		int rec = GetBarrelsHitRecord();
		if (val > rec)
		{
			SetValue(barrelsKey, val);
		}
	}
	
	public static int GetBarrelsHitRecord()
	{
		return (GetValue(barrelsKey));
	}

	public static void UpdateHelisHit(int val)
	{
		int rec = GetHelisHitRecord();
		if (val > rec)
		{
			SetValue(helisKey, val);
		}
	}
	
	public static int GetHelisHitRecord()
	{
		return (GetValue(helisKey));
	}


	public static void UpdatePlanesHit(int val)
	{
		int rec = GetPlanesHitRecord();
		if (val > rec)
		{
			SetValue(planesKey, val);
		}
	}
	
	public static int GetPlanesHitRecord()
	{
		return (GetValue(planesKey));
	}

	public static void UpdateScoreHit(int val)
	{
		int rec = GetScoreRecord();
		if (val > rec)
		{
			SetValue(scoreKey, val);
		}
	}
	
	public static int GetScoreRecord()
	{
		return (GetValue(scoreKey));
	}

	/// <summary>
	/// Strips the prefix and parses only the first character, so "iPhone OS 9.3" gives 9. On a
	/// failed parse, `TryParse` sets the out value to 0, so the initial -1 is not what comes back.
	/// </summary>
	public static float GetiOSVersion()
	{
		float val = -1;
		
		string os = SystemInfo.operatingSystem.Replace("iPhone OS ", string.Empty);
		float.TryParse(os.Substring(0, 1), out val);
		
		return val;
	}

	
	/// <summary>
	/// Thin wrappers that every stored int in this class goes through, apart from the game-complete
	/// and notification flags.
	/// </summary>
	private static void SetValue(string key, int val)
	{
		KTPlayerPrefs.SetInt(key, val);
	}
	
	private static int GetValue(string key)
	{
		return KTPlayerPrefs.GetInt(key);
	}
}
