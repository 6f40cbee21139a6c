/*
 * Drives GamePlayScene through GameRun with scripted command strings and checks the text lines
 * each command leaves behind. Each test builds one script: menu press, trigger calls, waits and
 * property reads, separated by semicolons. It then picks the lines after the nth occurrence of a
 * command with After, reads the final state with Screen, or scans the whole Output. Several tests
 * call Run a second time on the same GameRun to check that collected coins, loot and rockets stay
 * gone in a later run.
 */
using System.Globalization;
using System.Linq;
using Xunit;

/// <summary>Coins, loot, rockets, props, traffic, environments, weather and effects in GamePlayScene.</summary>
public class WorldTests
{
	/// <summary>
	/// Script prefix that fires the landing trigger on the object named right after it.
	/// </summary>
	const string Touch = "LandingTrigger OnTriggerEnter ";
	/// <summary>
	/// Opens free play and waits 1.5 seconds before the test's own commands run.
	/// </summary>
	const string Start = "MainMenu FreePlayPressed; wait 1.5; ";

	[Fact]
	public void CoinsPayOnceCountUpAndStayCollectedInLaterRuns()
	{
		using (GameRun game = new GameRun()) {
			// Coin1 is touched twice, once alone and again at the start of the 1 to 12 range, so
			// its second occurrence checks that a repeat touch pays nothing.
			game.Run(Start + Touch + "Coin1; " + string.Join("; ", Enumerable.Range(1, 12).Select(i => Touch + "Coin" + i)) + "; quit");
			string[] first = game.After(Touch + "Coin1");
			Assert.Contains("sound: coin", first);
			Assert.Contains("CashLabel: $ 100", first);
			Assert.Contains("CoinsLabel: 1/355", first);
			// The repeat touch plays no coin sound, and the cash stays at 100 rather than rising
			// to 200.
			Assert.DoesNotContain("sound: coin", game.After(Touch + "Coin1", 2));
			Assert.Contains("CashLabel: $ 100", game.After(Touch + "Coin1", 2));
			Assert.Contains("AchLabel: 10 Coins! / Getting it going", game.After(Touch + "Coin10"));
			// The completion label must not show at Coin11, only once Coin12 is touched.
			Assert.DoesNotContain(game.After(Touch + "Coin11"), l => l.StartsWith("GameCompleteLabel"));
			Assert.Contains("GameCompleteLabel: 355!! 355!! / You Did it!", game.After(Touch + "Coin12"));
			Assert.Contains("sound: all coins collected", game.After(Touch + "Coin12"));
			// The second run starts from the first run's saved progress, so the counter already
			// reads 12 and Coin1 no longer exists.
			game.Run(Start + Touch + "Coin1");
			Assert.Contains("CoinsLabel: 12/355", game.After("wait 1.5"));
			Assert.Contains("no object for argument: Coin1", game.Screen());
			Assert.DoesNotContain(game.Output.Split('\n'), l => l.StartsWith("GameCompleteLabel"));
		}
	}

	[Fact]
	public void LootTurnsPaysOnceAndIsGoneWhenItsSoundEndsAndInLaterRuns()
	{
		const string Angles = "get Loot Transform.localEulerAngles";
		using (GameRun game = new GameRun()) {
			game.Run(Start + Angles + "; wait 0.5; " + Angles + "; " + Touch + "Loot; " + Touch + "Loot; wait 1; " + Touch + "Loot");
			// Takes the second output line of each angle read and splits it at commas, keeping the
			// y component; the two reads fall on either side of the 0.5 second wait.
			float[] turned = new[] { 1, 2 }.Select(n => float.Parse(game.After(Angles, n)[1].Split(',')[1], CultureInfo.InvariantCulture)).ToArray();
			// The y angle must grow by 25 degrees, within one decimal place, across that half
			// second.
			Assert.Equal(25f, turned[1] - turned[0], 1);
			Assert.Contains("sound: loot", game.After(Touch + "Loot"));
			// A second touch right after the first leaves the cash at 500 and plays no loot sound
			// again.
			Assert.Contains("CashLabel: $ 500", game.After(Touch + "Loot", 2));
			Assert.DoesNotContain("sound: loot", game.After(Touch + "Loot", 2));
			// By the third touch, a second later, the loot no longer exists.
			Assert.Contains("no object for argument: Loot", game.Screen());
			game.Run(Start + Touch + "Loot");
			Assert.Contains("no object for argument: Loot", game.Screen());
		}
	}

	[Fact]
	public void ARocketPaysAtOnceTakesOffASecondLaterAndIsHiddenHighUp()
	{
		using (GameRun game = new GameRun()) {
			// Touches twice at once, then waits one second for takeoff, reads the rigidbody and
			// waits four more seconds for it to climb.
			game.Run(Start + Touch + "Rocket; " + Touch + "Rocket; wait 1; get Rocket Rigidbody.isKinematic; wait 4");
			Assert.Contains("CashLabel: $ 200", game.After(Touch + "Rocket"));
			Assert.DoesNotContain("sound: rocket", game.After(Touch + "Rocket"));
			Assert.Contains("CashLabel: $ 200", game.After(Touch + "Rocket", 2));
			Assert.Contains("sound: rocket", game.After("wait 1"));
			Assert.Contains("RocketFire: fire", game.After("wait 1"));
			Assert.Contains("Rocket Rigidbody.isKinematic = False", game.After("get Rocket Rigidbody.isKinematic"));
			// The final screen, after the four-second wait, no longer shows the rocket's fire.
			Assert.DoesNotContain("RocketFire: fire", game.Screen());
			game.Run(Start + Touch + "Rocket");
			Assert.Contains("no object for argument: Rocket", game.Screen());
		}
	}

	[Fact]
	public void ABarrelExplodesAndScoresOnceAndTheExplosionEndsOnTime()
	{
		using (GameRun game = new GameRun()) {
			// Two touches 0.6 seconds apart, then one more second, cover the first blast, a repeat
			// hit and the end of the explosion.
			game.Run("MainMenu BarrelsPressed; wait 1.5; " + Touch + "Barrel_03; wait 0.6; " + Touch + "Barrel_03; wait 0.6; wait 1");
			string[] first = game.After(Touch + "Barrel_03");
			Assert.Contains("sound: barrel_03 hit", first);
			Assert.Contains("sound: objective complete", first);
			Assert.Contains("Explosion: boom", first);
			Assert.Contains("ExplosionSparks: sparks", first);
			Assert.Contains("sound: explosion", game.After("wait 0.6"));
			string[] second = game.After(Touch + "Barrel_03", 2);
			Assert.Contains("sound: barrel_03 hit", second);
			Assert.DoesNotContain("sound: objective complete", second);
			// Only the first touch scores the objective; the repeat still makes a hit sound, and
			// by the second 0.6 second wait the sparks are gone while the explosion still shows.
			Assert.DoesNotContain("ExplosionSparks: sparks", game.After("wait 0.6", 2));
			Assert.Contains("Explosion: boom", game.After("wait 0.6", 2));
			Assert.DoesNotContain("Explosion: boom", game.Screen());
		}
	}

	[Fact]
	public void InsideAKinematicTriggerPropsAndTrafficTurnDynamicAndAHitPropAtRestIsHiddenOutOfView()
	{
		using (GameRun game = new GameRun()) {
			string isKinematic = "get Barrel_01 Rigidbody.isKinematic";
			// Covers entering and leaving the trigger for a barrel and a car, then a barrel hit
			// inside the trigger that goes out of view and back.
			game.Run(Start + "KinematicTrigger OnTriggerEnter Barrel_01; " + isKinematic + "; KinematicTrigger OnTriggerExit Barrel_01; wait 0.5; " + isKinematic + "; "
				+ "KinematicTrigger OnTriggerEnter Traffic1Car1; get Traffic1Car1 Rigidbody.isKinematic; KinematicTrigger OnTriggerExit Traffic1Car1; get Traffic1Car1 Rigidbody.isKinematic; "
				+ "KinematicTrigger OnTriggerEnter Barrel_01; " + Touch + "Barrel_01; KinematicTrigger OnTriggerExit Barrel_01; Barrel_01 OnBecameInvisible; wait 1; Barrel_01 OnBecameVisible");
			Assert.Contains("Barrel_01 Rigidbody.isKinematic = False", game.After(isKinematic));
			Assert.Contains("Barrel_01 Rigidbody.isKinematic = True", game.After(isKinematic, 2));
			Assert.Contains("Traffic1Car1 Rigidbody.isKinematic = False", game.After("get Traffic1Car1 Rigidbody.isKinematic"));
			Assert.Contains("Traffic1Car1 Rigidbody.isKinematic = True", game.After("get Traffic1Car1 Rigidbody.isKinematic", 2));
			Assert.Contains("sound: barrel_01 hit", game.After(Touch + "Barrel_01"));
			Assert.Contains("no active object: Barrel_01", game.Screen());
		}
	}

	[Fact]
	public void TrafficFollowsItsPathIsKnockedLooseByThePlayerAndPutBackOutOfView()
	{
		using (GameRun game = new GameRun()) {
			string where = "get Traffic1Car1 Transform.position";
			game.Run(Start + where + "; wait 0.5; " + where + "; Traffic1Car1 OnCollisionEnter Car_1(Clone); " + where + "; wait 0.5; " + where
				+ "; get Traffic1Car1 Rigidbody.isKinematic; Traffic1Car1Body OnBecameInvisible; wait 0.5; " + where + "; get Traffic1Car1 Rigidbody.isKinematic");
			// Positions in order: before and after the first wait, right after the player
			// collision, after the next wait, and after the body went out of view.
			string[] positions = Enumerable.Range(1, 5).Select(i => game.After(where, i)[1]).ToArray();
			Assert.NotEqual(positions[0], positions[1]);
			// After the collision the car leaves its path, so it stays put through the half
			// second.
			Assert.Equal(positions[2], positions[3]);
			Assert.Contains("Traffic1Car1 Rigidbody.isKinematic = False", game.After("get Traffic1Car1 Rigidbody.isKinematic"));
			Assert.NotEqual(positions[3], positions[4]);
			Assert.Contains("Traffic1Car1 Rigidbody.isKinematic = True", game.Screen());
		}
	}

	[Fact]
	public void AnEnvTriggerSwitchesItsEnvironmentAndTrafficOnOrOff()
	{
		using (GameRun game = new GameRun()) {
			string poke = "get Traffic2Car1 Transform.position";
			// The body going out of view before the environment is switched on finds no active
			// object; after switching on, the car moves, and after switching off the body is
			// inactive again.
			game.Run(Start + "Traffic2Car1Body OnBecameInvisible; Car_1(Clone) OnTriggerEnter EnvTrigger2On; " + poke + "; wait 0.5; " + poke
				+ "; Car_1(Clone) OnTriggerEnter EnvTrigger2Off; Traffic2Car1Body OnBecameInvisible");
			Assert.Contains("no active object: Traffic2Car1Body", game.After("Traffic2Car1Body OnBecameInvisible"));
			Assert.NotEqual(game.After(poke)[1], game.After(poke, 2)[1]);
			Assert.Contains("no active object: Traffic2Car1Body", game.Screen());
		}
	}

	[Fact]
	public void RainComesOnTimeWithLightningAndStopsAndFireRainFollowsItsCalls()
	{
		using (GameRun game = new GameRun()) {
			// The waits add up so that no rain shows 60 seconds after the menu press, rain shows
			// by 65.5 seconds, and it is gone by 75.5 seconds.
			game.Run("MainMenu FreePlayPressed; wait 0.5; EffectsHandler StartFireRain; EffectsHandler StopFireRain; wait 59.5; wait 5.5; wait 10");
			Assert.Contains("FireRain: fire rain", game.After("EffectsHandler StartFireRain"));
			Assert.DoesNotContain("FireRain: fire rain", game.After("EffectsHandler StopFireRain"));
			Assert.DoesNotContain("HeavyRain: rain", game.After("wait 59.5"));
			Assert.Contains("HeavyRain: rain", game.After("wait 5.5"));
			Assert.Contains("lightning", game.After("wait 5.5"));
			Assert.DoesNotContain("HeavyRain: rain", game.Screen());
		}
	}
}
