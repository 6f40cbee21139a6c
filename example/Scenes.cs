/*
 * Registers three scene builders by name in Application.scenes and fills Resources with six car
 * prefabs, a notifications controller prefab and two materials, so Register has to run before any
 * level is loaded or any of those assets is loaded. Engine.LoadLevel and Engine.Instantiate raise
 * the loading count while a builder runs, so no component wakes until the whole hierarchy exists
 * and every field is wired. Each builder assembles objects through small helpers: Make creates,
 * tags, parents and activates an object, Label adds a Text, and Sound adds an AudioSource with a
 * named placeholder clip. Car is shared by the Resources prefabs and the car selection slots,
 * which pass a callback that runs before the car's own components. The gameplay scene builds three
 * parallel environments, then shared props, coins, effects and a practice timetable.
 */
using System;
using DigitalRuby.ThunderAndLightning;
using EVP;
using SWS;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the three scenes and the Resources in code, as Unity would load them from the project's
/// data. Clips, materials and textures are blank placeholders with names. Effects that have no text
/// of their own (lights, weather, fire) carry a Text, so the console screen shows them while active.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Assigning through the dictionary indexers means a second call overwrites the entries instead
	/// of throwing. Until this runs, Engine.LoadLevel fails with KeyNotFoundException on any scene
	/// name, and Resources.Load gives null.
	/// </summary>
	public static void Register()
	{
		Application.scenes["MainMenuScene"] = MainMenuScene;
		Application.scenes["CarSelectionScene"] = CarSelectionScene;
		Application.scenes["GamePlayScene"] = GamePlayScene;
		for (int i = 1; i <= 6; i++) {
			// The copy is needed because a for loop shares one variable across iterations. Without
			// it, every lambda would see i after the loop ends, so all six prefabs would build
			// Car_7.
			int n = i;
			// The car is built only when the prefab is instantiated, so each Instantiate gets a
			// fresh hierarchy, which Engine.Instantiate renames, for example to "Car_3(Clone)".
			Resources.assets["Cars/Car_" + n] = new Prefab { name = "Car_" + n, build = () => Car(n, null) };
		}
		Resources.assets["NotificationsController"] = new Prefab { name = "NotificationsController", build = () => {
			// The controller object carries the tag "NotController", not its own name.
			GameObject go = Make("NotificationsController", null, true, "NotController");
			go.AddComponent<NotificationsController>();
			return go;
		} };
		Resources.assets["Materials/roads"] = new Material { name = "roads" };
		Resources.assets["Materials/roadsK"] = new Material { name = "roadsK" };
	}

	#region Helpers

	/// <summary>
	/// The defaults give an active, untagged root. The active flag is applied last, after the tag
	/// and the parent are set.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, bool active = true, string tag = "Untagged")
	{
		GameObject go = new GameObject(name);
		go.tag = tag;
		if (parent != null) {
			go.transform.parent = parent.transform;
		}
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Each label gets its own untagged child object, so the returned Text's gameObject is the
	/// thing to store when a field wants an object. The text is empty unless one is given.
	/// </summary>
	static Text Label(string name, GameObject parent = null, string text = "", bool active = true)
	{
		Text label = Make(name, parent, active).AddComponent<Text>();
		label.text = text;
		return label;
	}

	/// <summary>
	/// Panels are always inactive roots, untagged, with the title in a Text on the panel object
	/// itself.
	/// </summary>
	static GameObject Panel(string name, string title)
	{
		GameObject panel = Make(name, null, false);
		panel.AddComponent<Text>().text = title;
		return panel;
	}

	/// <summary>
	/// The length, 1 s unless given, decides how long a non-looping AudioSource reports isPlaying
	/// after Play.
	/// </summary>
	static AudioClip Clip(string name, float length = 1f)
	{
		return new AudioClip { name = name, length = length };
	}

	/// <summary>
	/// A new AudioSource is added on every call, so one object given two sounds carries two
	/// sources.
	/// </summary>
	static AudioSource Sound(GameObject go, string clip, float length = 1f)
	{
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = Clip(clip, length);
		return source;
	}

	/// <summary>
	/// The three labels are children named after the popup. For example, "VideoPopup" gives
	/// VideoPopupTitle, VideoPopupMessage and VideoPopupButton.
	/// </summary>
	static Popup MakePopup(string name, GameObject parent, bool active)
	{
		GameObject go = Make(name, parent, active);
		Popup popup = go.AddComponent<Popup>();
		popup.titleText = Label(name + "Title", go);
		popup.msgText = Label(name + "Message", go);
		popup.buttonText = Label(name + "Button", go);
		return popup;
	}

	static Vector3[] Path(float x, float y, float z, float dx, float dz)
	{
		// The corners of a rectangle in the plane at height y, in order around it. With x 1020, z
		// 20, dx 20 and dz 60 the points are (1020,0,20), (1040,0,20), (1040,0,80) and
		// (1020,0,80).
		return new[] { new Vector3(x, y, z), new Vector3(x + dx, y, z), new Vector3(x + dx, y, z + dz), new Vector3(x, y, z + dz) };
	}

	#endregion

	/// <summary>A car of Resources/Cars. The car selection's copies get their own parts first.</summary>
	static GameObject Car(int number, Action<GameObject> first)
	{
		// The tag is "Player". The callback runs before any component is added, so whatever it
		// adds precedes the car's own components.
		GameObject car = Make("Car_" + number, null, true, "Player");
		if (first != null) {
			first(car);
		}
		Player player = car.AddComponent<Player>();
		car.AddComponent<VehicleParent>();
		car.AddComponent<VehicleDamage>();
		car.AddComponent<VehicleDebug>();
		// Input from this component starts switched off on every car, both prefab and selection
		// copy.
		car.AddComponent<MobileInputGet>().enabled = false;
		car.AddComponent<Rigidbody>();
		car.AddComponent<BoxCollider>();
		// player.lights is the inactive label object, and the Light goes on that same object, so
		// activating it shows the light and its text together.
		player.lights = Label("Lights", car, "on", false).gameObject;
		player.lights.AddComponent<Light>();
		player.tailLightsRenderer = Make("TailLights", car).AddComponent<MeshRenderer>();
		player.tailLightsRenderer.material = new Material { name = "tail lights" };
		player.normalTexture = new Texture { name = "tail lights normal" };
		player.brakeTexture = new Texture { name = "tail lights brake" };
		// The landing trigger is a child with a trigger collider whose LandingTrigger points back
		// at this car's Player.
		GameObject trigger = Make("LandingTrigger", car);
		trigger.AddComponent<BoxCollider>().isTrigger = true;
		trigger.AddComponent<LandingTrigger>().player = player;
		return car;
	}

	static void MainMenuScene()
	{
		GameObject go = Make("MainMenu");
		MainMenu menu = go.AddComponent<MainMenu>();
		// The button row is a single label whose text lists the choices separated by bars, not
		// separate objects.
		menu.buttons = Label("Buttons", go, "Barrels | Helicopters | Planes | Score | Free Play | Practice").gameObject;
		// The loading group starts inactive, with its "Loading..." text as a child.
		menu.loadingGroup = Make("LoadingGroup", go, false);
		Label("LoadingText", menu.loadingGroup, "Loading...");
		menu.buttonClick = Sound(go, "click");
	}

	static void CarSelectionScene()
	{
		// The root is tagged "CarSelectionObj", and the background starts inactive.
		GameObject go = Make("CarSelection", null, true, "CarSelectionObj");
		CarSelection selection = go.AddComponent<CarSelection>();
		selection.background = Label("Background", go, "Loading...", false).gameObject;
		selection.cars = Make("Cars", go);
		Controller.UnlockType[] types = { Controller.UnlockType.kUnlocked, Controller.UnlockType.kCash, Controller.UnlockType.kTotalDistance,
			Controller.UnlockType.kTotalJump, Controller.UnlockType.kTotalDrift, Controller.UnlockType.kCash };
		// types and values pair up by index with slot i. Slot1 is kUnlocked with 0, Slot3 is
		// kTotalDistance with 2, and Slot6 is kCash with 40000. Both arrays must keep six entries
		// to match the loop bound.
		int[] values = { 0, 5000, 2, 300, 200, 40000 };
		for (int i = 0; i < 6; i++) {
			// RemoveComps strips every script below it, so SelectCar sits on a holder above the copy.
			GameObject slot = Make("Slot" + (i + 1), selection.cars);
			SelectCar select = slot.AddComponent<SelectCar>();
			select.unlockType = types[i];
			select.unlockValue = values[i];
			// The slots sit 20 units apart on x, from 0 for Slot1 to 100 for Slot6.
			slot.transform.localPosition = new Vector3(i * 20, 0, 0);
			// The car is built as a root and then moved under its slot. The callback puts
			// RemoveComps ahead of the car's components.
			Car(i + 1, copy => copy.AddComponent<RemoveComps>()).transform.parent = slot.transform;
		}
		selection.interactableElements = Label("Interactable", go, "< Left | Right > | Car Stats | Total Stats | More Money | Share").gameObject;
		// The buy and drive buttons are children of the interactable row, so hiding that row hides
		// them too.
		selection.buyButton = Label("BuyButton", selection.interactableElements, "Buy").gameObject;
		selection.driveButton = Label("DriveButton", selection.interactableElements, "Drive").gameObject;
		// The purchases panel starts hidden, and its video popup is hidden inside it. The panel
		// keeps a reference back to the selection.
		GameObject panel = Label("PurchasesPanel", go, "Watch Video | Rate Us", false).gameObject;
		selection.purchasesPanel = panel.AddComponent<PurchasesPanel>();
		selection.purchasesPanel.watchVideoButton = Label("WatchVideoButton", panel, "Watch Video").gameObject;
		selection.purchasesPanel.popup = MakePopup("VideoPopup", panel, false);
		selection.purchasesPanel.carSelection = selection;
		// Unlike the video popup, the low balance popup is created active, directly under the
		// selection root.
		selection.lowBalancePopup = MakePopup("Popup", go, true);
		selection.cashText = Label("CashText", go);
		selection.infoText = Label("InfoText", go);
		// Total stats and car stats are inactive groups whose Text fields are children of the
		// group.
		GameObject total = Make("TotalStats", go, false);
		selection.totalStats = total.AddComponent<TotalStats>();
		selection.totalStats.totalDistanceText = Label("TotalDistance", total);
		selection.totalStats.bestJumpText = Label("BestJump", total);
		selection.totalStats.totalJumpText = Label("TotalJump", total);
		selection.totalStats.bestDriftText = Label("BestDrift", total);
		selection.totalStats.totalDriftText = Label("TotalDrift", total);
		selection.totalStats.cashEarnedText = Label("CashEarned", total);
		selection.totalStats.cashAvailableText = Label("CashAvailable", total);
		GameObject stats = Make("CarStats", go, false);
		selection.carStats = stats.AddComponent<CarStats>();
		selection.carStats.topSpeedText = Label("TopSpeed", stats);
		selection.carStats.bestJumpText = Label("CarBestJump", stats);
		selection.carStats.bestDriftText = Label("CarBestDrift", stats);
		// The buy and click sounds each get their own object, so the two sources can play
		// independently.
		selection.buySource = Sound(Make("BuySound", go), "buy");
		selection.clickSource = Sound(Make("ClickSound", go), "click");
		// ShareController is a separate root outside the selection hierarchy.
		Make("ShareController").AddComponent<ShareController>();
	}

	static FlyController Fleet(string name, string craft, float height)
	{
		// The controller starts inactive, and its four aircraft are children. Helicopters and
		// planes alike are tagged "Heli" and get a looping 8 s clip named after the craft in lower
		// case, such as "plane".
		GameObject go = Make(name, null, false);
		FlyController controller = go.AddComponent<FlyController>();
		// The array size must equal the loop count of 4, since each slot is filled by index.
		controller.flyingObjects = new FlyingObject[4];
		for (int i = 0; i < 4; i++) {
			GameObject aircraft = Make(craft + "_" + (i + 1), go, true, "Heli");
			aircraft.AddComponent<Rigidbody>();
			aircraft.AddComponent<BoxCollider>();
			Sound(aircraft, craft.ToLower(), 8f).loop = true;
			splineMove path = aircraft.AddComponent<splineMove>();
			// Each aircraft flies a straight line at the given height, offset 30 units on x. For
			// example, Plane_3 (i = 2) goes from (60,120,200) to (60,120,-200).
			path.waypoints = new[] { new Vector3(i * 30, height, 200), new Vector3(i * 30, height, -200) };
			path.speed = 50f;
			FlyingObject flyer = aircraft.AddComponent<FlyingObject>();
			flyer.topPropeller = Make("Propeller", aircraft).transform;
			controller.flyingObjects[i] = flyer;
		}
		return controller;
	}

	static void GamePlayScene()
	{
		GameController game = Make("GameController").AddComponent<GameController>();
		// The MainCamera tag plus the Camera component are what the engine's Camera.main lookup
		// needs on an active object.
		GameObject cam = Make("MainCamera", null, true, "MainCamera");
		cam.AddComponent<Camera>();
		cam.AddComponent<VehicleCameraController>();
		game.playerCameraCombo = cam.transform;
		// All three panels start inactive.
		game.pausePanel = Panel("PausePanel", "Paused");
		game.gameOverPanel = Panel("GameOverPanel", "Game Over");
		game.loadingPanel = Panel("LoadingPanel", "Loading...");
		game.msgLabel = Label("MsgLabel");
		game.achLabel = Label("AchLabel");
		// The distance and speed labels start with zero readings. The other labels start empty.
		game.totalDistanceLabel = Label("DistanceLabel", null, "0.0 km");
		game.speedLabel = Label("SpeedLabel", null, "0 km/h");
		game.cashLabel = Label("CashLabel");
		game.bonusCashLabel = Label("BonusCashLabel");
		game.adShowLabel = Label("AdLabel");
		game.heliLabel = Label("HeliLabel");
		game.coinsCountLabel = Label("CoinsLabel");
		game.timeLabel = Label("TimeLabel");
		game.gameCompleteLabel = Label("GameCompleteLabel");
		game.shadows = Make("Shadows").transform;
		game.trafficSpawner = Make("TrafficSpawner").transform;
		game.recordJumpClip = Clip("record jump");
		game.recordDriftClip = Clip("record drift");
		game.speedBonusClip = Clip("speed bonus");
		game.doubleSpeedBonusClip = Clip("double speed bonus");
		game.jump150mClip = Clip("jump 150 m");
		game.jump100mClip = Clip("jump 100 m");
		game.helicopterHitClip = Clip("helicopter hit");
		// The victory and all-coins clips last 3 s, the music tracks 60 s each, and the rest the 1
		// s default.
		game.victoryClip = Clip("victory", 3f);
		game.objectiveCompleteClip = Clip("objective complete");
		game.allCoinsCollectedClip = Clip("all coins collected", 3f);
		game.coinAchievementClip = Clip("coin achievement");
		game.carFlipClip = Clip("car flip");
		game.repairClips = new[] { Clip("repair 1"), Clip("repair 2") };
		game.backgroundClips = new[] { Clip("music 1", 60f), Clip("music 2", 60f), Clip("music 3", 60f) };
		game.firstHeliShowTimeInSeconds = 10f;
		game.otherHeliShowTimeInSeconds = 30f;
		game.firstPlaneShowTimeInSeconds = 20f;
		game.otherPlaneShowTimeInSeconds = 30f;
		game.adShowTimeInSeconds = 45f;

		// The explosion is an inactive template with a 2 s AutoDestruct, a 0.5 s sound delay and
		// deactivation instead of destruction. Its sparks child is likewise set only to
		// deactivate.
		GameObject explosion = Label("Explosion", null, "boom", false).gameObject;
		AutoDestruct autoDestruct = explosion.AddComponent<AutoDestruct>();
		autoDestruct.removalTimeInSeconds = 2f;
		autoDestruct.soundDelay = 0.5f;
		autoDestruct.shouldDeactivate = true;
		Sound(explosion, "explosion");
		GameObject sparks = Label("ExplosionSparks", explosion, "sparks").gameObject;
		sparks.AddComponent<ParticleSystem>();
		sparks.AddComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = true;
		game.explosionEffect = explosion;

		// The five arrays share index e. Environment e's starting point, traffic, helicopters and
		// planes all sit at the same index, so the three lengths must match the loop bound.
		game.allEnvs = new GameObject[3];
		game.startingPoints = new Transform[3];
		game.traffics = new GameObject[3];
		game.heliControllers = new FlyController[3];
		game.planeControllers = new FlyController[3];
		for (int e = 0; e < 3; e++) {
			string n = (e + 1).ToString();
			game.allEnvs[e] = Make("Env" + n);
			GameObject start = Make("StartingPoint" + n);
			// The starting points lie 1000 units apart on x: 0, 1000 and 2000.
			start.transform.position = new Vector3(e * 1000, 0, 0);
			start.AddComponent<StartingPoint>().parentEnv = game.allEnvs[e];
			game.startingPoints[e] = start.transform;
			game.traffics[e] = Make("Traffic" + n);
			for (int k = 1; k <= 2; k++) {
				GameObject car = Make("Traffic" + n + "Car" + k, game.traffics[e]);
				car.AddComponent<Rigidbody>();
				car.AddComponent<BoxCollider>();
				splineMove path = car.AddComponent<splineMove>();
				// Each traffic car loops a 20 by 60 rectangle offset by its environment and
				// number. For example, Traffic2Car2 (e = 1, k = 2) starts at x 1020, z 20.
				path.waypoints = Path(e * 1000 + k * 10, 0, 20, 20, 60);
				path.loop = true;
				KTTraffic traffic = car.AddComponent<KTTraffic>();
				traffic.tires = new[] { Make("Tire1", car).transform, Make("Tire2", car).transform };
				GameObject body = Make("Traffic" + n + "Car" + k + "Body", car);
				body.AddComponent<MeshRenderer>();
				// The body child holds the renderer, and its KTTrafficRenderer points at the car's
				// KTTraffic on the parent.
				body.AddComponent<KTTrafficRenderer>().parent = traffic;
			}
			// Every environment gets its own fleets, with helicopters at height 40 and planes at
			// 120.
			game.heliControllers[e] = Fleet("HeliController" + n, "Helicopter", 40f);
			game.planeControllers[e] = Fleet("PlaneController" + n, "Plane", 120f);
			// Each environment gets two tagged triggers, such as EnvTrigger1On and EnvTrigger1Off,
			// which differ only in enablesEnv. Both refer to the same environment and traffic.
			foreach (bool enables in new[] { true, false }) {
				GameObject trigger = Make("EnvTrigger" + n + (enables ? "On" : "Off"), null, true, "EnvTrigger");
				trigger.AddComponent<BoxCollider>().isTrigger = true;
				EnvTrigger envTrigger = trigger.AddComponent<EnvTrigger>();
				envTrigger.envToControl = game.allEnvs[e];
				envTrigger.traffic = game.traffics[e];
				envTrigger.enablesEnv = enables;
			}
		}

		Make("GamePlayClickHandler").AddComponent<GamePlayClickHandler>();
		GameObject coins = Make("CoinsParent");
		for (int i = 1; i <= 12; i++) {
			// Twelve coins tagged "Coin" go under CoinsParent, whose component is added after its
			// children exist.
			GameObject coin = Make("Coin" + i, coins, true, "Coin");
			coin.AddComponent<Animation>();
			coin.AddComponent<BoxCollider>();
			coin.AddComponent<MeshRenderer>();
			Sound(coin, "coin");
			coin.AddComponent<Coin>();
		}
		coins.AddComponent<CoinsParent>();

		GameObject loot = Make("Loot", null, true, "Loot");
		loot.AddComponent<BoxCollider>();
		loot.AddComponent<MeshRenderer>();
		Sound(loot, "loot", 1f);
		// The loot value is 500, with a spinning Rotate component.
		loot.AddComponent<Loot>().lootVal = 500;
		loot.AddComponent<Rotate>();

		GameObject rocket = Make("Rocket", null, true, "Rocket");
		// The rocket is kinematic, so the engine never moves it by velocity and AddForce has no
		// effect on it. Its fire child starts hidden.
		rocket.AddComponent<Rigidbody>().isKinematic = true;
		rocket.AddComponent<BoxCollider>();
		Sound(rocket, "rocket", 3f);
		rocket.AddComponent<Rocket>().particleEffect = Label("RocketFire", rocket, "fire", false).gameObject;

		foreach (string name in new[] { "Barrel_03", "Barrel_01", "LampPost" }) {
			// The three props share the "Collideable" tag. Their hit clips are named from the
			// lower-case name, such as "barrel_03 hit". Only the lamp post gets a lit child Light
			// and a LampPost component, which is added after Collideable.
			GameObject prop = Make(name, null, true, "Collideable");
			if (name == "LampPost") {
				Label("LampLight", prop, "lit").gameObject.AddComponent<Light>();
			}
			prop.AddComponent<Rigidbody>();
			prop.AddComponent<MeshRenderer>();
			Sound(prop, name.ToLower() + " hit");
			prop.AddComponent<Collideable>();
			if (name == "LampPost") {
				prop.AddComponent<LampPost>();
			}
		}
		GameObject kinematic = Make("KinematicTrigger");
		// A standalone trigger collider with KinematicTrigger, placed at the origin like most
		// objects here.
		kinematic.AddComponent<BoxCollider>().isTrigger = true;
		kinematic.AddComponent<KinematicTrigger>();

		GameObject effects = Make("EffectsHandler");
		EffectsHandler handler = effects.AddComponent<EffectsHandler>();
		// The three weather effects start hidden. The lightning object is active from the start.
		handler.heavyRain = Label("HeavyRain", effects, "rain", false).gameObject;
		handler.heavySnow = Label("HeavySnow", effects, "snow", false).gameObject;
		handler.fireRain = Label("FireRain", effects, "fire rain", false).gameObject;
		handler.thunderAndLightening = Make("Lightning", effects).AddComponent<ThunderAndLightningScript>();
		// These two are in minutes, so the maximum rain time of 0.25 works out to 15 s.
		handler.timeToRainInMin = 1f;
		handler.maxRainTimeInMin = 0.25f;

		ActionsController actions = Make("ActionsController").AddComponent<ActionsController>();
		actions.effectHandler = handler;
		actions.chaseCar = Label("ChaseCar", null, "chasing", false).gameObject;
		// The practice fleets are separate from the three environments' fleets and start inactive,
		// as every Fleet does.
		actions.heliController = Fleet("PracticeHelis", "Helicopter", 40f);
		actions.planesController = Fleet("PracticePlanes", "Plane", 120f);
		// Seconds from the round's start (rain times in minutes), inside the 2:00 timer and clear of
		// the game's own ad countdowns at 45 and 90 s.
		actions.practiceRainDelay = 3f;
		// At the stated minute units, the practice rain lasts 0.25 min, which is 15 s, and the
		// fire rain lasts 0.2 min, which is 12 s.
		actions.practiceRainTime = 0.25f;
		actions.practiceFireRainDelay = 6f;
		actions.practiceFireRainTime = 0.2f;
		actions.practiceTwoHeliFlyDelay = 10f;
		actions.practiceChaseCar1Delay = 15f;
		actions.practiceChaseCar1Duration = 8f;
		actions.practiceTwoPlanesFlyDelay = 20f;
		actions.practiceThreeHeliFlyDelay = 30f;
		actions.practiceChaseCar2Delay = 40f;
		actions.practiceThreePlanesFlyDelay = 48f;
		actions.practiceThreeHeli2FlyDelay = 60f;
		actions.practiceFourPlanesFlyDelay = 72f;
		actions.practiceFourHeliFlyDelay = 82f;
		// This is the last entry in the timetable: the third chase begins at 95 s and runs for 10
		// s.
		actions.practiceChaseCar3Delay = 95f;
		actions.practiceChaseCar3Duration = 10f;
	}
}
