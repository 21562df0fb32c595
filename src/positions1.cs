/*
 * Works out race standings for one player and fifteen AI cars when they enter this object's
 * trigger collider. Each frame, Update copies every car's lap count from its lap-counter component
 * into the carNlap and playerlap fields, and OnTriggerEnter works only from those copies. When the
 * player enters, all sixteen cars are ranked by lap and the player's place is shown through the
 * resetback and endofrace coroutines. When an AI car enters, it can play a warning bleep or count
 * as finishing ahead of the player. Reaching totallaps sets racefinished or won and sets finished
 * on that car's controller, and letdadwin changes which component types the player and car11 are
 * read from.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using UnityEngine.UI;
using System.Collections.Generic;

public class positions1 : MonoBehaviour
{
public Text p1position;
public Text raceovermessage; 
/// <summary>
/// Copies of each AI car's lap, refreshed in every Update; trigger checks compare these copies, not
/// the components.
/// </summary>
public float car1lap;
public float car2lap;
public float car3lap;
public float car4lap;
public float car5lap;
public float car6lap;
public float car7lap;
public float car8lap;
public float car9lap;
public float car10lap;
public float car11lap;
public float car12lap;
public float car13lap;
public float car14lap;
public float car15lap;
public float playerlap;
/// <summary>
/// A car counts as finished when its lap equals this value exactly, because every check uses ==.
/// </summary>
public float totallaps;
/// <summary>
/// From this lap on, an AI car that enters the trigger while on a higher lap than the player can
/// play the bleep.
/// </summary>
public float togo3;
/// <summary>
/// Goes up by one for the player's finishing entry and for each AI car that finishes while on a
/// higher lap than the player.
/// </summary>
public float positioncheck;
public float reset;
public string enth;

/// <summary>
/// The player's place from the last ranking, from 1 to 16; resetback sets it back to 0 after four
/// seconds unless the race has finished.
/// </summary>
public float positionP1;
LapCounter LapCounter;
LapCounterAI LapCounterAI;



public GameObject car1;
public GameObject car2;
public GameObject car3;
public GameObject car4;
public GameObject car5;
public GameObject car6;
public GameObject car7;
public GameObject car8;
public GameObject car9;
public GameObject car10;
public GameObject car11;
public GameObject car12;
public GameObject car13;
public GameObject car14;
public GameObject car15;
public GameObject player;
/// <summary>
/// racefinished is set by the player's finishing entry, and won by any AI car that finishes ahead
/// of the player; Update forces the shown place to "1" only when racefinished is true and won is
/// false.
/// </summary>
public bool racefinished;
public bool won;
public AudioSource playbleep;
public bool bleeper;
public float bleepernumber;
public GameObject careermessage;

/// <summary>
/// When true, each AI car gets its finished flag set when it enters the trigger on lap totallaps.
/// </summary>
public bool bangers = true;

/// <summary>
/// Switches the player to LapCounterAI and AiCarControllerBangertest, and car11 to LapCounter.
/// </summary>
public bool letdadwin;
public bool first;


/// <summary>
/// Pairs a lap count with its car so the list can be sorted by lap and the player can still be
/// found in it.
/// </summary>
public class CarInfo {
        public float lap;
        public GameObject Car;

        public CarInfo(float _lap, GameObject _Car) {
            lap = _lap;
            Car = _Car;
        }
    }
//sets value for bleep
void Start () {
// 2 is the fallback, so a missing "bleeper" key turns the bleep on; a stored value other than 1 or
// 2 leaves bleeper as set in the inspector.
bleepernumber = 2f;
	bleepernumber = PlayerPrefs.GetFloat ("bleeper", bleepernumber);
			
		if (bleepernumber == 2) {
			
		  bleeper = true;
			
		}

        if(bleepernumber == 1)
		  {
		    bleeper = false;
	      }
		

	}
	//shows the position for a while, then resets position to undefined unless the race is finished
 IEnumerator resetback()
{
p1position.enabled = true;

yield return new WaitForSeconds (4);

p1position.enabled = false;
// On the player's final entry the ranking runs before racefinished is set, so by the time this
// check runs four seconds later it sees true; the place is kept and shown again by endofrace.
if (!racefinished) {
	positionP1 = 0;
			}
else StartCoroutine(endofrace());



}
/// <summary>
/// Shows the place again with "Race Over" for 20 seconds, then hides the place text.
/// </summary>
IEnumerator endofrace()
{
p1position.enabled = true;
raceovermessage.text = "Race Over";

yield return new WaitForSeconds(20);

p1position.enabled = false;
}
//activates career message after a short delay
IEnumerator message()
{
yield return new WaitForSeconds (1);
careermessage.SetActive (true);
}

public void Update ()
{
			// Runs every frame, so once the player has finished with no AI car ahead at the
			// finish, the text stays "1" whatever the ranking gave.
			if (!won && racefinished) {
					p1position.text = "1";
					first = true;
			} else { first = false; }



//if a car starts a lap using lapcounter, ref as such RATHER than LapCounterAI (or vice versa)	
if (letdadwin == false) {
				
		car1lap = car1.GetComponent<LapCounterAI> ().lap;
		car2lap = car2.GetComponent<LapCounterAI> ().lap;
		car3lap = car3.GetComponent<LapCounterAI> ().lap;
		car4lap = car4.GetComponent<LapCounterAI> ().lap;
		car5lap = car5.GetComponent<LapCounterAI> ().lap;
		car6lap = car6.GetComponent<LapCounterAI> ().lap;
		car7lap = car7.GetComponent<LapCounterAI> ().lap;
		car8lap = car8.GetComponent<LapCounterAI> ().lap;
		car9lap = car9.GetComponent<LapCounterAI> ().lap;
		car10lap = car10.GetComponent<LapCounterAI> ().lap;
		car11lap = car11.GetComponent<LapCounterAI> ().lap;
		car12lap = car12.GetComponent<LapCounterAI> ().lap;
		car13lap = car13.GetComponent<LapCounterAI> ().lap;
		car14lap = car14.GetComponent<LapCounterAI> ().lap;
		car15lap = car15.GetComponent<LapCounterAI> ().lap;
		playerlap = player.GetComponent<LapCounter> ().lap;
		}

if (letdadwin) {
				
			//gets the current lap car1 is on
		car1lap = car1.GetComponent<LapCounterAI> ().lap;
		car2lap = car2.GetComponent<LapCounterAI> ().lap;
		car3lap = car3.GetComponent<LapCounterAI> ().lap;
		car4lap = car4.GetComponent<LapCounterAI> ().lap;
		car5lap = car5.GetComponent<LapCounterAI> ().lap;
		car6lap = car6.GetComponent<LapCounterAI> ().lap;
		car7lap = car7.GetComponent<LapCounterAI> ().lap;
		car8lap = car8.GetComponent<LapCounterAI> ().lap;
		car9lap = car9.GetComponent<LapCounterAI> ().lap;
		car10lap = car10.GetComponent<LapCounterAI> ().lap;
		// In this mode car11 is read from LapCounter and the player from LapCounterAI, the reverse
		// of the branch above.
		car11lap = car11.GetComponent<LapCounter> ().lap;
		car12lap = car12.GetComponent<LapCounterAI> ().lap;
		car13lap = car13.GetComponent<LapCounterAI> ().lap;
		car14lap = car14.GetComponent<LapCounterAI> ().lap;
		car15lap = car15.GetComponent<LapCounterAI> ().lap;
		playerlap = player.GetComponent<LapCounterAI> ().lap;
		}
		
}


	void OnTriggerEnter(Collider collider)
{
//sorts out position for final standing
if (collider.tag == "Player" && playerlap > 0 && !racefinished) {

// Ranking happens only on a "Player"-tagged entry once the player has started lap 1, and stops
// once the race is finished.
List <CarInfo> cars = new List <CarInfo> ();
cars.Add(new CarInfo(playerlap, player));
cars.Add(new CarInfo(car1lap,car1));
cars.Add(new CarInfo(car2lap,car2));
cars.Add(new CarInfo(car3lap,car3));
cars.Add(new CarInfo(car4lap,car4));
cars.Add(new CarInfo(car5lap,car5));
cars.Add(new CarInfo(car6lap,car6));
cars.Add(new CarInfo(car7lap,car7));
cars.Add(new CarInfo(car8lap,car8));
cars.Add(new CarInfo(car9lap,car9));
cars.Add(new CarInfo(car10lap,car10));
cars.Add(new CarInfo(car11lap,car11));
cars.Add(new CarInfo(car12lap,car12));
cars.Add(new CarInfo(car13lap,car13));
cars.Add(new CarInfo(car14lap,car14));
cars.Add(new CarInfo(car15lap,car15));

	// OrderBy sorts ascending and keeps the insertion order of equal keys; the player was added
	// first, so it sorts ahead of any car on the same lap.
	cars = cars.OrderBy(x => x.lap).ToList();
			
// The place equals 16 minus the player's index in the sorted list. Example: 12 cars below the
// player's lap and 3 above give index 12, so place 4. Two cars tied with the player still give
// index 12, so tied cars rank ahead of the player.
positionP1 = cars.Count;

				foreach (var item in cars) {
					if (item.Car == player) {
						p1position.text = positionP1 + "";
						StartCoroutine(resetback());
						break;
					}
					positionP1--;
				}
		}

// Bleeps only for the car that entered, and only if it is on a higher lap than the player and has
// reached togo3.
if (collider.gameObject == car1 && car1lap > playerlap && car1lap >= togo3) {
					
if (bleeper) {
	playbleep.Play ();
			}
		}
		if (collider.gameObject == car2 && car2lap > playerlap && car2lap >= togo3) {
					
if (bleeper) {
		playbleep.Play ();
		}
		}
		if (collider.gameObject == car3 && car3lap > playerlap && car3lap >= togo3) {

if (bleeper) {
	playbleep.Play ();
		}
		}
		if (collider.gameObject == car4 && car4lap > playerlap && car4lap >= togo3) {

if (bleeper) {
	playbleep.Play ();
		}
		}
		if (collider.gameObject == car5 && car5lap > playerlap && car5lap >= togo3) {

if (bleeper) {
	playbleep.Play ();
		}
		}
		if (collider.gameObject == car6 && car6lap > playerlap && car6lap >= togo3) {

if (bleeper) {
	playbleep.Play ();
		}
		}
		if (collider.gameObject == car7 && car7lap > playerlap && car7lap >= togo3) {

if (bleeper) {
	playbleep.Play ();
		}
		}
		if (collider.gameObject == car8 && car8lap > playerlap && car8lap >= togo3) {

if (bleeper) {
	playbleep.Play ();
		}
		}
		if (collider.gameObject == car9 && car9lap > playerlap && car9lap >= togo3) {

if (bleeper) {
	playbleep.Play ();
		}
		}
		if (collider.gameObject == car10 && car10lap > playerlap && car10lap >= togo3) {

if (bleeper) {
	playbleep.Play ();
		}
		}
		if (collider.gameObject == car11 && car11lap > playerlap && car11lap >= togo3) {

if (bleeper) {
	playbleep.Play ();
		}
		}
		if (collider.gameObject == car12 && car12lap > playerlap && car12lap >= togo3) {

if (bleeper) {
	playbleep.Play ();
		}
		}
		if (collider.gameObject == car13 && car13lap > playerlap && car13lap >= togo3) {

if (bleeper) {
	playbleep.Play ();
		}
		}
		if (collider.gameObject == car14 && car14lap > playerlap && car14lap >= togo3) {

if (bleeper) {
	playbleep.Play ();
		}
		}
		if (collider.gameObject == car15 && car15lap > playerlap && car15lap >= togo3) {

if (bleeper) {
	playbleep.Play ();
		}
		
		}

		




// Runs after the ranking block, so the player's final entry is still ranked before racefinished
// blocks further rankings.
if (collider.gameObject == player && playerlap == totallaps) {
								racefinished = true;
								positioncheck++;
						}
		// Lap values are compared to the player's, so an AI car that finishes behind the player
		// never sets won.
		if (collider.gameObject == car1 && car1lap > playerlap && car1lap == totallaps) {
				positioncheck++;
				won = true;
						}
		if (collider.gameObject == car2 && car2lap > playerlap && car2lap == totallaps) {
				positioncheck++;
				won = true;
						}
		if (collider.gameObject == car3 && car3lap > playerlap && car3lap == totallaps) {
				positioncheck++;
				won = true;
						}
		if (collider.gameObject == car4 && car4lap > playerlap && car4lap == totallaps) {
				positioncheck++;
				won = true;
						}
		if (collider.gameObject == car5 && car5lap > playerlap && car5lap == totallaps) {
				positioncheck++;
				won = true;
						}
		if (collider.gameObject == car6 && car6lap > playerlap && car6lap == totallaps) {
				positioncheck++;
				won = true;
						}
		if (collider.gameObject == car7 && car7lap > playerlap && car7lap == totallaps) {
				positioncheck++;
				won = true;
						}
		if (collider.gameObject == car8 && car8lap > playerlap && car8lap == totallaps) {
				positioncheck++;
				won = true;
						}
		if (collider.gameObject == car9 && car9lap > playerlap && car9lap == totallaps) {
				positioncheck++;
				won = true;
						}
		if (collider.gameObject == car10 && car10lap > playerlap && car10lap == totallaps) {
				positioncheck++;
				won = true;
						}
		if (collider.gameObject == car11 && car11lap > playerlap && car11lap == totallaps) {
				positioncheck++;
				won = true;
						}
		if (collider.gameObject == car12 && car12lap > playerlap && car12lap == totallaps) {
				positioncheck++;
				won = true;
						}
		if (collider.gameObject == car13 && car13lap > playerlap && car13lap == totallaps) {
				positioncheck++;
				won = true;
						}
		if (collider.gameObject == car14 && car14lap > playerlap && car14lap == totallaps) {
				positioncheck++;
				won = true;
						}
		if (collider.gameObject == car15 && car15lap > playerlap && car15lap == totallaps) {
				positioncheck++;
				won = true;
						}


//career message hidden once the player is on lap 1
if (playerlap == 1) {
// Checked on every trigger entry, AI cars included, so the message is hidden whenever anything
// enters while the player is on lap 1.
careermessage.SetActive(false);
}

/*when player finishes, stops their state from being processed at all, certainty of position
this check doesnt need to check car order as it isnt needed*/

if (!letdadwin) {
// Stops the player car through the controller type that matches letdadwin, then shows the career
// message one second later through message.
if (collider.gameObject == player && playerlap == totallaps) {
player.GetComponent<CarController>().finished = true;
StartCoroutine(message());
}
}

if (letdadwin) {
if (collider.gameObject == player && playerlap == totallaps) {
player.GetComponent<AiCarControllerBangertest>().finished = true;
StartCoroutine(message());
}
}

if (bangers) {

// Unlike the won checks, these do not compare with the player's lap, so every AI car that reaches
// totallaps is stopped; car11 uses AiCarControllerBangertest here in both letdadwin modes.
if (collider.gameObject == car1 && car1lap == totallaps) {
			car1.GetComponent<AiCarControllerBangertest>().finished = true;
									 }
if (collider.gameObject == car2 && car2lap == totallaps) {
			car2.GetComponent<AiCarControllerBangertest>().finished = true;
									 }								 
if (collider.gameObject == car3 && car3lap == totallaps) {
			car3.GetComponent<AiCarControllerBangertest>().finished = true;
									 }
if (collider.gameObject == car4 && car4lap == totallaps) {
			car4.GetComponent<AiCarControllerBangertest>().finished = true;
									 }
if (collider.gameObject == car5 && car5lap == totallaps) {
			car5.GetComponent<AiCarControllerBangertest>().finished = true;
									 }
if (collider.gameObject == car6 && car6lap == totallaps) {
			car6.GetComponent<AiCarControllerBangertest>().finished = true;
									}						
if (collider.gameObject == car7 && car7lap == totallaps) {
			car7.GetComponent<AiCarControllerBangertest>().finished = true;
									}			
if (collider.gameObject == car8 && car8lap == totallaps) {
			car8.GetComponent<AiCarControllerBangertest>().finished = true;
									}  
if (collider.gameObject == car9 && car9lap == totallaps) {
			car9.GetComponent<AiCarControllerBangertest>().finished = true;
									}		
if (collider.gameObject == car10 && car10lap == totallaps) {
			car10.GetComponent<AiCarControllerBangertest>().finished = true;
									}				
if (collider.gameObject == car11 && car11lap == totallaps) {
			car11.GetComponent<AiCarControllerBangertest>().finished = true;
									}					
if (collider.gameObject == car12 && car12lap == totallaps) {
			car12.GetComponent<AiCarControllerBangertest>().finished = true;
									}					
if (collider.gameObject == car13 && car13lap == totallaps) {
			car13.GetComponent<AiCarControllerBangertest>().finished = true;
									}						
if (collider.gameObject == car14 && car14lap == totallaps) {
			car14.GetComponent<AiCarControllerBangertest>().finished = true;
									}						
if (collider.gameObject == car15 && car15lap == totallaps) {
			car15.GetComponent<AiCarControllerBangertest>().finished = true;
									}
							}
					}



				

	}
