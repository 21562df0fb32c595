/*
 * xUnit makes a new instance for each test, so every test starts with a fresh three-lap Race. A
 * test sets saved prefs, script fields or a car's velocity. It then either runs PlayerLoop frames
 * or sends trigger and collision messages itself, and asserts what the scripts wrote back. Only
 * the last test calls Race.Drive. Everywhere else the cars stay where the constructor put them and
 * keep the velocity it set, unless the Drive helper here changes that velocity.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Each test builds the example's race scene, runs its frames and sends its contacts as the engine would.
public class RaceTests
{
	Race race;

	public RaceTests()
	{
		// After this the Saved getter finds a dictionary already there and never loads
		// PlayerPrefs.txt, so each test starts with no saved values whatever the file holds.
		PlayerPrefs.DeleteAll();
		race = new Race(3);
	}

	/// <summary>
	/// Numbered from 1 like the car names: Ai(1) is cars[0], named car1.
	/// </summary>
	AiCarControllerBangertest Ai(int car) => race.cars[car - 1].GetComponent<AiCarControllerBangertest>();
	AiCarControllerBangerLessParameters Simple => race.simpleCar.GetComponent<AiCarControllerBangerLessParameters>();

	static void Frames(int count, float seconds)
	{
		for (int i = 0; i < count; i++) PlayerLoop.RunFrame(seconds);
	}

	/// <summary>
	/// Only the velocity changes; with no Race.Drive call the car does not move, but scripts read
	/// this speed from the Rigidbody.
	/// </summary>
	static void Drive(GameObject car, float speed) => car.GetComponent<Rigidbody>().velocity = speed * car.transform.forward;

	/// <summary>
	/// A new tagged object whose Collider is passed in trigger messages sent by hand.
	/// </summary>
	static Collider Zone(string tag)
	{
		GameObject zone = new GameObject(tag) { tag = tag };
		return zone.AddComponent<Collider>();
	}

	// Puts the car's target 10 m ahead and 10 m to one side, with its tracker off.
	static void TargetToSide(MonoBehaviour car, Transform target, bool right)
	{
		car.GetComponent<WaypointProgressTrackerBanger>().enabled = false;
		Transform pose = car.transform;
		// Cross(up, forward) is the car's right, the x axis that InverseTransformPoint uses: for
		// forward (0, 0, 1) it is (1, 0, 0), so the target lands at local x ±10, z 10.
		target.position = pose.position + 10f * pose.forward + (right ? 10f : -10f) * Vector3.Cross(pose.up, pose.forward);
	}

	[Fact]
	public void AiCarIsSetUpFromTheSavedCareer()
	{
		PlayerPrefs.SetInt("rw", 3);
		PlayerPrefs.SetInt("rs", 7);
		PlayerPrefs.SetInt("damage", 1);
		Ai(1).centerOfMassTransform.localPosition = new Vector3(0, -0.4f, 0.1f);
		// With car2's centre of mass removed, its set-up is expected to log an error, which the
		// assertion at the end looks for in the captured output.
		Ai(2).centerOfMassTransform = null;
		// Standard error is redirected for this one frame only and restored at once, so the stub's
		// Debug.LogError text ends up in log.
		TextWriter error = Console.Error;
		StringWriter log = new StringWriter();
		Console.SetError(log);
		PlayerLoop.RunFrame(0.02f);
		Console.SetError(error);

		AiCarControllerBangertest ai = Ai(1);
		Assert.Equal(42, ai.RWP);
		// The last argument is the number of decimal places compared.
		Assert.Equal(27f, ai.cornerspeed, 3);
		Assert.Equal("Superstar", ai.skill.text);
		Assert.True(ai.damage);
		Assert.Equal(150, ai.engineTorque);
		Assert.Equal(-0.4f, ai.GetComponent<Rigidbody>().centerOfMass.y);
		Assert.Equal(0.3f, ai.rearRightWheel.suspensionDistance);
		Assert.Equal(35000, ai.frontLeftWheel.suspensionSpring.spring);
		Assert.Equal(1.65f, ai.rearLeftWheel.sidewaysFriction.stiffness);
		Assert.False(ai.GetComponent<AudioController>().enabled);
		Assert.Contains("Center Of Mass", log.ToString());
	}

	// rw, rs, wf, let dad win -> RWP, corner speed, skill label
	[Theory]
	[InlineData(0, 0, 0, false, 20, 18, "Unranked")]
	[InlineData(1, 20, 0, false, 5, 15, "Kindergarten")]
	[InlineData(3, 20, 0, false, 15, 18, "Grass Roots")]
	[InlineData(7, 20, 0, false, 35, 24, "Professional")]
	[InlineData(6, 10, 0, false, 60, 30, "World Champ")]
	[InlineData(6, 10, 1, false, 60, 30, "World Final")]
	[InlineData(3, 7, 0, true, 42, 30, "Let Dad Win")]
	public void CareerPicksTheCornerSpeedTierAndSkillLabel(int won, int started, int worldFinal, bool letDadWin, float rwp, float cornerspeed, string skill)
	{
		PlayerPrefs.SetInt("rw", won);
		PlayerPrefs.SetInt("rs", started);
		PlayerPrefs.SetInt("wf", worldFinal);
		Ai(1).letdadwin = letDadWin;
		PlayerLoop.RunFrame(0.02f);
		Assert.Equal(rwp, Ai(1).RWP);
		Assert.Equal(cornerspeed, Ai(1).cornerspeed, 3);
		Assert.Equal(skill, Ai(1).skill.text);
	}

	[Fact]
	public void WorldChampAddsOneTopDogBadgeAfter10AndAHalfSeconds()
	{
		PlayerPrefs.SetInt("rw", 6);
		PlayerPrefs.SetInt("rs", 10);
		PlayerPrefs.SetInt("tds", 2);
		// With one-second frames, the checks at 10 s and 12 s bracket the expected 10.5 s point. A
		// waiting coroutine resumes on the first later frame whose Time.time reaches its resume
		// time.
		Frames(10, 1);
		Assert.Equal(2, PlayerPrefs.GetInt("tds", 0));
		Frames(2, 1);
		Assert.Equal(3, PlayerPrefs.GetInt("tds", 0));
		Assert.False(Ai(1).added);
	}

	[Fact]
	public void AiCarSteersToItsWaypointAtFullThrottle()
	{
		AiCarControllerBangertest ai = Ai(1);
		// AiCar gives car1 no mphText, so the test provides one for the controller to write to.
		ai.mphText = new GameObject("speed").AddComponent<Text>();
		Frames(3, 0.02f);
		// Cars travel with the circle's centre on their left (at the start forward is +z and right
		// is +x, which points outwards), so the waypoints ahead lie to the left and the steer
		// comes out negative.
		Assert.True(ai.horizontalInput < 0 && ai.maxsteer2);
		Assert.Equal(20 * ai.horizontalInput, ai.frontLeftWheel.steerAngle);
		Assert.Equal(1500, ai.frontRightWheel.motorTorque);
		Assert.Equal("30", ai.mphText.text);
		// car1 moves at 13.5 m/s. The stub clears forces at the start of each frame, so this sum
		// holds only the last frame's forces.
		Assert.Equal(-3 * 13.5f * 13.5f, ai.GetComponent<Rigidbody>().GetAccumulatedForce().y, 2);
		// Below 20 mph the car gets more steering lock.
		Drive(race.cars[0], 8);
		Frames(2, 0.02f);
		Assert.Equal(40 * ai.horizontalInput, ai.frontLeftWheel.steerAngle);
	}

	// Zone, speed -> front wheel torque and drag inside it; leaving any zone resets them.
	[Theory]
	[InlineData("Brake", 30, -1125, 0.05f)]
	[InlineData("Brake", 5, 1500, 0.05f)]
	[InlineData("FollowIn", 30, 600, 0.05f)]
	[InlineData("caution", 30, 1500, 0.6f)]
	public void AiCarBrakesInZonesOnlyAboveCornerspeed(string tag, float speed, float torque, float drag)
	{
		AiCarControllerBangertest ai = Ai(1);
		ai.push = 0.4f;
		Drive(race.cars[0], speed);
		// A frame runs before the zone is entered, so the car's state is already set up when the
		// contact arrives.
		PlayerLoop.RunFrame(0.02f);
		Collider zone = Zone(tag);
		// Both Enter and Stay are sent, so whichever one the controller reacts to has been
		// delivered.
		race.cars[0].SendMessage("OnTriggerEnter", zone);
		race.cars[0].SendMessage("OnTriggerStay", zone);
		PlayerLoop.RunFrame(0.02f);
		Assert.Equal(torque, ai.frontLeftWheel.motorTorque, 2);
		Assert.Equal(drag, ai.GetComponent<Rigidbody>().drag);

		// engineTorque is set to 10 first, so reading 150 afterwards shows that the exit restored
		// it.
		ai.engineTorque = 10;
		race.cars[0].SendMessage("OnTriggerExit", zone);
		Assert.False(ai.Brake || ai.FollowIn);
		Assert.Equal(0.05f, ai.GetComponent<Rigidbody>().drag);
		Assert.Equal(150, ai.engineTorque);
	}

	[Fact]
	public void RollingStartEndsAtStartraceOrAfter13SecondsInAWorldFinal()
	{
		PlayerPrefs.SetInt("wf", 1);
		Ai(1).rollingstart = true;
		Ai(2).rollingstart = true;
		// With one-second frames, car1 reads 50 after the first frame; after that only car1 gets
		// the startrace contact.
		PlayerLoop.RunFrame(1);
		Assert.Equal(50, Ai(1).engineTorque);
		race.cars[0].SendMessage("OnTriggerStay", Zone("startrace"));
		Frames(12, 1);
		Assert.Equal(150, Ai(1).engineTorque);
		// Thirteen seconds have run and car2 never got the startrace contact, so it still has
		// rollingstart; the next frame clears it.
		Assert.True(Ai(2).rollingstart);
		PlayerLoop.RunFrame(1);
		Assert.False(Ai(2).rollingstart);
	}

	// Damage setting, impact -> car health, big-hit sound
	[Theory]
	[InlineData(1, 40, 40, true)]
	[InlineData(2, 40, 0, true)]
	[InlineData(1, 38, 38, false)]
	public void HitsAddToCarHealthWhenDamageIsOn(int damage, float impact, float health, bool bigHit)
	{
		PlayerPrefs.SetInt("damage", damage);
		PlayerLoop.RunFrame(0.02f);
		// The collision is sent directly; the impact is the length of relativeVelocity.
		race.cars[0].SendMessage("OnCollisionEnter", new Collision { relativeVelocity = new Vector3(impact, 0, 0) });
		Assert.Equal(health, Ai(1).carhealth);
		// No frame has run since the hit, so a sound played by it still counts as playing.
		Assert.Equal(bigHit, Ai(1).bighit.isPlaying);
	}

	// Car health -> engine power; past the last level the car stops navigating.
	[Theory]
	[InlineData(250, 150, true)]
	[InlineData(350, 125, true)]
	[InlineData(450, 100, true)]
	[InlineData(550, 75, true)]
	[InlineData(650, 0, false)]
	public void DamageLevelsCutPower(float health, float power, bool navigating)
	{
		Ai(1).carhealth = health;
		PlayerLoop.RunFrame(0.02f);
		Assert.Equal(power, Ai(1).engineTorque);
		Assert.Equal(navigating, Ai(1).Navigate);
	}

	// Waypoint side, survive mode -> the steer while reversing
	[Theory]
	[InlineData(false, false, 1f)]
	[InlineData(true, false, -1f)]
	[InlineData(false, true, 1f)]
	public void StuckCarReversesTowardTheWaypointThenNavigatesAgain(bool waypointOnRight, bool survive, float steer)
	{
		AiCarControllerBangertest ai = Ai(1);
		ai.survivebool = survive;
		TargetToSide(ai, ai.target, waypointOnRight);
		Drive(race.cars[0], 0);
		while (!ai.Reverseie && Time.timeSinceLevelLoad < 30) PlayerLoop.RunFrame(0.25f);
		// stucktime starts at 3 s, so in survive mode the reverse comes once 3 s + the time stuck pass randomtime.
		float after = survive ? Math.Max(5, ai.randomtime - 3) : 20;
		// Quarter-second frames give a window of one frame on the expected time.
		Assert.InRange(Time.timeSinceLevelLoad, after, after + 0.25f);
		Assert.Equal(steer, ai.horizontalInput);
		Assert.Equal(-4, ai.verticalInput);
		Assert.False(ai.GetComponent<WaypointProgressTrackerBanger0712>().enabled);

		// Still stuck, it navigates again after 0.75 s and reverses again once stuck as long again.
		float reversed = Time.timeSinceLevelLoad;
		// The do-while runs at least one frame and goes on until reversing ends.
		do PlayerLoop.RunFrame(0.25f); while (ai.Reverseie);
		while (!ai.Reverseie && Time.timeSinceLevelLoad < 40) PlayerLoop.RunFrame(0.25f);
		float stuck = survive ? ai.randomtime : 0.75f;
		Assert.InRange(Time.timeSinceLevelLoad - reversed, 0.75f + stuck, 1f + stuck);

		// At 10 m/s the car is no longer stuck, so four frames are enough for it to navigate
		// again.
		Drive(race.cars[0], 10);
		Frames(4, 0.25f);
		Assert.True(ai.Navigate && !ai.Reverseie);
		Assert.True(ai.GetComponent<WaypointProgressTrackerBanger0712>().enabled);
	}

	[Fact]
	public void FinishedAiCarBrakesToAStopWithNoPower()
	{
		Ai(1).finished = true;
		Frames(2, 0.02f);
		Assert.Equal(-0.5f, Ai(1).verticalInput);
		Drive(race.cars[0], 0);
		Frames(2, 0.02f);
		Assert.Equal(0, Ai(1).engineTorque);
		Assert.Equal(0, Ai(1).originalpower);
	}

	[Fact]
	public void SimplerCarCutsThrottleOnHardTurnsAndShowsItsSpeed()
	{
		// The simpler car's tracker is the base WaypointProgressTrackerBanger, which TargetToSide
		// finds through GetComponent.
		TargetToSide(Simple, Simple.target, true);
		Frames(2, 0.02f);
		Assert.True(Simple.maxsteer1);
		Assert.Equal(450, Simple.frontLeftWheel.motorTorque, 2);
		Assert.Equal("45 MPH", Simple.mphText.text);
	}

	// Following in, speed -> still braking, rear wheel torque
	[Theory]
	[InlineData(false, 20, true, -300)]
	[InlineData(false, 10, false, -300)]
	[InlineData(true, 20, true, 150)]
	public void SimplerCarBrakesInZonesAgainstCornerspeed(bool followIn, float speed, bool braking, float rearTorque)
	{
		Simple.push = 0.5f;
		Drive(race.simpleCar, speed);
		PlayerLoop.RunFrame(0.02f);
		race.simpleCar.SendMessage("OnTriggerStay", Zone("Brake"));
		if (followIn) race.simpleCar.SendMessage("OnTriggerEnter", Zone("FollowIn"));
		PlayerLoop.RunFrame(0.02f);
		Assert.Equal(braking, Simple.Brake);
		Assert.Equal(rearTorque, Simple.rearLeftWheel.motorTorque);
		Assert.Equal(followIn ? 150.5f : 150, Simple.engineTorque);
	}

	[Fact]
	public void SimplerCarCoastsWhenNotNavigatingAndExitRestoresIt()
	{
		Drive(race.simpleCar, 10);
		Simple.Navigate = false;
		PlayerLoop.RunFrame(0.02f);
		Assert.False(race.simpleCar.GetComponent<RespawnaidragforceBanger>().enabled);
		Assert.False(race.simpleCar.GetComponent<WaypointProgressTrackerBanger>().enabled);
		Assert.Equal(-0.25f, Simple.horizontalInput);
		Assert.Equal(0, Simple.engineTorque);
		race.simpleCar.SendMessage("OnTriggerExit", Zone("caution"));
		Assert.Equal(30, Simple.cornerspeed);
		Assert.Equal(0.01f, Simple.GetComponent<Rigidbody>().drag);
		Assert.Equal(150, Simple.engineTorque);
	}

	// Sets each car's lap (the player's first), then runs a frame so positions1 reads them.
	void Laps(params int[] laps)
	{
		race.player.GetComponent<LapCounter>().lap = laps[0];
		// Cars left out get lap 1. Laps(2, 3, 3, 3, 3, 2) gives the player 2, car1 to car4 lap 3,
		// car5 lap 2 and car6 to car15 lap 1.
		for (int i = 0; i < race.cars.Length; i++) race.cars[i].GetComponent<LapCounterAI>().lap = i + 1 < laps.Length ? laps[i + 1] : 1;
		PlayerLoop.RunFrame(0.02f);
	}

	[Fact]
	public void PlayerCrossingShowsItsPlaceBehindTiedCarsFor4Seconds()
	{
		// Four cars are on lap 3 and car5 is tied with the player on 2, and the place shown is 6.
		Laps(2, 3, 3, 3, 3, 2);
		Race.Cross(race.player, race.finish);
		Assert.Equal("6", race.positions.p1position.text);
		Assert.True(race.positions.p1position.enabled);
		// One four-second frame covers the time the place stays on screen.
		PlayerLoop.RunFrame(4);
		Assert.False(race.positions.p1position.enabled);
		Assert.Equal(0, race.positions.positionP1);
	}

	// Car's lap, player's lap, togo3, saved bleeper -> bleep
	[Theory]
	[InlineData(3, 2, 3, 2, true)]
	[InlineData(2, 2, 0, 2, false)]
	[InlineData(3, 2, 4, 2, false)]
	[InlineData(3, 2, 3, 1, false)]
	public void BleepsForACarAheadFromTogo3WhenAllowed(int carLap, int playerLap, int togo3, int bleeper, bool bleep)
	{
		PlayerPrefs.SetInt("bleeper", bleeper);
		race.positions.togo3 = togo3;
		// Only car1's lap is given; every other car stays on lap 1.
		Laps(playerLap, carLap);
		Race.Cross(race.cars[0], race.finish);
		Assert.Equal(bleep, race.positions.playbleep.isPlaying);
	}

	// A computer car a lap ahead finishing first -> won, and the place stays its ranking; else "1".
	[Theory]
	[InlineData(true, "2")]
	[InlineData(false, "1")]
	public void RaceEndsWhenThePlayerFinishes(bool carFinishesAhead, string place)
	{
		Laps(2, carFinishesAhead ? 3 : 2);
		Race.Cross(race.cars[0], race.finish);
		Assert.Equal(carFinishesAhead, race.positions.won);
		Assert.Equal(carFinishesAhead, Ai(1).finished);
		// In the first case car1 has already finished a lap ahead, so it is on lap 4 when the
		// player completes lap 3.
		Laps(3, carFinishesAhead ? 4 : 2);
		Race.Cross(race.player, race.finish);
		PlayerLoop.RunFrame(0.02f);
		Assert.True(race.positions.racefinished);
		Assert.Equal(place, race.positions.p1position.text);
		Assert.True(race.player.GetComponent<CarController>().finished);
		// Five one-second frames pass before the race-over message and the career message are
		// checked.
		Frames(5, 1);
		Assert.True(race.positions.careermessage.activeSelf);
		Assert.Equal("Race Over", race.positions.raceovermessage.text);
		Assert.True(race.positions.p1position.enabled);
	}

	[Fact]
	public void LetDadWinSwapsThePlayerWithCar11()
	{
		race.positions.letdadwin = true;
		// The swap makes car11 the car that positions1 treats as the player, and the player's car
		// takes car11's slot.
		race.positions.player = race.cars[10];
		race.positions.car11 = race.player;
		race.cars[10].GetComponent<LapCounter>().lap = 3;
		PlayerLoop.RunFrame(0.02f);
		Race.Cross(race.cars[10], race.finish);
		Assert.True(race.positions.racefinished);
		Assert.True(Ai(11).finished);
	}

	[Fact]
	public void LapCountsEachEntryToTheFinishLine()
	{
		// The caution zone is not tagged Finish, so it adds no lap. The player crosses twice,
		// giving 2 against car1's 1, since counters start at 0.
		Race.Cross(race.cars[0], race.finish);
		Race.Cross(race.cars[0], Zone("caution").gameObject);
		Race.Cross(race.player, race.finish);
		Race.Cross(race.player, race.finish);
		Assert.Equal(1, race.cars[0].GetComponent<LapCounterAI>().lap);
		Assert.Equal(2, race.player.GetComponent<LapCounter>().lap);
	}

	[Fact]
	public void TrackerMovesTheTargetOnWhileEnabled()
	{
		WaypointProgressTrackerBanger tracker = race.cars[1].GetComponent<WaypointProgressTrackerBanger0712>();
		PlayerLoop.RunFrame(0.02f);
		// Start puts the target on the current waypoint, index 0.
		Assert.Equal(tracker.waypoints[0].position, tracker.target.position);
		// Putting the car on waypoint 0 brings it within the 5 m reach, so Update moves on to
		// waypoint 1.
		race.cars[1].transform.position = tracker.waypoints[0].position;
		PlayerLoop.RunFrame(0.02f);
		Assert.Equal(tracker.waypoints[1].position, tracker.target.position);
		// The stub's loop calls Update only on enabled behaviours, so the target stays on waypoint
		// 1.
		tracker.enabled = false;
		race.cars[1].transform.position = tracker.waypoints[1].position;
		PlayerLoop.RunFrame(0.02f);
		Assert.Equal(tracker.waypoints[1].position, tracker.target.position);
	}

	[Fact]
	public void PlayerCarDrivesFromInputUntilFinished()
	{
		CarController car = race.player.GetComponent<CarController>();
		Input.SetAxis("Horizontal", 0.5f);
		PlayerLoop.RunFrame(0.02f);
		Input.SetAxis("Horizontal", 0);
		// The race holds the vertical axis at 1, so the torque is 600 × 1; the steer angle is 20 ×
		// 0.5 = 10.
		Assert.Equal(600, car.frontLeftWheel.motorTorque);
		Assert.Equal(10, car.frontRightWheel.steerAngle);
		car.finished = true;
		PlayerLoop.RunFrame(0.02f);
		Assert.Equal(0, car.frontLeftWheel.motorTorque);
	}

	[Fact]
	public void EngineNoteFollowsSpeedWhileEnabled()
	{
		AudioController audio = race.player.GetComponent<AudioController>();
		PlayerLoop.RunFrame(0.02f);
		// The pitch is 0.5 + 20 m/s × 0.05 = 1.5, from the player's starting pace.
		Assert.Equal(1.5f, audio.engineSound.pitch, 3);
		audio.enabled = false;
		Drive(race.player, 40);
		PlayerLoop.RunFrame(0.02f);
		// Enabled, 40 m/s would give 2.5; disabled, the pitch stays at 1.5.
		Assert.Equal(1.5f, audio.engineSound.pitch, 3);
	}

	[Fact]
	public void StuckSimplerCarIsPutBackAtItsTarget()
	{
		Drive(race.simpleCar, 0);
		// With crawlspeed 1 and respawntime 5, stucktime reaches 5 after five frames and passes it
		// on the sixth. The tracker was added before the respawn script, so it moves the target
		// first in each frame, and the car lands on the target's latest position.
		Frames(6, 1);
		Assert.Equal(Simple.target.position, race.simpleCar.transform.position);
	}

	[Fact]
	public void ARaceRunsToRaceOver()
	{
		// The new race calls NewScene, which drops the scene that the test's constructor built.
		race = new Race(1);
		// The cap of 5000 frames, 100 s of game time, ends the loop if the race never reaches
		// Over.
		for (int frame = 0; frame < 5000 && !race.Over; frame++)
		{
			race.Drive();
			PlayerLoop.RunFrame(Race.FrameTime);
		}
		Assert.True(race.Over);
		Assert.Equal("1", race.positions.p1position.text);
		Assert.True(race.positions.careermessage.activeSelf);
		Assert.True(race.Finished(race.player));
	}
}
