/*
 * Grants a bonus for time spent away and reschedules local reminder notifications. CheckForReward
 * runs on Awake and each time the app regains focus, comparing the current Unix seconds with the
 * stored last time. Reaching a tier credits cash, stores the new time and requeues the four
 * notifications. Below the smallest tier nothing is stored, so the time away keeps adding up.
 */
using UnityEngine;
using System;

public class NotificationsController : MonoBehaviour
{
	private static NotificationsController sharedInstance;

	void Awake ()
	{
		// Every instance persists across scene loads, but only the first one becomes the shared
		// instance.
		DontDestroyOnLoad(gameObject);
		if (sharedInstance == null) {
			sharedInstance = this;
		}
		
		CheckForReward();
	}
	
	void Start ()
	{
	
	}

	private void OnDestroy()
	{
		Destroy (sharedInstance);
	}
	
	private void OnApplicationFocus(bool focusStatus)
	{
		if (focusStatus) {
			CheckForReward();
		}
	}

	private void CheckForReward()
	{
		long lastTime = Controller.GetLastTime();
		DateTime epochTime = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
		long currentTime = (long)(System.DateTime.UtcNow - epochTime).TotalSeconds;
		
		// A stored time of zero or less counts as a first run: the time is recorded and
		// notifications are scheduled, with no reward.
		if (lastTime <= 0) {
			UpdateTimeAndScheduleNotifications(currentTime);
			return;
		}

		long timeDiff = currentTime - lastTime;
		bool rewardUpdated = true;
		
		// Tiers are checked from largest to smallest, so only one applies. If the times are in
		// seconds, 50 hours away (180000) passes the 48-hour check and gets hours48Reward.
		int rewardAmount = 0;
		if (timeDiff >= Controller.hours72Time) { // 72 hours
			rewardAmount = Controller.hours72Reward;
			print ("72 hour reward");
		}
		else if (timeDiff >= Controller.hours48Time) {
			rewardAmount = Controller.hours48Reward;
			print ("48 hour reward");
		}
		else if (timeDiff >= Controller.hours24Time) {
			rewardAmount = Controller.hours24Reward;
			print ("24 hour reward");
		}
		else if (timeDiff >= Controller.hours6Time) {
			rewardAmount = Controller.hours6Reward;
			print ("6 hour reward");
		}
		else {
			rewardUpdated = false;
		}
		
		// When no tier is reached, rewardAmount is still 0 here.
		Controller.UpdateMoney (rewardAmount);
		
		if (rewardUpdated) {
			UpdateTimeAndScheduleNotifications (currentTime);
			
			if (GameObject.FindGameObjectWithTag("CarSelectionObj")) {
				GameObject.FindGameObjectWithTag("CarSelectionObj").GetComponent<CarSelection>().UpdateCash();
			}
		}
	}
	
	private void UpdateTimeAndScheduleNotifications(long currentTime)
	{
		Controller.SetTime (currentTime);
		RemoveLocalNotifications ();
		AddNotification (Controller.hours6Time, "$2000 Bonus Cash", 1);
		AddNotification (Controller.hours24Time, "$2000 Bonus Cash", 2);
		AddNotification (Controller.hours48Time, "$2000 Bonus Cash", 3);
		AddNotification (Controller.hours72Time, "$2000 Bonus Cash", 4);
	}
	
	private void RemoveLocalNotifications()
	{
		// Ids 1 to 4 match the ids that UpdateTimeAndScheduleNotifications passes to
		// AddNotification.
		for (int i = 1; i <= 4; i++) {
			if (Controller.IsNotificationScheduled (i)) {
				AndroidLocalNotification.CancelNotification( i );
				Controller.NotificationUnScheduled (i);
			}
		}
	}
	
	private void AddNotification(int time, string message, int id)
	{
		AndroidLocalNotification.SendNotification(id, time, "Driver 355", message, true, true, true);
		Controller.NotificationScheduled (id);
	}

	public static NotificationsController SharedController()
	{
		return sharedInstance;
	}
}
