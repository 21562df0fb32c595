/*
 * Builds a racing scene in code and drives it without a physics engine. The constructor lays out
 * 16 waypoints round a circle, a finish line carrying positions1 and its UI objects, 15 computer
 * cars, the player's car and one simpler car. Each car goes into field with a start distance and a
 * pace. A caller alternates Drive with PlayerLoop.RunFrame. Drive moves every car by one frame of
 * its pace, places it on the circle, and sends the finish line contacts through Cross when its
 * distance passes a whole lap. Over and Finished only read the flags and texts that the scripts
 * set during frames.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// Does the engine's part for a race, as Unity is not here: builds in code the scene that a level
// would hold, and, with no physics engine, moves each car round the track at a steady pace of its
// own and sends the contacts as a car crosses the finish line.
public class Race
{
	public const float FrameTime = 0.02f;
	const float Radius = 40;
	/// <summary>
	/// The circle's circumference: 2π × 40 ≈ 251.3 m of distance per lap.
	/// </summary>
	const float Lap = 2 * (float)Math.PI * Radius;
	/// <summary>
	/// Pace that a finished car loses per second: 0.16 m/s a frame, so a car at 20 m/s stops after
	/// 125 frames (2.5 s).
	/// </summary>
	const float Braking = 8;
	const float PlayerPace = 20;

	public readonly positions1 positions;
	public readonly GameObject finish;
	public readonly GameObject player;
	/// <summary>
	/// The 15 entries are copied by reflection into positions1's fields car1 to car15, so the array
	/// length must match those public fields.
	/// </summary>
	public readonly GameObject[] cars = new GameObject[15];
	public readonly GameObject simpleCar;
	public readonly List<GameObject> field = new List<GameObject>();
	readonly Transform[] waypoints = new Transform[16];
	/// <summary>
	/// Distance travelled along the track and speed in m/s for each car in field; start distances
	/// are negative, which puts every car behind the finish line.
	/// </summary>
	readonly Dictionary<GameObject, float> distance = new Dictionary<GameObject, float>();
	readonly Dictionary<GameObject, float> pace = new Dictionary<GameObject, float>();

	public Race(int laps)
	{
		// The scene and coroutine lists are static, so a second Race (as the tests build) would
		// otherwise keep the earlier cars running.
		PlayerLoop.NewScene();
		for (int i = 0; i < waypoints.Length; i++)
		{
			waypoints[i] = new GameObject("waypoint " + i).transform;
			// Waypoint i sits at arc length Lap·i/16; waypoint 4, for example, is a quarter lap
			// on, at (0, 0, 40).
			waypoints[i].position = Point(Lap * i / waypoints.Length);
		}

		finish = new GameObject("finish line") { tag = "Finish" };
		finish.transform.position = Point(0);
		finish.AddComponent<Collider>();
		positions = finish.AddComponent<positions1>();
		positions.p1position = Make<Text>("position");
		// The place stays hidden until a script enables it; Program reads a hidden text as no
		// place to show.
		positions.p1position.enabled = false;
		positions.raceovermessage = Make<Text>("race over message");
		positions.playbleep = Make<AudioSource>("bleep");
		positions.careermessage = new GameObject("career message");
		positions.careermessage.SetActive(false);
		positions.totallaps = laps;
		positions.togo3 = laps - 3;

		// The grid: the computer cars, slowest first, with the player in the middle.
		for (int i = 0; i < cars.Length; i++)
		{
			// Grid slot i gives start −4 − 6·slot, but the slot number skips 7 from car8 on, which
			// leaves −46 free for the player; car1 starts at −4, car7 at −40 and car8 at −52. Pace
			// rises from 13.5 m/s for car1 to 34.5 m/s for car15.
			cars[i] = AiCar("car" + (i + 1), -4 - 6 * (i < 7 ? i : i + 1), 13.5f + 1.5f * i);
			// GetField finds only public fields, so positions1 must declare car1 to car15 as
			// public fields or this line throws.
			typeof(positions1).GetField("car" + (i + 1)).SetValue(positions, cars[i]);
		}

		player = Car("player", -4 - 6 * 7, PlayerPace);
		player.tag = "Player";
		CarController controller = player.AddComponent<CarController>();
		controller.frontLeftWheel = player.AddComponent<WheelCollider>();
		controller.frontRightWheel = player.AddComponent<WheelCollider>();
		player.AddComponent<LapCounter>();
		player.AddComponent<AudioController>().engineSound = player.AddComponent<AudioSource>();
		positions.player = player;
		// The vertical axis is held at 1 for the whole run, so CarController applies full engine
		// torque until finished is set.
		Input.SetAxis("Vertical", 1);

		// Slot 16 is −100 m. This car is in field too, so Drive moves it, but Finished is never
		// true for it because it carries neither controller that Finished checks.
		simpleCar = Car("simpler car", -4 - 6 * 16, 20);
		AiCarControllerBangerLessParameters simple = simpleCar.AddComponent<AiCarControllerBangerLessParameters>();
		simple.frontLeftWheel = simpleCar.AddComponent<WheelCollider>();
		simple.frontRightWheel = simpleCar.AddComponent<WheelCollider>();
		simple.rearLeftWheel = simpleCar.AddComponent<WheelCollider>();
		simple.rearRightWheel = simpleCar.AddComponent<WheelCollider>();
		simple.Navigate = true;
		// Both engineTorque and originalpower start at 150.
		simple.originalpower = simple.engineTorque = 150;
		simple.mphText = Make<Text>("simpler car speed");
		simple.centerOfMassTransform = new GameObject("simpler car centre of mass").transform;
		simple.target = Tracker<WaypointProgressTrackerBanger>(simpleCar);
		// RespawnaidragforceBanger reads AiCarControllerBangerLessParameters.target, so only this
		// car can take it.
		simpleCar.AddComponent<RespawnaidragforceBanger>();
	}

	// The race is over once "Race Over" has been shown with the final place, and taken down.
	public bool Over => positions.raceovermessage.text == "Race Over" && !positions.p1position.enabled;

	/// <summary>
	/// The ?. yields null for a car that lacks that controller, so the comparison with true keeps
	/// such a car unfinished instead of throwing.
	/// </summary>
	public bool Finished(GameObject car) =>
		car.GetComponent<CarController>()?.finished == true || car.GetComponent<AiCarControllerBangertest>()?.finished == true;

	// Moves every car on by a frame, bringing a finished one to rest, and sends the finish line's contacts.
	public void Drive()
	{
		foreach (GameObject car in field)
		{
			// The pace is clamped at 0, so a stopped car stays in place and never runs backwards.
			if (Finished(car)) pace[car] = Math.Max(0, pace[car] - Braking * FrameTime);
			float before = distance[car];
			distance[car] += pace[car] * FrameTime;
			Place(car);
			// A car counts as crossing when the whole-lap index of its distance goes up. Start
			// distances are negative, with an index of −1, so the first pass through 0 already
			// sends contacts. Car1 moves 0.27 m a frame from −4 and crosses on its 15th frame. At
			// most one crossing is sent per frame.
			if (Math.Floor(before / Lap) < Math.Floor(distance[car] / Lap)) Cross(car, finish);
		}
	}

	// The contacts a physics engine sends on both objects as a car passes through a trigger.
	public static void Cross(GameObject car, GameObject trigger)
	{
		// Both objects need a Collider; Car adds one to every car, and the finish line gets one in
		// the constructor.
		Collider body = car.GetComponent<Collider>();
		Collider zone = trigger.GetComponent<Collider>();
		// Each side receives the other's collider: first both enters, then both exits, so the
		// scripts on both objects see the contact.
		trigger.SendMessage("OnTriggerEnter", body);
		car.SendMessage("OnTriggerEnter", zone);
		trigger.SendMessage("OnTriggerExit", body);
		car.SendMessage("OnTriggerExit", zone);
	}

	GameObject AiCar(string name, float start, float speed)
	{
		GameObject car = Car(name, start, speed);
		AiCarControllerBangertest ai = car.AddComponent<AiCarControllerBangertest>();
		ai.frontLeftWheel = car.AddComponent<WheelCollider>();
		ai.frontRightWheel = car.AddComponent<WheelCollider>();
		ai.rearLeftWheel = car.AddComponent<WheelCollider>();
		ai.rearRightWheel = car.AddComponent<WheelCollider>();
		ai.Navigate = true;
		ai.originalpower = 150;
		ai.damagelevel1 = 300;
		ai.damagelevel2 = 400;
		ai.damagelevel3 = 500;
		ai.damagelevel4 = 600;
		ai.skill = Make<Text>(name + " skill");
		ai.bighit = car.AddComponent<AudioSource>();
		ai.centerOfMassTransform = new GameObject(name + " centre of mass").transform;
		ai.target = Tracker<WaypointProgressTrackerBanger0712>(car);
		car.AddComponent<AudioController>().engineSound = car.AddComponent<AudioSource>();
		car.AddComponent<LapCounterAI>();
		return car;
	}

	/// <summary>
	/// Registers the car in field with its start distance and pace, and places it at once so that
	/// its position and velocity are valid before the first frame.
	/// </summary>
	GameObject Car(string name, float start, float speed)
	{
		GameObject car = new GameObject(name);
		car.AddComponent<Rigidbody>();
		car.AddComponent<Collider>();
		field.Add(car);
		distance[car] = start;
		pace[car] = speed;
		Place(car);
		return car;
	}

	/// <summary>
	/// The tracker shares the one waypoint array and gets a fresh target object; the returned
	/// target is what the controller steers towards.
	/// </summary>
	Transform Tracker<T>(GameObject car) where T : WaypointProgressTrackerBanger, new()
	{
		T tracker = car.AddComponent<T>();
		tracker.waypoints = waypoints;
		tracker.target = new GameObject(car.name + " target").transform;
		return tracker.target;
	}

	static T Make<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

	void Place(GameObject car)
	{
		// The angle in radians is arc length over radius. Forward (−sin, 0, cos) is the tangent in
		// the direction of increasing distance. Setting the velocity to pace × forward lets
		// scripts read the car's speed from its Rigidbody.
		float angle = distance[car] / Radius;
		car.transform.position = Point(distance[car]);
		car.transform.forward = new Vector3(-(float)Math.Sin(angle), 0, (float)Math.Cos(angle));
		car.GetComponent<Rigidbody>().velocity = pace[car] * car.transform.forward;
	}

	/// <summary>
	/// Distance 0 gives (40, 0, 0), where the finish line stands.
	/// </summary>
	static Vector3 Point(float along) =>
		new Vector3(Radius * (float)Math.Cos(along / Radius), 0, Radius * (float)Math.Sin(along / Radius));
}
