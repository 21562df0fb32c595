using UnityEngine;
using UnityEngine.UI; // Required for using UI components


[RequireComponent(typeof (Rigidbody))]
public class AiCarControllerBangerLessParameters : MonoBehaviour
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
	public float brakingPower = 300f;
	private float force;
	public float speed;
	public float crash;
	private float recover;
	public Text mphText;
					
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
	public bool Brake;
	public bool FollowIn;
	public bool Navigate;
	public float cornerspeed= 30;
	public float frontleftbrake = 300f;
	public float frontrightbrake = 300f;
	public float rearleftbrake = 300f;
	public float rearrightbrake = 300f;
	public float push;
	public float originalpower;
	public float pressure = 1f;
	public bool rollingstart = false;
	public float rollingpower = 50;

	void Start()
	{	
		// Keeps the starting corner speed so OnTriggerExit can restore it after Update has set
		// cornerspeed to 0 while not navigating.
		recover = cornerspeed;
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
	}

	void Update()
	{
		// This line checks to see if the vehicle is in rolling start sequence, if it is it limits the speed
		if(rollingstart)
		{
			engineTorque = rollingpower;
		}
		
		
		if (Navigate) {
			NavigateTowardsWaypoint ();
		}
		// Use the built-in rigidbody speed and transform it to a float so it can be used to dictate wheel spin
		// and then converted into speed at the end
		if (playerRigidbody != null)
		{
		// 2.237 converts metres per second to miles per hour; 10 m/s shows as about 22.37.
		speed = (playerRigidbody.velocity.magnitude*2.237f);
		}
		
       if (mphText != null)
		{
         mphText.text = speed.ToString("F0") + " MPH";
		} 

// if the vehicle is not navigating then disable the ability to lap track and simulate movement to turn off
		if (Navigate==false)
		{
			// Both components must be on the same object, or GetComponent returns null and this
			// line throws every frame while Navigate is false.
			GetComponent<RespawnaidragforceBanger>().enabled = false;
			GetComponent<WaypointProgressTrackerBanger>().enabled = false;
			// A fixed slight steer to one side while the car is not navigating.
			horizontalInput = -0.25f;
			GetComponent<Rigidbody>().drag = 0.6f;
			cornerspeed = 0;
			if(speed > 5)
			{
				engineTorque = 0;
				verticalInput = 0;
					frontRightWheel.motorTorque = 0f;
					frontLeftWheel.motorTorque = 0;
					rearRightWheel.motorTorque = 0;
					rearLeftWheel.motorTorque = 0;
			}
			
			if(speed < 1)
			{
				engineTorque = 0;
				verticalInput = 0;
					frontRightWheel.motorTorque = 0f;
					frontLeftWheel.motorTorque = 0;
					rearRightWheel.motorTorque = 0;
					rearLeftWheel.motorTorque = 0;
			}
		}
	}
	
	void FixedUpdate()
	{
		
		// Brake only writes per-wheel torque here; the front wheels are overwritten below, so only
		// the rear wheels keep these brake values.
		if (Brake)
		{  
			if(!FollowIn)
			{
			verticalInput = -1;
			}
			
			
			if(FollowIn)
			{
				verticalInput = push;
			}
				
					frontRightWheel.motorTorque = frontrightbrake * verticalInput;
					frontLeftWheel.motorTorque = frontleftbrake * verticalInput;
					rearLeftWheel.motorTorque = rearleftbrake * verticalInput;
					rearRightWheel.motorTorque = rearrightbrake * verticalInput;
		}
		
	else
		
		{
					frontRightWheel.motorTorque = 0f;
					frontLeftWheel.motorTorque = 0;
					rearLeftWheel.motorTorque = 0;
					rearRightWheel.motorTorque = 0;
		}
		// Determine the speed of the car
        frontLeftWheel.motorTorque = engineTorque * verticalInput*10;
        frontRightWheel.motorTorque = engineTorque * verticalInput*10;
		// Signed forward speed, in mph as in Update.
		speed = Vector3.Dot(GetComponent<Rigidbody>().velocity, transform.forward)*2.237f;

		
		// Calculate current speed in relation to the forward direction of the car
		/// (this returns a negative number when traveling backwards)
		
		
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
		// The force grows with the square of speed; with downForce 2 at 20 m/s it is 2 * 400 =
		// 800.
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
				
		// This is the sine of the angle to the target, in the range -1 to 1; a target exactly
		// above the car gives a magnitude of 0 and a NaN steer.
		horizontalInput = RelativeWaypointPosition.x / RelativeWaypointPosition.magnitude;
		
		// Near full lock and not following, the car keeps full throttle.
		if (Mathf.Abs (horizontalInput) > 0.9f && FollowIn == false) {
			verticalInput = 1f;
		}

		if(speed < 15)
		{
			verticalInput = 1;
		}
		
		if(speed >999)
		{
			verticalInput = 0;
		}
	
		
		//downforce ia a press downwards on the car given to make it stick to the track better
		if(horizontalInput > 0.7f && speed > 15)
		{
			// Past 0.7 of full lock above 15, throttle is cut to 0.3 and maxsteer1 marks a hard
			// right turn.
			maxsteer1 = true;
			verticalInput = 0.3f;
		    downForce = 2;
		}
		
		else 
		{
			downForce = 2;
			maxsteer1 = false;
		}
		
		// The same as the block above for hard left turns; maxsteer2 is cleared when the left test
		// fails.
		if(horizontalInput < -0.7f && speed > 15)
		{
			maxsteer2 = true;
			verticalInput = 0.3f;
			downForce = 2;
		}
		
		else
	    {
			downForce = 2;
			maxsteer2 = false;
		}
		
		// When speed equals cornerspeed exactly, neither branch runs and Brake keeps its last
		// value.
		if(brakeInput && speed < cornerspeed)
		{
			Brake = false;
		}
		if(brakeInput && speed > cornerspeed)
		{
			Brake = true;
		}
	

}

void OnTriggerStay(Collider other) 
{	
	// This runs on every physics step inside a brake zone, so braking is reasserted until the car
	// leaves the zone or starts following.
	if (other.GetComponent<Collider>().tag == "Brake" && FollowIn == false)
	{
		brakeInput = true;
		Brake = true;
	}
	
	if (other.GetComponent<Collider>().tag == "caution")
	{
		verticalInput = 1;
		this.GetComponent<Rigidbody>().drag = 0.6f;
	}
	
	if (other.GetComponent<Collider>().tag == "startrace" && Navigate == true)
	{
	rollingstart = false;	
	}
}

void OnTriggerExit(Collider other)
{
		// Leaving any trigger resets every zone flag and restores drag and power, whatever the tag
		// was.
		cornerspeed = recover;
		brakeInput = false;
		Brake = false;
		FollowIn = false;
		this.GetComponent<Rigidbody> ().drag = 0.01f;
		engineTorque = originalpower;
}

void OnTriggerEnter(Collider other)
{

     // Following starts only if the car is already braking; each entry adds push to engineTorque
     // again until exit restores originalpower.
     if (other.CompareTag ("FollowIn") && brakeInput) 
{
		FollowIn = true;
		engineTorque = engineTorque + push;
}
}

}
