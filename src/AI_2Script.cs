using System;
using UnityEngine;
using System.Collections;

/// <summary>
/// Steers one opponent car along the WayPoint2 chain. Its finish time and position are static, so
/// every instance of this class shares them.
/// </summary>
[Serializable]
public class AI_2Script : MonoBehaviour {

	public Transform frontLeftWheel;
	public Transform frontRightWheel;
	public Transform backLeftWheel;
	public Transform backRightWheel;
	public GameObject PlayerCar;
	
	public float wheelForce = 120.0f;

	bool hasWheelContact = false;
	float steerMaxAngle = 25.0f;

	WayPoint2 activeWayPoint2;

	private Transform TempPosition;
	private bool gameFinished = false;
	[NonSerialized]
	public static int carPosition;
	[NonSerialized]
	public static int position;
	private bool collion=false;
	private float _originalRotX;
	private float _originalRotZ;


	private bool bol1 = false;

	private bool reset = false;
	private int path;

	private int route = 1;
	private bool slow = false;

	[HideInInspector]
	public int layerMask = 256;
	private int time;
	private float timeCount;
	[NonSerialized]
	public static float RaceFinishTime=0;
	
	//***resets the finish time and initializes the current waypoint for the AI
	public virtual void Start () {
		
		// Static values survive scene reloads, so they are cleared here or a previous race's
		// finish time would carry over.
		RaceFinishTime=0;
		position = 0;
		activeWayPoint2 = WayPoint2.start;
		
		//*** prepares the AI car to react more realistic by modifing its center of mass and inertial tensors
		
		rigidbody.centerOfMass = new Vector3(0, 0.1f,0);
		rigidbody.inertiaTensorRotation = Quaternion.identity;
		// Weighting the z axis twice as heavily as x and y makes the car resist rotating about
		// that axis, which damps flips and rolls.
		rigidbody.inertiaTensor = new Vector3(1,1,2) * rigidbody.mass;
		
		//*** remembers the original rotation
		_originalRotX =transform.rotation.x;
		_originalRotZ = transform.rotation.z;
	}
	
	//*** takes in the new target/position and updates the AI steering and applies a force to forward to its wheels
	public virtual void UpdateWithTargetPosition(Vector3 target)
	{
		if(!gameFinished){
			Vector3 localTarget = transform.InverseTransformPoint(target);
			// Atan2(x, z) gives the signed angle from the car's forward axis to the target. For
			// example, a target at local (1, 0, 1) gives 45 degrees, which the clamp then cuts to
			// 25.
			float targetAngle = Mathf.Atan2(localTarget.x,localTarget.z);
			targetAngle *= Mathf.Rad2Deg;
			targetAngle = Mathf.Clamp(targetAngle,-steerMaxAngle,steerMaxAngle);
			frontLeftWheel.localEulerAngles = new Vector3(0, targetAngle,0);
			frontRightWheel.localEulerAngles = new Vector3(0, targetAngle,0);
			
			// Drag is reset on every step so the braking drag only lasts while the sharp, fast
			// turn lasts.
			rigidbody.drag = 0;
			//***making sure the car has wheel contact with the ground at least at one wheel
			if (hasWheelContact)
			{
				//***keeps the force applied to the car forward even on a slope
				rigidbody.AddRelativeForce(0,0,wheelForce);
				// The car counts as too fast in a sharp turn when the wheels are turned more than
				// 18 of the allowed 25 degrees and the speed is over 10 units per second.
				if(Mathf.Abs(targetAngle)>18 && rigidbody.velocity.magnitude>10)
					{
						rigidbody.drag=4;
					}
			}
			Debug.DrawLine(transform.position, target);
			
			// The flag is cleared after use and only OnCollisionStay sets it again. Force is
			// therefore applied only on physics steps that follow a recorded wheel contact.
			hasWheelContact = false;
		}
	}
	
	//*** once the race has started, counts the time and steers towards the current waypoint
	public virtual void FixedUpdate()
	{

		if(MyCar_M2.Go_M2) {
			// The start second is truncated to an int, so timeCount is the whole-second start time
			// subtracted from the current time, less 1. For example, a start at 12.7 s read at
			// 20.0 s gives 7.0.
			timeCount=Time.time-time-1;
			if(!bol1){
			Vector3 targetPoint = activeWayPoint2.CalculateTargetPosition(transform.position);
			
			route = 1;
			UpdateWithTargetPosition(targetPoint);
		}
		}else {
			// The start time keeps being refreshed until the race begins, so counting starts from
			// the moment MyCar_M2.Go_M2 turns true.
			time= (int)Time.time;
		
		}
	}
	
	//*** advances to the next waypoint when the trigger of the current one is entered
	public virtual void OnTriggerEnter(Collider triggerWaypoint)
	{
		// Only the current waypoint's trigger advances the chain, so passing through a later or
		// earlier waypoint is ignored.
		if(activeWayPoint2.collider ==triggerWaypoint)
		{
			if(!gameFinished)
			{
			
				reset = true;
				activeWayPoint2 = activeWayPoint2.next;
				path = 0;
				
			}
			
		}
		
		
	}

	//*** records whether any of the wheels touches something
	public virtual void OnCollisionStay(Collision collision)
	{
		foreach(ContactPoint contact in collision.contacts)
		{
			
			if(contact.thisCollider.transform == frontLeftWheel)
				hasWheelContact = true;
			if(contact.thisCollider.transform == frontRightWheel)
				hasWheelContact = true;
			if(contact.thisCollider.transform == backLeftWheel)
				hasWheelContact = true;
			if(contact.thisCollider.transform == backRightWheel)
				hasWheelContact = true;
		}
	}

	//***	collides with a player car
	public virtual void OnCollisionEnter(Collision collision) 
	{
		// Only a hit from the collider named "FL_Collider" pushes the player car. Its x velocity
		// is replaced sideways, away from this car, and its z velocity gains 5.
		if(collision.collider.name == "FL_Collider") 
		{
		if(PlayerCar.rigidbody.position.x >= rigidbody.position.x){
				PlayerCar.rigidbody.velocity=new Vector3(8, 0, PlayerCar.rigidbody.velocity.z+5);
			}
		if(PlayerCar.rigidbody.position.x < rigidbody.position.x){
				PlayerCar.rigidbody.velocity=new Vector3(-10,0, PlayerCar.rigidbody.velocity.z+5);
			}
		}
	}
	
	//***after a waypoint was reached, waits 3 seconds and turns the car back towards its course
	public virtual IEnumerator ResetCar()
	{
		if(reset)
		{
		// Within 10 units of the waypoint, CalculateTargetRotation2 is used, and
		// CalculateTargetRotation otherwise. The choice is made before the 3-second wait.
		if(Vector3.Distance(transform.position,activeWayPoint2.transform.position)<10){
			yield return new WaitForSeconds(3);		
			if( route==1 ) rigidbody.MoveRotation(activeWayPoint2.CalculateTargetRotation2(transform.position));
		}else
		{		
			yield return new WaitForSeconds(3);
			if( route==1 )rigidbody.MoveRotation(activeWayPoint2.CalculateTargetRotation(transform.position));
		}
		}
	}

	//*** stores the race finish time
	public virtual void FinishTime()
	{
		RaceFinishTime=timeCount;
		
	}

	//*** stops the car and turns off its gravity
	public virtual void stopCar()
	{
		rigidbody.velocity=Vector3.zero;
		gameObject.rigidbody.useGravity=false;
		gameFinished=true;

	}
}
