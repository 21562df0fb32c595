// Runs a race of the laps asked (3 when none) and prints what the player sees.
using System;
using System.Linq;
using UnityEngine;

Race race = new Race(args.Length > 0 ? int.Parse(args[0]) : 3);
positions1 positions = race.positions;
// Running one frame first gives every behaviour its Start call, so the labels and corner speeds
// printed below have already been set.
PlayerLoop.RunFrame(Race.FrameTime);
foreach (GameObject car in race.cars)
{
	AiCarControllerBangertest ai = car.GetComponent<AiCarControllerBangertest>();
	Console.WriteLine(car.name + ": " + ai.skill.text + ", corner speed " + ai.cornerspeed.ToString("0.##"));
}
Console.WriteLine(race.simpleCar.name + ": " + race.simpleCar.GetComponent<AiCarControllerBangerLessParameters>().mphText.text);

// place keeps the last place printed, so a place is printed only when it changes; null stands for
// the position text being hidden.
string place = null;
bool raceOver = false, careerShown = false;
while (!race.Over)
{
	race.Drive();
	// This check comes before RunFrame because the stub AudioSource counts as playing only in the
	// frame in which Play was called.
	if (positions.playbleep.isPlaying) Console.WriteLine("Bleep");
	PlayerLoop.RunFrame(Race.FrameTime);
	string shown = positions.p1position.enabled ? positions.p1position.text : null;
	if (!raceOver && positions.raceovermessage.text == "Race Over")
	{
		raceOver = true;
		Console.WriteLine("Race Over, final place " + shown);
	}
	else if (shown != null && shown != place) Console.WriteLine("Place " + shown);
	place = shown;
	if (!careerShown && positions.careermessage.activeSelf)
	{
		careerShown = true;
		Console.WriteLine("Career message shown");
	}
}
// A car is listed only if its CarController or AiCarControllerBangertest has its finished flag
// set.
Console.WriteLine("Marked finished: " + string.Join(", ", race.field.Where(race.Finished).Select(car => car.name)));
