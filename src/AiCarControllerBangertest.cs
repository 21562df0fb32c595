using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI; // Required for using UI components




[RequireComponent(typeof (Rigidbody))]
public class AiCarControllerBangertest : MonoBehaviour
{
    
	[Header("Current Vehicle Wheel Colliders")]
	[Space(10)]
	
	// Current Vehicle Wheel Colliders
	public WheelCollider frontLeftWheel;
	public WheelCollider frontRightWheel;
	public WheelCollider rearLeftWheel;
	public WheelCollider rearRightWheel;
	
	[Header("Car Performance Settings")]
	[Tooltip("Power of the Vehicle Engine")]
	[Space(10)]
	
	// Power of the Vehicles Engine
	public float engineTorque = 600.0f;
	private float force;
	public float speed;
	public float crash;
	public Text mphText;
	
	public float cornerspeed = 30;
	
	// Input sensitivity for the sharpness of the steering
	[Tooltip("Input sensitivity for the sharpness of the steering")]
	public float steeringSensitivity = 20.0f;
	
	// Suspension Settings
	[Tooltip("Increase for longer suspension, vehicle will ride higher")]
	public float frontSuspHeight = 0.3f;
	public float rearSuspHeight = 0.3f;
	[Tooltip("Raise this value to tighten the suspension, Lower the value to loosen the suspension")]
	public float suspSpring = 35000.0f;
	[Tooltip("Raise this value to quicken the suspension response")]
	public float suspDamping = 1200.0f;
	public float suspTarget = 0.5f;

	// Adjust the grip of the tyres where 1 is maximum normal grip
	// Increase these values for more looser tyres around corners and if the vehicle feels tooo slidey, 
	// Decrease values to tighten the tyres if the vehicle isnt turning sharply enough
	public float frontForwardGrip = 2.0f;
	public float frontSideGrip = 1.5f;
	public float rearForwardGrip = 2.0f;
	public float rearSideGrip = 1.65f;

	private Rigidbody playerRigidbody;
	private Transform thisTransform;
	public Transform centerOfMassTransform;
	// Adjust the downforce of the vehicle where 1 is low downforce and higher values adds more downforce
	// 0 will disable any downforce on the vehicle
	public float downForce = 3f;

	// Current vehicle input states
	public float verticalInput;
	public float horizontalInput;
	public bool brakeInput;
	
	[Space(10)]
	public Vector3 RelativeWaypointPosition;
	public Transform target;
	public bool maxsteer1;
	public bool maxsteer2;
	public bool Reverseie;
	public bool Brake;
	public bool FollowIn;
	public bool Navigate;
	public float stucktime = 3f;
	public float carefulspeed = 15;
	public float frontleftbrake = 300f;
	public float frontrightbrake = 300f;
	public float rearleftbrake = 300f;
	public float rearrightbrake = 300f;
	public bool added = true;
	string tdsKey = "tds";
	public float push;
	public float originalpower;
	public bool finished;
	public bool damage;
	public int damagelevel1;
	public int damagelevel2;
	public int damagelevel3;
	public int damagelevel4;
	public float brakepower = -0.75f;
	public bool rollingstart;
	public float rollingpower = 50;
	public float carhealth;
	public float origsteer;
	public float damagenumber;
	public AudioSource bighit;
	public bool shouldbrake;
	public int racesstarted;
	public int raceswon;
	public float RWP;
	public bool morethan10races;
	public Text skill;
	public int topdogstarted;
	public float wf;
	public bool worldfinal;
	public float time;
	public bool letdadwin;
	public bool survivebool;
	public float randomtime;




	void Start()
	{	
		// This is a per-car stuck threshold, in seconds, used only in survive mode, so cars
		// reverse at staggered times.
		randomtime = Random.Range(0.75f, 10);
		GetComponent<AudioController>().enabled = false;
		
		// this is to find the badge for top mecha controller. using keys! very cool
		wf = PlayerPrefs.GetInt("wf", 0);
		
		topdogstarted = PlayerPrefs.GetInt(tdsKey, 0);
		
		//this reads the races won and the races started
		raceswon = PlayerPrefs.GetInt("rw", 0);
		racesstarted = PlayerPrefs.GetInt("rs", 0);
		//this finds out the percentage of races won
		
		if (raceswon>=1)
		{
		// Integer division truncates: 3 wins from 7 starts gives 300/7 = 42.
		RWP = ((100 * raceswon)/racesstarted);
		}
		
		else
		
		{
		RWP = 0;
		}
		//this ia a boolean to work out whether your world final or not
		if (wf==1 || wf ==3)
		{
		worldfinal = true;	
		}
		else
		{
		worldfinal = false;	
		}
		
		
		
		//this scales the corner speed and sets the skill label from the percentage of races won
		if(letdadwin==false)
		{
		// With no races, RWP is forced to 20, which lands in the over-10 tier below (60% corner
		// speed).
		if(racesstarted == 0)
		{
		morethan10races = true;
		RWP = 20;
		}
		// This is true for any non-negative count, so the tier cascade below always runs.
		if(racesstarted>-1)
		{
		morethan10races = true;
		} 
		// Each tier clears the flag, so only the first matching tier scales cornerspeed. With RWP
		// 45 only the 90% tier applies: 30 becomes 27.
		if(morethan10races == true && RWP > 50 && worldfinal == false)
		{
		morethan10races = false;
		}
		
		if(morethan10races == true && RWP > 40 && worldfinal == false)
		{
		cornerspeed = (cornerspeed/100)*90;
		morethan10races = false;
		}
		
		if(morethan10races == true && RWP > 30 && worldfinal == false)
		{
		cornerspeed = (cornerspeed/100)*80;
		morethan10races = false;
		}
		
		if(morethan10races == true && RWP > 20 && worldfinal == false)
		{
		cornerspeed = (cornerspeed/100)*70;
		morethan10races = false;
		}
		
		if(morethan10races == true && RWP > 10 && worldfinal == false)
		{
		cornerspeed = (cornerspeed/100)*60;
		morethan10races = false;
		}
		
		if(morethan10races == true && RWP > -1 && worldfinal == false)
		{
		cornerspeed = (cornerspeed/100)*50;
		morethan10races = false;
		}
		
		if(racesstarted == 0)
		{
		skill.text = "Unranked";	
		}
		
		// The labels overwrite one another in rising order, so the last threshold passed wins: RWP
		// 35 ends as "Professional".
		if(RWP < 10 && racesstarted >0 && worldfinal == false)
		{
		skill.text = "Kindergarten";	
		}
			
		if(RWP > 9 && racesstarted >0 && worldfinal == false)
		{
		skill.text = "Grass Roots";
		} 
			
		if(RWP > 19 && racesstarted >0 && worldfinal == false)
		{
		skill.text = "Semi-Pro";
		}
		
		if(RWP > 29 && racesstarted >0 && worldfinal == false)
		{
		skill.text = "Professional";
		}
		
		if(RWP > 39 && racesstarted >0 && worldfinal == false)
		{
		skill.text = "Superstar";
		}

		if(worldfinal == true)
		{
		skill.text = "World Final";
		}
		
		if(RWP > 49 && racesstarted >0 && worldfinal == false)
		{
		skill.text = "World Champ";
		// added is cleared inside AddTds, so one car instance counts the badge only once.
		if(added)
		{
		StartCoroutine(AddTds());
		}
		}
		}
		
		if(letdadwin == true)
		{
			skill.text = "Let Dad Win";
		}
		
		GetComponent<Rigidbody>().drag = 0.05f;
		//this is for making the mecha controller. the easiest way to slow down if you take damage so u can cruise in on fumes.
	    origsteer = steeringSensitivity;
		damagenumber = PlayerPrefs.GetFloat("damage", damagenumber);
		
		if(damagenumber ==1)
		{
		damage = true;
		}
		
		if(damagenumber ==2)
		{
		damage = false;
		}
				// Power always starts from originalpower, so an unset originalpower leaves the car
				// with no drive.
				engineTorque = originalpower;
        // Tweak any rigidbody settings to better handle the control of the vehicle like below
		Physics.solverIterationCount = 24;

		// Some objects needed for easy access
		thisTransform = transform;
		playerRigidbody = GetComponent<Rigidbody>();
		{
				if (centerOfMassTransform != null)
				playerRigidbody.centerOfMass = centerOfMassTransform.transform.localPosition;
				else if (centerOfMassTransform == null)
				Debug.LogError("You need to find the Center Of Mass object and assign it to the CarController.cs script");
		}
		
		// Set suspension height as defined at the start
		frontLeftWheel.suspensionDistance = frontSuspHeight;
		frontRightWheel.suspensionDistance = frontSuspHeight;
		rearLeftWheel.suspensionDistance = rearSuspHeight;
		rearRightWheel.suspensionDistance = rearSuspHeight;

		// Set suspension spring strength as defined at the start
		JointSpring springSettings = new JointSpring();
		springSettings.damper = suspDamping;
		springSettings.spring = suspSpring;
		springSettings.targetPosition = suspTarget;
		frontLeftWheel.suspensionSpring = springSettings;
		frontRightWheel.suspensionSpring = springSettings;
		rearLeftWheel.suspensionSpring = springSettings;
		rearRightWheel.suspensionSpring = springSettings;
		
		// Aquire the forward friction and create two more references so we dont overwrite the original settings
		WheelFrictionCurve frontLeftForwardFriction = new WheelFrictionCurve();
		WheelFrictionCurve frontLeftSideFriction = new WheelFrictionCurve();
		
		WheelFrictionCurve frontRightForwardFriction = new WheelFrictionCurve();
		WheelFrictionCurve frontRightSideFriction = new WheelFrictionCurve();
		
		WheelFrictionCurve rearLeftForwardFriction = new WheelFrictionCurve();
		WheelFrictionCurve rearLeftSideFriction = new WheelFrictionCurve();
		
		WheelFrictionCurve rearRightForwardFriction = new WheelFrictionCurve();
		WheelFrictionCurve rearRightSideFriction = new WheelFrictionCurve();
		
		frontLeftForwardFriction.extremumSlip = 0.4f;
		frontLeftForwardFriction.extremumValue = 1f;
		frontLeftForwardFriction.asymptoteSlip = 0.8f;
		frontLeftForwardFriction.asymptoteValue = 0.5f;
		
		frontLeftSideFriction.extremumSlip = 0.2f;
		frontLeftSideFriction.extremumValue = 1f;
		frontLeftSideFriction.asymptoteSlip = 0.5f;
		frontLeftSideFriction.asymptoteValue = 0.75f;

		frontRightForwardFriction.extremumSlip = 0.4f;
		frontRightForwardFriction.extremumValue = 1f;
		frontRightForwardFriction.asymptoteSlip = 0.8f;
		frontRightForwardFriction.asymptoteValue = 0.5f;
		
		frontRightSideFriction.extremumSlip = 0.2f;
		frontRightSideFriction.extremumValue = 1f;
		frontRightSideFriction.asymptoteSlip = 0.5f;
		frontRightSideFriction.asymptoteValue = 0.75f;
		
		rearLeftForwardFriction.extremumSlip = 0.4f;
		rearLeftForwardFriction.extremumValue = 1f;
		rearLeftForwardFriction.asymptoteSlip = 0.8f;
		rearLeftForwardFriction.asymptoteValue = 0.5f;
		
		rearLeftSideFriction.extremumSlip = 0.2f;
		rearLeftSideFriction.extremumValue = 1f;
		rearLeftSideFriction.asymptoteSlip = 0.5f;
		rearLeftSideFriction.asymptoteValue = 0.75f;

		rearRightForwardFriction.extremumSlip = 0.4f;
		rearRightForwardFriction.extremumValue = 1f;
		rearRightForwardFriction.asymptoteSlip = 0.8f;
		rearRightForwardFriction.asymptoteValue = 0.5f;
		
		rearRightSideFriction.extremumSlip = 0.2f;
		rearRightSideFriction.extremumValue = 1f;
		rearRightSideFriction.asymptoteSlip = 0.5f;
		rearRightSideFriction.asymptoteValue = 0.75f;
		
		// Adjust the front wheel friction with stiffness value defined at the start
		frontLeftForwardFriction.stiffness = frontForwardGrip;
		frontLeftSideFriction.stiffness = frontSideGrip;
		
		frontRightForwardFriction.stiffness = frontForwardGrip;
		frontRightSideFriction.stiffness = frontSideGrip;
		
		// Adjust the rear wheel friction with stiffness value defined at the start
		rearLeftForwardFriction.stiffness = rearForwardGrip;
		rearLeftSideFriction.stiffness = rearSideGrip;

		rearRightForwardFriction.stiffness = rearForwardGrip;
		rearRightSideFriction.stiffness = rearSideGrip;
		
		// Set the forward friction to the defined settings
		frontLeftWheel.forwardFriction = frontLeftForwardFriction;
		frontLeftWheel.sidewaysFriction = frontLeftSideFriction;
		
		frontRightWheel.forwardFriction = frontRightForwardFriction;
		frontRightWheel.sidewaysFriction = frontRightSideFriction;
		
		rearLeftWheel.forwardFriction = rearLeftForwardFriction;
		rearLeftWheel.sidewaysFriction = rearLeftSideFriction;
		
		rearRightWheel.forwardFriction = rearRightForwardFriction;
		rearRightWheel.sidewaysFriction = rearRightSideFriction;
	}
	
	IEnumerator AddTds()
	{
	topdogstarted = topdogstarted + 1;
	added = false;
	// The count is saved only after the wait; if this object is destroyed first, the coroutine
	// stops and nothing is written.
	yield return new WaitForSeconds(10.5f);
	PlayerPrefs.SetInt(tdsKey, topdogstarted);
	PlayerPrefs.Save();
	}
	
	IEnumerator ReverseLeft()
	{
		// Reverseie stops NavigateTowardsWaypoint from forcing the throttle back to 1 while
		// reversing.
		Reverseie = true;
		GetComponent<WaypointProgressTrackerBanger0712>().enabled = false;
		Navigate = false;
		// -4 gives four times normal reverse torque at the front wheels, with full lock for 0.5 s;
		// navigation resumes 0.25 s later.
		verticalInput = -4;
		horizontalInput = -1;		
		yield return new WaitForSeconds (0.5f);
		Reverseie = false;
		yield return new WaitForSeconds (0.25f);
		GetComponent<WaypointProgressTrackerBanger0712>().enabled = true;
		stucktime = 0f;
		Navigate = true;
	}
	
	IEnumerator ReverseRight()
	{
		Reverseie = true;
		GetComponent<WaypointProgressTrackerBanger0712>().enabled = false;
		Navigate = false;
		verticalInput = -4;
		horizontalInput = 1;		
		yield return new WaitForSeconds (0.5f);
		Reverseie = false;
		yield return new WaitForSeconds (0.25f);
		GetComponent<WaypointProgressTrackerBanger0712>().enabled = true;
		stucktime = 0f;
		Navigate = true;
	}

	void Update()
	{
		if(rollingstart)
		{  if(worldfinal)
		{
		// In a world final, the rolling start ends by itself after 13 seconds.
		time = time + Time.deltaTime;
		
		if(time >13)
		{
		rollingstart = false;		
		}
		}
		
		else
		time = 0;
		// The else above covers only the time reset, so this line always applies during a rolling
		// start.
		engineTorque = rollingpower;
		}
		
		else
		{
		// Below 300 health, power is restored every frame, before the damage tiers below can lower
		// it.
		if(carhealth <300 && !finished)
		{
		engineTorque = originalpower;
		}
		
		if(speed < 20)
		{
          // Slow cars get twice the default lock to help them turn out of tight spots.
          steeringSensitivity = 40;
		}
		
		else
		
		{
			steeringSensitivity = origsteer;
		}
		}
		// if the player has finished the race then we only want to drive straight forward-ish until we have slowed to a stop
		if (finished) {
			if (speed > 2f) {
				verticalInput = -0.5f;
				steeringSensitivity = 10f;
			} else {
				engineTorque = 0f;
				originalpower = 0f;
			}
		
		} else if (carhealth > damagelevel4) {
			engineTorque = 0;
			Navigate = false;						 
		} else if (carhealth > damagelevel3) {
			engineTorque = 75f;															
		} else if (carhealth > damagelevel2) {						
			engineTorque = 100f;																
		} else if (carhealth > damagelevel1) {							
			engineTorque = 125f;																						
		}
		if(Navigate)
		{
			// Find the relative location of the waypoint which is serialized into the “target” object.
		// Using this info we can decipher how far away the waypoint is in relation 
		// to the direction the car needs to head in on the X ans Z axis.
			NavigateTowardsWaypoint();
			}
			// speed here holds the signed value from FixedUpdate, so reversing also counts as stuck.
			if (speed < 3f) {
				stucktime += Time.deltaTime;
			} else {
				stucktime = 0f;
			}
		
		// A reversing car is not navigating, so no second reverse starts while one runs.
		if (!finished && Navigate) {
			// && binds tighter than ||: the 0.75 s rule applies after 20 s when not in survive
			// mode, and the random threshold applies after 5 s in survive mode.
			if (stucktime > 0.75f && Time.timeSinceLevelLoad>20 && survivebool == false || stucktime > randomtime && Time.timeSinceLevelLoad > 5 && survivebool) {
				// maxsteer1 and maxsteer2 come from the last waypoint check, so the reverse steers
				// toward the side the waypoint was on.
				if(maxsteer1) {
						Navigate = false;
						StartCoroutine(ReverseLeft());
				}
				if(maxsteer2) {
						Navigate = false;
						StartCoroutine(ReverseRight());
				}
			}
		}
        
		// Use the built-in rigidbody speed and transform it to a float so it can be used to dictate wheel spin
		// and then converted into speed at the end
		if (playerRigidbody != null)
		{
		speed = (playerRigidbody.velocity.magnitude*2.237f);
		}
		
       if (mphText != null)
		{
         mphText.text = speed.ToString("F0");
		} 
	}
	void FixedUpdate()
	{
		if (FollowIn) {
			verticalInput = push;
		}
		
		
		if (speed > cornerspeed)
		{
			shouldbrake = true;
		}
		
		else
		{
			shouldbrake = false;
		}
		
		// Brake marks the zone; braking starts only while the car is also faster than cornerspeed
		// and not following.
		if (Brake && !FollowIn && shouldbrake)
		{
			brakeInput = true;
		}
				
		if (!shouldbrake && Navigate && !finished) {
				brakeInput = false;
				verticalInput = 1;
		}
		if (brakeInput && shouldbrake && !FollowIn)
		{  
				// brakepower defaults to -0.75, which drives the wheels backwards to slow the car.
				verticalInput = brakepower;
					frontRightWheel.motorTorque = frontrightbrake * verticalInput;
					frontLeftWheel.motorTorque = frontleftbrake * verticalInput;
					rearLeftWheel.motorTorque = rearleftbrake * verticalInput;
					rearRightWheel.motorTorque = rearrightbrake * verticalInput;
		}
		
	else
		
		{
		// Outside navigation and before the car counts as stuck, full throttle is kept.
		if (!finished && !Navigate && stucktime < 0.75f) {
			verticalInput = 1;
		}
					frontRightWheel.motorTorque = 0f;
					frontLeftWheel.motorTorque = 0;
					rearLeftWheel.motorTorque = 0;
					rearRightWheel.motorTorque = 0;
		}
			
		// Determine the speed of the car
		frontLeftWheel.motorTorque = engineTorque * verticalInput*10;
        frontRightWheel.motorTorque = engineTorque * verticalInput*10;
		speed = Vector3.Dot(GetComponent<Rigidbody>().velocity, transform.forward)*2.237f;

		// Calculate current speed in relation to the forward direction of the car
		
		
		// Set the steering wheel steer angle based on player input
		frontLeftWheel.steerAngle = steeringSensitivity * horizontalInput;
		frontRightWheel.steerAngle = steeringSensitivity * horizontalInput;

		// Apply downward force. This will result in better grip and stability when cornering
		// The vehicle will apply this force based on the direction its facing in. (this.transform.up)
		// This example applies a basic downward force which is speed dependent.
		ApplyDownForce();
	}
	
	void ApplyDownForce()
	{
		force = downForce * playerRigidbody.velocity.sqrMagnitude;
		playerRigidbody.AddForceAtPosition(force * - thisTransform.up, thisTransform.position);
	}
	
	// The following method determines the input needed to steer the car towards a waypoint
	
	// In order to get the car to drive towards a waypoint you need to determine how far left or right
	// the waypoint is and how far forward or back the waypoint is from the car.
	void NavigateTowardsWaypoint ()
	{
		RelativeWaypointPosition =
			transform.InverseTransformPoint (new Vector3 (
				target.position.x, transform.position.y, target.position.z));
				
		horizontalInput = RelativeWaypointPosition.x / RelativeWaypointPosition.magnitude;
				
		
		if (Mathf.Abs (horizontalInput) > 0.9f && FollowIn == false) {
			verticalInput = 1f;
		}

		if(speed < 15 && Reverseie == false && Navigate == true && finished == false)
		{
			verticalInput = 1;
		}

		
		//if horizontal input is positive steer right
		if(horizontalInput > 0 )
		{
			// Unlike AiCarControllerBangerLessParameters, these flags record only which side the
			// waypoint is on, not how hard the car is turning.
			maxsteer1 = true;
			maxsteer2 = false;
		}
		
		else 
		{
			maxsteer2 = true;
			maxsteer1 = false;
		}
}

void OnTriggerStay(Collider other) 
{	
Collider objectCollider = other.GetComponent<Collider>();

if(objectCollider.CompareTag("Brake") && !FollowIn)
{
Brake = true; 
}


if(objectCollider.CompareTag("caution"))
{
verticalInput = 1;
GetComponent<Rigidbody>().drag = 0.6f;
}


if(objectCollider.CompareTag("startrace") && Navigate)
{
rollingstart = false;	
}
	
}

void OnTriggerExit(Collider other)
{

		// Any trigger exit clears following and braking, and resets drag and power.
		Brake = false;
		FollowIn = false;
		this.GetComponent<Rigidbody> ().drag = 0.05f;
		engineTorque = originalpower;

}


void OnTriggerEnter(Collider other)
{

	if (other.GetComponent<Collider>().tag == "FollowIn") {
		
		FollowIn = true;
	}
}


void OnCollisionEnter (Collision otherCollider)
{
     // Every collision adds its relative speed to carhealth, so a higher value means more damage.
     // Impacts add nothing unless damage was enabled from the saved setting.
     float impact = otherCollider.relativeVelocity.magnitude;
	 
	 if(damage)
	 {
    carhealth = carhealth + impact;
	 }
	 
	 // Only impacts over 38 (relative velocity magnitude) play the big-hit sound.
	 if(impact > 38)
	 {	
	 bighit.Play();
	 
	 }
}
	
}
