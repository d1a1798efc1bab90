using System;
using System.Collections;
using Boo.Lang;
using UnityEngine;
using Object = UnityEngine.Object;


[Serializable]
public class AI_1Script : MonoBehaviour
{
	public Transform frontLeftWheel;
	public Transform frontRightWheel;
	public Transform backLeftWheel;
	public Transform backRightWheel;
	public GameObject PlayerCar;
	
	/// <summary>
	/// Coroutine that waits 3 seconds before rotating toward activeWayPoint1. Whether the car is
	/// within 10 units is decided before the wait, using the position at the call.
	/// </summary>
	public virtual IEnumerator  ResetCar (){
		if(reset){    // if we go to next waypoint
          if(Vector3.Distance(transform.position,activeWayPoint1.transform.position) < 10){  // 10 is the radios
			  yield return new WaitForSeconds(3) ;
			  if(route == 1)  // if our car is in first route then its will reset the car to first route
			  rigidbody.MoveRotation(activeWayPoint1.CalculateTargetRotation2(transform.position));
			
			  
		  }
		  else{
			  yield return new WaitForSeconds(3) ;
			  if(route == 1)
			  rigidbody.MoveRotation(activeWayPoint1.CalculateTargetRotation(transform.position));
			
		  }
		}
		
	}
	
	public virtual void OnCollisionEnter (UnityEngine.Collision collision){   
	  // methods for collisions 
	     if(collision.collider.name == "FL_Collider"){
			// Pushes the player's car away from this car on x (8 or -10), adds 5 to its z velocity
			// and zeroes its y velocity.
			if (PlayerCar.rigidbody.position.x >= rigidbody.position.x){
  		    PlayerCar.rigidbody.velocity = new Vector3(8, 0, PlayerCar.rigidbody.velocity.z+ 5);
			}
			if (PlayerCar.rigidbody.position.x < rigidbody.position.x){
	          PlayerCar.rigidbody.velocity = new Vector3(-10, 0, PlayerCar.rigidbody.velocity.z + 5);
			} 
		  }
	}

	/// <summary>
	/// Static, so carPosition and position are shared by all AI_1Script cars. Start sets position
	/// back to 0.
	/// </summary>
	[NonSerialized]
	public static int carPosition;
	[NonSerialized]
	public static int position;
	// define the force of the wheeles for moving the car forward
	public float wheelForce = 120f;
	// did the wheel hit the target??
	private bool hasWheelContact;
	// max angle to steer 
	private float steerMaxAngle = 25f;
	// track waypoints
	private WayPoint1 activeWayPoint1;
	private Transform TempPosition;
	private bool gameFinished;
	
	public virtual void  Start (){
		RaceFinishTime = 0 ; 
		position = 0;   // reseting postion coz there is three players
		activeWayPoint1 = WayPoint1.start;  //  start at the start waypoint
		// Mass 500 gives an inertia tensor of (500,500,1000), so spinning about local z resists
		// twice as much as about x or y.
		rigidbody.centerOfMass = new Vector3(0, 0.1F, 0);
		rigidbody.inertiaTensorRotation = Quaternion.identity;  // resets the inertia tensor rotation
		rigidbody.inertiaTensor = new Vector3(1, 1, 2) * rigidbody.mass;
		// rotation.x and rotation.z are raw quaternion components, not Euler angles.
		_originalRotX = transform.rotation.x;      //  saves cars original x pos
		_originalRotZ = transform.rotation.z;     //  saves cars original z pos
	}
	
	private bool collion;
	
	public virtual void  UpdateWithTargetPosition (Vector3 target){
		// // statement ("if not" means if its false) dosen't change the values untill all players done with thire finishing times
		if (	!gameFinished  ) {  
			// to track our target 
			Vector3 localTarget = transform.InverseTransformPoint(target);
			// Vector3 reletive to this  objects local space for steering
			var targetAngle = Mathf.Atan2 (localTarget.x, localTarget.z) * Mathf.Rad2Deg;
			// Steering is capped at 25 degrees either way. A target straight to the side gives 90
			// and is clamped to 25.
			targetAngle = Mathf.Clamp(targetAngle, -steerMaxAngle, steerMaxAngle);
			
			// Rotate front wheels to track target
			 frontLeftWheel.localEulerAngles = new Vector3(0, targetAngle, 0);
			 frontRightWheel.localEulerAngles = new Vector3(0, targetAngle, 0);
			
			// reset any drag
			rigidbody.drag = 0;
			// push or pull when wheels are in contact to move the cae to forword coz its rear wheels drive
			if (hasWheelContact) {
				// Drive force only on steps after OnCollisionStay saw a wheel touching. Clearing
				// the flag below means airborne steps get no force.
				rigidbody.AddRelativeForce(0, 0, wheelForce);
				// Braking drag of 4 needs both a turn sharper than 18 degrees and speed over 10.
				// Either one alone keeps drag at 0.
				if (Mathf.Abs(targetAngle) > 18 && rigidbody.velocity.magnitude > 10) {  // speed of the car
					rigidbody.drag = 4;  // to slow the car
				}
			}
			Debug.DrawLine(transform.position, target);   // this a guideline of the route
			// ready to test contact again
			hasWheelContact = false;
		}
	}
	
	private float _originalRotX;
	private float _originalRotZ;
	
	private bool bol1;
	private bool reset;
	private int path;
	private int route = 1;
	// our waypoint is the trigger so when the car hit the first waypoint it will go to the second one untile the final
	public virtual void  OnTriggerEnter (Collider triggerWaypoint){
		// path is for posting "go no go" method telling it that it is going to go to next target waypint so the car can drive
		
		
		if (activeWayPoint1.collider == triggerWaypoint && !gameFinished) {    
			reset = true;   // to reset the car
			// Entering any trigger other than the active waypoint's, or re-entering it, does not
			// advance the car.
			activeWayPoint1 = activeWayPoint1.next;  // set activeWayPoint1 to the next target

			path = 0;  // so the functiom fixed update will no to go                      
			
		}
	}
	
	private bool slow;
	[HideInInspector]
	public int layerMask = 256;
	private int time;
	private float timeCount;
	[NonSerialized]
	public static float RaceFinishTime;
	
	public virtual void  FixedUpdate (){
		Vector3 target = default(Vector3);
	   if(!MyCar_M2.Go_M2){  // our computer doesent do anything before count down
	     // Until Go_M2 is true only the whole-second start time is kept. Starting at 5.9 keeps 5,
	     // so at Time.time 9.0 timeCount is 3.0.
	     time = (int)Time.time; // resets the coming update varible
		}
		else{  // finaly CarD' go no go function tells it that it ok to start
		  // The 1 second subtracted here also counts toward RaceFinishTime.
		  timeCount = Time.time - time - 1;
		  if(!bol1){  // it is false
		  target =  activeWayPoint1.CalculateTargetPosition(transform.position);
		  route = 1;  // our car is in the first lane of the route
		  }
		  UpdateWithTargetPosition(target);  // saveing coming varriable of target from active waypoint calculation coz after the game begin our game object will change it value "transform.position"
		}
     }
	
	// finish time for each Boo script by calculating the time count
	public virtual void  FinishTime (){
		// Shared static result, overwritten by whichever car calls FinishTime last.
		RaceFinishTime = timeCount;
	}
	
	public virtual void OnCollisionStay (UnityEngine.Collision collision){
		// Checks every contact against the four wheel transforms. Contacts from the car body alone
		// never enable driving.
		foreach (ContactPoint contact in collision.contacts) {  // if the wheel spcifit collider hits the target then command to drive the car is permitted
			if (contact.thisCollider.transform == frontLeftWheel) hasWheelContact = true;
			if (contact.thisCollider.transform == frontRightWheel) hasWheelContact = true;
			if (contact.thisCollider.transform == backLeftWheel) hasWheelContact = true;
			if (contact.thisCollider.transform == backRightWheel) hasWheelContact = true;
		}
	}
	public virtual void stopCar()
	{
		// Stops the car in place, keeps it from falling and ends its drive. It is reached by name
		// through SendMessage.
		rigidbody.velocity = Vector3.zero;
		gameObject.rigidbody.useGravity = false;
		gameFinished = true;
	}
	
	public virtual void Main (){
	}
}
