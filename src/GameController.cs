/*
 * Runs one driving session. Start spawns the chosen car, keeps only the starting environment and
 * its traffic, adds audio sources to the main camera and schedules repeating helicopter, plane and
 * ad checks. Other scripts report speed, distance, jumps, drifts, flips and coins through the
 * public methods, which turn them into cash, records and HUD labels. Every timed label blink runs
 * on Invoke, InvokeRepeating or WaitForSeconds, so it uses scaled time and stalls while PauseGame
 * holds timeScale at 0. In timed modes Update counts the clock down to the game-over panel, and
 * OnDestroy writes the session totals to Controller.
 */
using UnityEngine;
using System.Collections;
using EVP;
using UnityEngine.UI;

public class GameController : MonoBehaviour {

	#region window variables

	public Transform playerCameraCombo;
	public GameObject pausePanel;
	public GameObject gameOverPanel;
	public GameObject loadingPanel;
	public GameObject explosionEffect;
	public Transform trafficSpawner;
	public FlyController[] heliControllers;
	public FlyController[] planeControllers;
	public Transform[] startingPoints;
	public GameObject[] allEnvs;
	public GameObject[] traffics;

	public Text msgLabel;
	public Text achLabel;
	public Text totalDistanceLabel;
	public Text speedLabel;
	public Text cashLabel;
	public Text bonusCashLabel;
	public Text adShowLabel;
	public Text heliLabel;
	public Text coinsCountLabel;
	public Text timeLabel;
	public Text gameCompleteLabel;

	public Transform shadows;

	public AudioClip recordJumpClip;
	public AudioClip recordDriftClip;
	public AudioClip speedBonusClip;
	public AudioClip doubleSpeedBonusClip;
	public AudioClip jump150mClip;
	public AudioClip jump100mClip;
	public AudioClip helicopterHitClip;
	public AudioClip victoryClip;
	public AudioClip objectiveCompleteClip;
	public AudioClip allCoinsCollectedClip;
	public AudioClip coinAchievementClip;
	public AudioClip carFlipClip;
	public AudioClip[] repairClips;
	public AudioClip[] backgroundClips;

	public float firstHeliShowTimeInSeconds;
	public float otherHeliShowTimeInSeconds;
	public float firstPlaneShowTimeInSeconds;
	public float otherPlaneShowTimeInSeconds;
	public float adShowTimeInSeconds = 165f;

	#endregion

	#region variables
	
	/// <summary>
	/// Handle returned by SharedController. Awake fills it only when it is empty, so the first
	/// controller in a scene keeps it, and OnDestroy clears it for the next scene.
	/// </summary>
	private static GameController sharedInstance;
	
	private Player player;
	private float distance;

	private bool isAccelerating;
	private bool isReversing;
	private bool isSteeringLeft;
	private bool isSteeringRight;

	private bool hasShownRecordJumpNotification;
	private bool hasShownRecordDriftNotification;
	private bool isPaused;
	private bool canAwardSpeedBonus;
	private bool canAwardDoubleSpeedBonus;
	private bool canAwardBigJumpBonus;
	private bool canAwardJumpBonus;
	private bool canCheckForJump;
	private bool isVictorySoundPlayed;
	private bool isGameCompleteLabelShowing;

	/// <summary>
	/// Counts the on/off toggles of the achievement label; ShowLabel ends the blink when this
	/// reaches 5.
	/// </summary>
	private int achLabelShowCount;
	private int totalEarnedCash = 0;
	private int maxSpeed;
	private int totalJumpDistance;
	private int totalDriftDistance;
	/// <summary>
	/// A value of -1 means no jump is waiting to be paid. HideMessageLabel adds the stored distance
	/// to the totals and the cash, then puts -1 back; lastDriftDistance below works the same way.
	/// </summary>
	private int lastJumpDistance;
	private int lastDriftDistance;

	/// <summary>
	/// Seconds left in the ad countdown that ShowAdLabel displays.
	/// </summary>
	private int adShowCounter;
	/// <summary>
	/// Remaining show cycles of the heli label blink; it is set to 4 whenever a message starts.
	/// </summary>
	private int heliShowCounter;
	private int frontFlips = 0;
	private int backwardFlips = 0;

	private int hitsCount = 0;
	/// <summary>
	/// Best score for the current mode. Start loads it, and IncreaseScore raises it once hitsCount
	/// passes it.
	/// </summary>
	private int recordValue = 0;
	private int gameCompleteLabelCount;

	private string hitsString = string.Empty;
	/// <summary>
	/// Round length in seconds for timed modes; Start raises it to 150 for the helicopter and plane
	/// modes.
	/// </summary>
	private float time = 120f;

	private int earnedCash = -1;

	private AudioSource recordJumpSource;
	private AudioSource recordDriftSource;
	private AudioSource repairSource;
	private AudioSource speedBonusSource;
	private AudioSource doubleSpeedBonusSource;
	private AudioSource jump150mSource;
	private AudioSource jump100mSource;
	private AudioSource helicopterHitSource;
	private AudioSource victorySource;
	private AudioSource objectiveCompleteSource;
	private AudioSource backgroundMusic;
	private AudioSource allCoinsCollectedSource;
	private AudioSource coinAchievementSource;
	private AudioSource carFlipSource;

	#endregion

	public delegate void LightsDelegate();
	public event LightsDelegate TurnOnLights;
	public event LightsDelegate TurnOffLights;

	public delegate void PauseDelegate();
	public event PauseDelegate GamePaused;
	public event PauseDelegate GameResumed;

	#region Unity Events

	void Awake() {
		if (sharedInstance == null) {
			sharedInstance = this;
		}
	}

	// Use this for initialization
	void Start () {
		Resources.UnloadUnusedAssets();
		Controller.Init();
		SetupPlayer();
		// SetupPlayer must run before this call and the explosion setup, because both read the
		// player it assigns.
		SetStartingPoint();
		explosionEffect.transform.position = player.transform.position;
		explosionEffect.transform.parent = player.transform;
		// Keeps the explosion's local x and z and lifts it 2 units above the car's origin.
		explosionEffect.transform.localPosition = new Vector3(explosionEffect.transform.localPosition.x, 2f, explosionEffect.transform.localPosition.z);
		msgLabel.gameObject.SetActive(false);
		achLabel.gameObject.SetActive(false);
		gameCompleteLabel.gameObject.SetActive(false);
		hasShownRecordJumpNotification = false;
		hasShownRecordDriftNotification = false;
		canAwardSpeedBonus = true;
		canAwardDoubleSpeedBonus = true;
		canAwardJumpBonus = true;
		canAwardBigJumpBonus = true;
		achLabelShowCount = 0;
		// Each clip gets its own source, so different sounds can overlap.
		recordJumpSource = GetAudioSource(recordJumpClip);
		recordDriftSource = GetAudioSource(recordDriftClip);
		repairSource = GetAudioSource(repairClips[0]);
		jump150mSource = GetAudioSource(jump150mClip);
		jump100mSource = GetAudioSource(jump100mClip);
		speedBonusSource = GetAudioSource(speedBonusClip);
		doubleSpeedBonusSource = GetAudioSource(doubleSpeedBonusClip);
		helicopterHitSource = GetAudioSource(helicopterHitClip);
		victorySource = GetAudioSource(victoryClip);
		objectiveCompleteSource = GetAudioSource(objectiveCompleteClip, 0.5f);
		backgroundMusic = GetAudioSource(backgroundClips[0], 0.3f);
		backgroundMusic.loop = true;
		allCoinsCollectedSource = GetAudioSource(allCoinsCollectedClip);
		coinAchievementSource = GetAudioSource(coinAchievementClip);
		carFlipSource = GetAudioSource(carFlipClip);
		bonusCashLabel.gameObject.SetActive(false);
		heliLabel.gameObject.SetActive(false);
		adShowLabel.gameObject.SetActive(false);
		totalEarnedCash = 0;
		distance = 0f;
		maxSpeed = 0;
		totalJumpDistance = 0;
		totalDriftDistance = 0;
		lastJumpDistance = -1;
		lastDriftDistance = -1;
		isPaused = false;
		UpdateMoney();
		// The mode sets the label prefix and the record that IncreaseScore compares against. In
		// free mode the clock is hidden, and Update never counts it down.
		Constants.GameType gameType = Controller.gameType;
		if (gameType == Constants.GameType.kGameFree) {
			timeLabel.gameObject.SetActive(false);
		} else if (gameType == Constants.GameType.kGameBarrels) {
			hitsString = "Barrels Hit: ";
			recordValue = Controller.GetBarrelsHitRecord();
		} else if (gameType == Constants.GameType.kGameHelicopters) {
			hitsString = "Helicopters Hit: ";
			recordValue = Controller.GetHelisHitRecord();
			time = 150f;
		} else if (gameType == Constants.GameType.kGamePlanes) {
			hitsString = "Planes Hit: ";
			recordValue = Controller.GetPlanesHitRecord();
			time = 150f;
		} else if (gameType == Constants.GameType.kGameScore) {
			// In score mode hitsCount holds cash, because AddEarnedCash forwards every payout to
			// IncreaseScore.
			hitsString = "Cash Earned: $";
			recordValue = Controller.GetScoreRecord();
		}
		if (!GameObject.FindGameObjectWithTag("NotController")) {
			Instantiate(Resources.Load("NotificationsController"));
		}
		// UpdateJumpDistance ignores every report until this fires, one second after start.
		Invoke("ActivateJumpChecking", 1f);
		PlayBackgroundMusic();
		loadingPanel.SetActive(true);
		Invoke("TurnOffLoading", 1f);
		// Helicopter and plane waves first fire after their first-show delays and then repeat at
		// the other intervals. Ads are checked every adShowTimeInSeconds, which defaults to 165.
		InvokeRepeating("CheckForHeliActivation", firstHeliShowTimeInSeconds, otherHeliShowTimeInSeconds);
		InvokeRepeating("CheckForPlaneActivation", firstPlaneShowTimeInSeconds, otherPlaneShowTimeInSeconds);
		InvokeRepeating("CheckForAds", adShowTimeInSeconds, adShowTimeInSeconds);
		// Passing true sets the coin label without firing a milestone notification.
		UpdateCoins(true);
	}

	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			QuitGame();
		}
		// Example: with time at 125.7, mins is 2 and secs is 125 % 60 = 5, shown as "Time: 2:05".
		// Time.deltaTime is 0 while paused, so the clock stops. Once time reaches 0, ShowGameOver
		// runs every frame but acts only the first time.
		if (Controller.gameType != Constants.GameType.kGameFree) {
			if (time > 0) {
				time -= Time.deltaTime;
				int mins = (int)(time / 60);
				int secs = (int)time % 60;
				timeLabel.text = "Time: " + mins + ":" + secs.ToString("D2");
			} else {
				ShowGameOver();
			}
		}
	}

	void OnDestroy() {
		// Session totals are saved on destroy, which also happens when RestartGame or QuitGame
		// loads a scene.
		UpdateStats();
		// Drops every pending Invoke and InvokeRepeating on this component.
		CancelInvoke();
		Destroy(sharedInstance);
		sharedInstance = null;
	}

	#endregion

	#region Game Logic

	void TurnOffLoading() {
		loadingPanel.gameObject.SetActive(false);
	}

	void SetupPlayer() {
		// Loads the prefab "Cars/Car_" plus carNumber from Resources.
		GameObject vehicle = Instantiate(Resources.Load("Cars/Car_" + Controller.carNumber)) as GameObject;
		player = vehicle.GetComponent<Player>();
		Camera.main.GetComponent<VehicleCameraController>().target = vehicle.transform;
		Camera.main.GetComponent<VehicleCameraController>().enabled = false;
		vehicle.transform.localScale = new Vector3(1, 1, 1);
		vehicle.transform.localEulerAngles = new Vector3(0, 0, 0);
		// Moves the camera back 3 units on local z while the follow controller is disabled, then
		// turns the controller back on.
		Camera.main.transform.localPosition -= new Vector3(0, 0, 3);
		Camera.main.GetComponent<VehicleCameraController>().enabled = true;
		int distance = 6;
		int height = 2;
		// Example: "Car_19(Clone)" becomes "Car_19" and then "19", which gives distance 10 and
		// height 4. "Car_5" yields "_5", which fails to parse, so val stays 0 and the defaults of
		// 6 and 2 remain. Cars 10 and 11 get height 3.
		string name = vehicle.name;
		name = name.Replace("(Clone)", string.Empty);
		string substring = name.Substring(name.Length - 2);
		int val = 0;
		int.TryParse(substring, out val);
		if (val == 19) {
			distance = 10;
			height = 4;
		} else if (val == 10 || val == 11) {
			height = 3;
		}
		Camera.main.GetComponent<VehicleCameraController>().smoothFollowSettings.distance = distance;
		Camera.main.GetComponent<VehicleCameraController>().smoothFollowSettings.height = height;
		// As a child at the car's origin, the traffic spawner travels with the player.
		trafficSpawner.parent = player.transform;
		trafficSpawner.localPosition = Vector3.zero;
		Invoke("RepairFirstTime", 0.5f);
	}

	void SetStartingPoint() {
		// Only the environment named by the starting point's parentEnv stays active. The traffics
		// array is indexed by the same number, so only traffics[startingPointNum] is shown. Each
		// KTTraffic child gets Move(show) before its group is switched on or off.
		int startingPointNum = Controller.GetStartingPoint();
		player.transform.position = startingPoints[startingPointNum].position;
		for (int i = 0; i < allEnvs.Length; i++) {
			if (startingPoints[startingPointNum].GetComponent<StartingPoint>().parentEnv != allEnvs[i]) {
				allEnvs[i].SetActive(false);
			}
		}
		for (int i = 0; i < traffics.Length; i++) {
			bool show = false;
			if (i == startingPointNum) {
				show = true;
			}
			for (int j = 0; j < traffics[i].transform.childCount; j++) {
				KTTraffic traffic = traffics[i].transform.GetChild(j).GetComponent<KTTraffic>();
				traffic.Move(show);
			}
			traffics[i].SetActive(show);
		}
	}

	void RepairFirstTime() {
		player.GetComponent<VehicleDamage>().Repair();
	}

	/// <summary>
	/// Takes the first active environment and reads the last character of its name as a digit. An
	/// environment ending in "2" activates heliControllers[1] with all of its flying objects.
	/// Nothing happens when the array is shorter than that number.
	/// </summary>
	void CheckForHeliActivation() {
		int num = 0;
		string envName = string.Empty;
		for (int i = 0; i < allEnvs.Length; i++) {
			if (allEnvs[i].activeSelf) {
				envName = allEnvs[i].name;
				break;
			}
		}
		int.TryParse(envName.Substring(envName.Length - 1), out num);
		if (heliControllers.Length >= num) {
			heliControllers[num - 1].Activate(heliControllers[num - 1].flyingObjects.Length);
			// Starts the blink sequence run by HideHeliLabel and ShowHeliCounter.
			heliLabel.text = "Helicopters";
			heliLabel.gameObject.SetActive(true);
			heliShowCounter = 4;
			print("show helis env= " + num);
			Invoke("HideHeliLabel", 0.5f);
		}
	}

	/// <summary>
	/// Works like CheckForHeliActivation but uses planeControllers, and it shares heliLabel for its
	/// message.
	/// </summary>
	void CheckForPlaneActivation() {
		int num = 0;
		string envName = string.Empty;
		for (int i = 0; i < allEnvs.Length; i++) {
			if (allEnvs[i].activeSelf) {
				envName = allEnvs[i].name;
				break;
			}
		}
		int.TryParse(envName.Substring(envName.Length - 1), out num);
		if (planeControllers.Length >= num) {
			planeControllers[num - 1].Activate(planeControllers[num - 1].flyingObjects.Length);
			heliLabel.text = "Planes";
			heliLabel.gameObject.SetActive(true);
			heliShowCounter = 4;
			print("show planes env= " + num);
			Invoke("HideHeliLabel", 0.5f);
		}
	}

	#region Heli Label

	void HideHeliLabel() {
		heliLabel.gameObject.SetActive(false);
		Invoke("ShowHeliCounter", 0.5f);
	}

	/// <summary>
	/// Trace with the counter at 4: the label shows at 0 s and hides at 0.5 s. It shows again at 1,
	/// 2, 3 and 4 s while the counter drops to 3, 2, 1 and 0. At 5 s the counter reaches -1 and the
	/// label is hidden for good.
	/// </summary>
	void ShowHeliCounter() {
		heliLabel.gameObject.SetActive(true);
		heliShowCounter--;
		if (heliShowCounter >= 0) {
			Invoke("HideHeliLabel", 0.5f);
		} else {
			heliLabel.gameObject.SetActive(false);
		}
	}

	#endregion

	#region Ad

	void ShowAdLabel() {
		adShowLabel.text = "Ad will be shown in\n" + adShowCounter + " seconds";
		if (!adShowLabel.gameObject.activeSelf) {
			adShowLabel.gameObject.SetActive(true);
		}
		Invoke("DecreaseCounter", 1f);
	}

	/// <summary>
	/// Trace: CheckForAds sets the counter to 5, and the label then reads 5, 4, 3, 2 and 1 a second
	/// apart. When the counter reaches 0, duringGamePlayAd is set and the interstitial is shown
	/// about five seconds after the check.
	/// </summary>
	void DecreaseCounter() {
		adShowCounter--;
		if (adShowCounter > 0) {
			ShowAdLabel();
		} else {
			AdManager.duringGamePlayAd = true;
			AdManager.ShowInterstitial(false);
			adShowLabel.gameObject.SetActive(false);
		}
	}

	#endregion

	#region Achievements

	void ShowRecordJumpNotification() {
		ShowAchNotification("Record Jump", recordJumpSource);
	}

	void ActivateJumpChecking() {
		canCheckForJump = true;
	}

	/// <summary>
	/// After ShowAchNotification the label toggles every 0.25 s: off, on, off, on. The fifth step,
	/// at 1.25 s, resets the count and leaves the label hidden.
	/// </summary>
	IEnumerator ShowLabel(bool show) {
		yield return new WaitForSeconds(0.25f);
		achLabel.gameObject.SetActive(show);
		achLabelShowCount++;
		if (achLabelShowCount >= 5) {
			achLabelShowCount = 0;
			achLabel.gameObject.SetActive(false);
		} else {
			CallLabelAgain(!show);
		}
	}

	void CallLabelAgain(bool show) {
		StartCoroutine(ShowLabel(show));
	}

	void ShowRecordDriftNotification() {
		ShowAchNotification("Record Drift", recordDriftSource);
	}

	/// <summary>
	/// Notifications are dropped, not queued, while the game complete label is blinking.
	/// </summary>
	void ShowAchNotification(string text, AudioSource source) {
		if (!isGameCompleteLabelShowing) {
			achLabel.text = text;
			achLabel.gameObject.SetActive(true);
			source.Play();
			StartCoroutine(ShowLabel(false));
		}
	}

	#endregion

	#region Bonus Cash

	void HideBonusCash() {
		bonusCashLabel.gameObject.SetActive(false);
	}

	void AwardSpeedBonus() {
		AddEarnedCash(100, "Speed Bonus");
		speedBonusSource.Play();
	}

	void AwardDoubleSpeedBonus() {
		AddEarnedCash(200, "Double Speed Bonus");
		doubleSpeedBonusSource.Play();
	}

	#endregion

	/// <summary>
	/// The speed record is written only when it is beaten. Kilometres are turned back into whole
	/// metres: 2.3456 km becomes 2345. hitsCount goes to the update call for the current mode, and
	/// free mode writes no hit count.
	/// </summary>
	void UpdateStats() {
		int recordSpeed = Controller.GetRecordSpeed();
		if (maxSpeed > recordSpeed) {
			Controller.UpdateRecordSpeed(maxSpeed);
		}
		int newDistance = (int)(distance * 1000f);
		Controller.UpdateTotalDistance(newDistance);
		Controller.UpdateTotalJump(totalJumpDistance);
		Controller.UpdateTotalDrift(totalDriftDistance);
		Controller.UpdateMoney(totalEarnedCash);
		Constants.GameType gameType = Controller.gameType;
		if (gameType == Constants.GameType.kGameBarrels) {
			Controller.UpdateBarrelsHit(hitsCount);
		} else if (gameType == Constants.GameType.kGameHelicopters) {
			Controller.UpdateHelisHit(hitsCount);
		} else if (gameType == Constants.GameType.kGamePlanes) {
			Controller.UpdatePlanesHit(hitsCount);
		} else if (gameType == Constants.GameType.kGameScore) {
			Controller.UpdateScoreHit(hitsCount);
		}
	}
	
	/// <summary>
	/// The panel's active state keeps this to one run. It raises GamePaused and disables mobile
	/// input, but it leaves timeScale unchanged.
	/// </summary>
	void ShowGameOver() {
		if (!gameOverPanel.activeSelf) {
			gameOverPanel.SetActive(true);
			AdManager.ShowInterstitial(false);
			if (GamePaused != null) {
				GamePaused();
			}
			player.GetComponent<MobileInputGet>().enabled = false;
		}
	}

	#endregion

	#region Sounds

	void PlayBackgroundMusic() {
		// Only the clip is swapped; Start already set the source to volume 0.3 with looping on.
		int index = Controller.GetBackgroundMusicIndex();
		backgroundMusic.clip = backgroundClips[index];
		backgroundMusic.Play();
	}

	/// <summary>
	/// Each call adds a new AudioSource to the main camera. The source uses linear rolloff, does
	/// not autoplay and does not loop; volume defaults to 1.
	/// </summary>
	AudioSource GetAudioSource(AudioClip clip, float volume = 1f) {
		AudioSource audioSource = Camera.main.gameObject.AddComponent<AudioSource>();
		audioSource.clip = clip;
		audioSource.rolloffMode = AudioRolloffMode.Linear;
		audioSource.volume = volume;
		audioSource.playOnAwake = false;
		audioSource.loop = false;
		return audioSource;
	}

	#endregion

	#region Utilities

	/// <summary>
	/// Returns null before any controller's Awake and after OnDestroy.
	/// </summary>
	public static GameController SharedController() {
		return sharedInstance;
	}

	#endregion

	#region Getters & Setters

	public Player Player {
		get {
			return player;
		}
	}

	#endregion

	#region Button Events

	public void ResetPressed() {
		if (isPaused) return;
		player.GetComponent<VehicleDebug>().ResetVehicleRotation();
	}

	#region Notification Events

	/// <summary>
	/// A new record is written to Controller right away. The record notification shows once until
	/// ResetJumpNotification clears the flag. The two bonus checks are independent, so a 160 m jump
	/// pays both 100 and 50. HideMessageLabel re-arms both bonuses, so each pays once per message.
	/// </summary>
	public void UpdateJumpDistance(string jumpString, int jumpDistance) {
		if (!canCheckForJump) return;
		if (!msgLabel.gameObject.activeSelf) {
			msgLabel.gameObject.SetActive(true);
		}
		msgLabel.text = jumpString;
		lastJumpDistance = jumpDistance;
		int recordJump = Controller.GetRecordJump();
		if (jumpDistance > recordJump) {
			Controller.UpdateRecordJump(jumpDistance);
			if (!hasShownRecordJumpNotification) {
				achLabelShowCount = 0;
				hasShownRecordJumpNotification = true;
				ShowRecordJumpNotification();
			}
		}
		if (jumpDistance >= 150 && canAwardBigJumpBonus) {
			canAwardBigJumpBonus = false;
			AddEarnedCash(100, "Big Jump Bonus");
			jump150mSource.Play();
		}
		if (jumpDistance >= 100 && canAwardJumpBonus) {
			canAwardJumpBonus = false;
			AddEarnedCash(50, "Jump Bonus");
			jump100mSource.Play();
		}
	}

	/// <summary>
	/// Appends the flip text under the jump text. The sound plays only when the count changed and
	/// the sound isn't already playing. The stored counts feed the flip bonus in HideMessageLabel.
	/// Strings containing neither "Front" nor "Back" only add text.
	/// </summary>
	public void ShowFlipMessage(string flipString, int flips) {
		msgLabel.text += "\n" + flipString;
		if (flipString.Contains("Front")) {
			if (!carFlipSource.isPlaying && flips != frontFlips) {
				carFlipSource.Play();
			}
			frontFlips = flips;
		} else if (flipString.Contains("Back")) {
			if (!carFlipSource.isPlaying && flips != backwardFlips) {
				carFlipSource.Play();
			}
			backwardFlips = flips;
		}
	}

	/// <summary>
	/// The record is saved right away; the notification shows once until ResetDriftNotification
	/// clears the flag.
	/// </summary>
	public void ShowDriftMessage(string driftString, int driftDistance) {
		if (!msgLabel.gameObject.activeSelf) {
			msgLabel.gameObject.SetActive(true);
		}
		msgLabel.text = driftString;
		lastDriftDistance = driftDistance;
		int recordDrift = Controller.GetRecordDrift();
		if (recordDrift < driftDistance) {
			Controller.UpdateRecordDrift(driftDistance);
			if (!hasShownRecordDriftNotification) {
				hasShownRecordDriftNotification = true;
				ShowRecordDriftNotification();
			}
		}
	}

	/// <summary>
	/// Pays out only if the label was visible. Example: a 137 m jump with 3 front flips pays 137 /
	/// 10 = 13, times 4 = 52, plus 200, for 252. An 87 m drift pays 8 * 10 = 80. Integer division
	/// drops leftover metres, and the higher tier of either flip direction decides the bonus.
	/// </summary>
	public void HideMessageLabel() {
		if (msgLabel.gameObject.activeSelf) {
			msgLabel.gameObject.SetActive(false);
			if (lastJumpDistance != -1) {
				totalJumpDistance += lastJumpDistance;
				int baseCash = (lastJumpDistance / 10) * 4;
				int bonus = 0;
				if (frontFlips >= 5 || backwardFlips >= 5) {
					bonus = 1000;
				} else if (frontFlips == 4 || backwardFlips == 4) {
					bonus = 400;
				} else if (frontFlips == 3 || backwardFlips == 3) {
					bonus = 200;
				} else if (frontFlips == 2 || backwardFlips == 2) {
					bonus = 100;
				} else if (frontFlips == 1 || backwardFlips == 1) {
					bonus = 50;
				}
				frontFlips = 0;
				backwardFlips = 0;
				AddEarnedCash(baseCash + bonus);
				lastJumpDistance = -1;
			}
			if (lastDriftDistance != -1) {
				totalDriftDistance += lastDriftDistance;
				AddEarnedCash((lastDriftDistance / 10) * 10);
				lastDriftDistance = -1;
			}
			// Re-arms the 100 m and 150 m jump bonuses for the next message.
			canAwardBigJumpBonus = true;
			canAwardJumpBonus = true;
		}
	}

	public void ResetJumpNotification() {
		hasShownRecordJumpNotification = false;
	}

	public void ResetDriftNotification() {
		hasShownRecordDriftNotification = false;
	}

	/// <summary>
	/// Zero and negative values are ignored. Each payout refreshes the cash label and flashes the
	/// bonus label. In score mode it also adds the same amount to hitsCount.
	/// </summary>
	public void AddEarnedCash(int val, string desc = "") {
		if (val > 0) {
			totalEarnedCash += val;
			UpdateMoney();
			UpdateBonusCash(val, desc);
			if (Controller.gameType == Constants.GameType.kGameScore) {
				IncreaseScore(val);
			}
		}
	}

	#endregion

	#region Car Events

	/// <summary>
	/// Subscribers are notified before the player's own lights change.
	/// </summary>
	public void LightsOn() {
		print("lightsOn");
		if (TurnOnLights != null) {
			TurnOnLights();
		}
		player.TurnOnLights();
	}

	public void LightsOff() {
		print("lights off");
		if (TurnOffLights != null) {
			TurnOffLights();
		}
		player.TurnOffLights();
	}

	public void RepairCar() {
		if (isPaused) return;
		player.GetComponent<VehicleDamage>().Repair();
		// Controller chooses which repair clip plays each time.
		repairSource.clip = repairClips[Controller.GetRepairClipIndex()];
		repairSource.Play();
	}

	public void ChangeCamera() {
		if (isPaused) return;
	}

	#endregion

	#region Game Events

	/// <summary>
	/// The timeScale checks make repeated pause or resume calls do nothing. Pausing also freezes
	/// the Update clock and every Invoke timer, because they use scaled time.
	/// </summary>
	public void PauseGame(bool pause) {
		if (pause) {
			if (Time.timeScale == 1f) {
				Time.timeScale = 0f;
				isPaused = true;
				pausePanel.SetActive(true);
				player.MuteEngineSound(true);
				if (GamePaused != null) {
					GamePaused();
				}
				backgroundMusic.mute = true;
			}
		} else {
			if (Time.timeScale == 0f) {
				Time.timeScale = 1f;
				isPaused = false;
				pausePanel.SetActive(false);
				player.MuteEngineSound(false);
				if (GameResumed != null) {
					GameResumed();
				}
				backgroundMusic.mute = false;
			}
		}
	}

	public void RestartGame() {
		Controller.ResetCoinsCount();
		// timeScale is global and stays at 0 after a pause, so it is reset before the scene
		// reloads.
		Time.timeScale = 1f;
		Application.LoadLevel(Application.loadedLevelName);
	}

	public void QuitGame() {
		Time.timeScale = 1f;
		Controller.ResetCoinsCount();
		Resources.UnloadUnusedAssets();
		Application.LoadLevel("CarSelectionScene");
	}

	#endregion

	#region Update Labels

	public void UpdateMoney() {
		cashLabel.text = "$ " + totalEarnedCash.ToString();
	}

	/// <summary>
	/// Example: a report of 250 adds 0.25 to distance, and the label shows one decimal place.
	/// </summary>
	public void UpdateDistance(float val) {
		distance += (val / 1000f);
		totalDistanceLabel.text = distance.ToString("F1") + " km";
	}

	/// <summary>
	/// The double bonus branch runs only when canAwardSpeedBonus is already false. Passing 180 pays
	/// 100, and a later call at 250 or more pays 200. Dropping below 150 re-arms both bonuses.
	/// </summary>
	public void UpdateSpeed(int val) {
		speedLabel.text = val + " km/h";
		if (val > maxSpeed) {
			maxSpeed = val;
		}
		if (val >= 180 && canAwardSpeedBonus) {
			canAwardSpeedBonus = false;
			AwardSpeedBonus();
		} else if (val >= 250 && canAwardDoubleSpeedBonus) {
			canAwardDoubleSpeedBonus = false;
			AwardDoubleSpeedBonus();
		}
		if (val < 150 && !canAwardSpeedBonus) {
			canAwardSpeedBonus = true;
		}
		if (val < 150 && !canAwardDoubleSpeedBonus) {
			canAwardDoubleSpeedBonus = true;
		}
	}

	/// <summary>
	/// Cancelling first keeps the label up for one full second after the latest payout.
	/// </summary>
	public void UpdateBonusCash(int val, string desc) {
		bonusCashLabel.text = "+$ " + val;
		if (!desc.Equals(string.Empty)) {
			bonusCashLabel.text += "\n" + desc;
		}
		bonusCashLabel.gameObject.SetActive(true);
		CancelInvoke("HideBonusCash");
		Invoke("HideBonusCash", 1f);
	}

	#endregion

	#region Explosion Effect

	public void ShowExplosion() {
		// If the effect is already showing, it is turned off before AutoDestruct.Activate runs
		// again.
		if (explosionEffect.activeSelf) {
			explosionEffect.SetActive(false);
		}
		explosionEffect.GetComponent<AutoDestruct>().Activate();
	}

	public void PlayHelicopterHitSound() {
		helicopterHitSource.Play();
	}

	/// <summary>
	/// Uses the same blink sequence as the helicopter and plane messages.
	/// </summary>
	public void ShowVehicleMessage(string msg) {
		heliLabel.text = msg;
		heliLabel.gameObject.SetActive(true);
		heliShowCounter = 4;
		Invoke("HideHeliLabel", 0.5f);
	}

	#endregion

	#region objective stuff

	public void PlayVictorySound() {
		victorySource.Play();
	}

	public void PlayObjectiveCompleteSound() {
		objectiveCompleteSource.Play();
	}

	/// <summary>
	/// The objective sound plays on every call. The victory sound plays once per session, when
	/// hitsCount first passes the record, and recordValue then follows hitsCount.
	/// </summary>
	public void IncreaseScore(int val = 1) {
		hitsCount += val;
		PlayObjectiveCompleteSound();
		if (hitsCount > recordValue) {
			if (!isVictorySoundPlayed) {
				isVictorySoundPlayed = true;
				PlayVictorySound();
			}
			recordValue = hitsCount;
		}
	}

	/// <summary>
	/// A flag kept in Controller limits this to once across sessions. While the label blinks,
	/// achievement notifications are suppressed.
	/// </summary>
	public void ShowGameCompleteLabel() {
		if (!Controller.IsGameCompleteShown()) {
			Controller.GameCompleteShown();
			isGameCompleteLabelShowing = true;
			gameCompleteLabel.text = "355!! 355!!\nYou Did it!";
			gameCompleteLabel.gameObject.SetActive(true);
			allCoinsCollectedSource.Play();
			InvokeRepeating("BlinkGameCompleteLabel", 0.5f, 0.5f);
		}
	}

	/// <summary>
	/// 90 toggles at 0.5 s each take about 45 s, then the label is hidden and notifications work
	/// again.
	/// </summary>
	void BlinkGameCompleteLabel() {
		gameCompleteLabelCount++;
		gameCompleteLabel.gameObject.SetActive(!gameCompleteLabel.gameObject.activeSelf);
		if (gameCompleteLabelCount >= 90) {
			isGameCompleteLabelShowing = false;
			gameCompleteLabel.gameObject.SetActive(false);
			CancelInvoke("BlinkGameCompleteLabel");
		}
	}

	#endregion

	#region Coins

	/// <summary>
	/// The count is capped at 355 for display. Milestones match exact counts only, so a count that
	/// skips past one never fires it.
	/// </summary>
	public void UpdateCoins(bool isStarting = false) {
		int count = Controller.GetCollectedCoins();
		if (count > 355) {
			count = 355;
		}
		coinsCountLabel.text = count + "/355";
		if (!isStarting) {
			switch (count) {
			case 10:
				ShowAchNotification("10 Coins!\nGetting it going", coinAchievementSource);
				break;
			case 20:
				ShowAchNotification("20 Coins!", coinAchievementSource);
				break;
			case 50:
				ShowAchNotification("50 Coins!", coinAchievementSource);
				break;
			case 70:
				ShowAchNotification("70 Coins!", coinAchievementSource);
				break;
			case 90:
				ShowAchNotification("Almost 100 Coins!", coinAchievementSource);
				break;
			case 100:
				ShowAchNotification("100 Coins!", coinAchievementSource);
				break;
			case 120:
				ShowAchNotification("Having Fun Yet?", coinAchievementSource);
				break;
			case 160:
				ShowAchNotification("160 Coins!\nMore than Halfway!", coinAchievementSource);
				break;
			case 200:
				ShowAchNotification("200 Coins!", coinAchievementSource);
				break;
			case 210:
				ShowAchNotification("Getting Harder!!", coinAchievementSource);
				break;
			case 240:
				ShowAchNotification("This is not easy!", coinAchievementSource);
				break;
			case 270:
				ShowAchNotification("Wow, well done!", coinAchievementSource);
				break;
			case 300:
				ShowAchNotification("300 Coins!\nAlmost there!", coinAchievementSource);
				break;
			}

		}
	}

	#endregion

	#region gui functions

	/// <summary>
	/// When no interstitial is available, nothing shows until the next repeating check.
	/// </summary>
	public bool CheckForAds() {
		if (AdManager.IsInterstitialAvailable()) {
			adShowCounter = 5;
			ShowAdLabel();
			return true;
		} else {
			return false;
		}
	}

	#endregion
		
	#endregion

}
