using System;
using System.Collections;
using Boo.Lang;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Computer car that steers toward the active WayPoint0 and moves to the next one when its trigger
/// is entered.
/// </summary>
[Serializable]
public class AI_0Script : MonoBehaviour
{
	public Transform frontLeftWheel;
	public Transform frontRightWheel;
	public Transform backLeftWheel;
	public Transform backRightWheel;
	public GameObject PlayerCar;
	
	/// <summary>
	/// Coroutine that waits 3 seconds, then rotates the car toward the waypoint. The 10 unit
	/// distance is checked before the wait, so the choice uses the position from 3 seconds earlier.
	/// </summary>
	public virtual IEnumerator  ResetCar (){
		if(reset){    // if we go to next waypoint
          if(Vector3.Distance(transform.position,activeWayPoint0.transform.position) < 10){  // 10 is the radios
			  yield return new WaitForSeconds(3) ;
			  if(route == 1)  // if our car is in first route then its will reset the car to first route
			  rigidbody.MoveRotation(activeWayPoint0.CalculateTargetRotation2(transform.position));
			
			  
		  }
		  else{
			  yield return new WaitForSeconds(3) ;
			  if(route == 1)
			  rigidbody.MoveRotation(activeWayPoint0.CalculateTargetRotation(transform.position));
			
		  }
		}
		
	}
	
	public virtual void OnCollisionEnter (UnityEngine.Collision collision){   
	  // methods for collisions 
	     if(collision.collider.name == "FL_Collider"){
			// Pushes the player's car sideways away from this car (x set to 8 or -10) and adds 5
			// to its z speed. y velocity becomes 0.
			if (PlayerCar.rigidbody.position.x >= rigidbody.position.x){
  		    PlayerCar.rigidbody.velocity = new Vector3(8, 0, PlayerCar.rigidbody.velocity.z+ 5);
			}
			if (PlayerCar.rigidbody.position.x < rigidbody.position.x){
	          PlayerCar.rigidbody.velocity = new Vector3(-10, 0, PlayerCar.rigidbody.velocity.z + 5);
			} 
		  }
	}

	/// <summary>
	/// Static fields are shared by every instance of this class. Start resets position.
	/// </summary>
	[NonSerialized]
	public static int carPosition;
	[NonSerialized]
	public static int position;
	public float wheelForce = 120f;
	private bool hasWheelContact;
	private float steerMaxAngle = 25f;
	private WayPoint0 activeWayPoint0;
	private Transform TempPosition;
	private bool gameFinished;
	
	public virtual void  Start (){
		RaceFinishTime = 0 ; 
		position = 0;   // reseting postion coz there is three players
		activeWayPoint0 = WayPoint0.start;  //  start at the start waypoint
		// A low centre of mass and tensor (1,1,2)*mass. Mass 1000 gives (1000,1000,2000), so
		// rotation about local z is resisted most.
		rigidbody.centerOfMass = new Vector3(0, 0.1F, 0);
		rigidbody.inertiaTensorRotation = Quaternion.identity;  // resets the inertia tensor rotation
		rigidbody.inertiaTensor = new Vector3(1, 1, 2) * rigidbody.mass;
		// These are quaternion components, not angles in degrees.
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
			// Atan2(x, z) is the angle from local forward. A target at local (1,0,1) gives 45,
			// which clamps to 25.
			targetAngle = Mathf.Clamp(targetAngle, -steerMaxAngle, steerMaxAngle);
			
			// Rotate front wheels to track target
			 frontLeftWheel.localEulerAngles = new Vector3(0, targetAngle, 0);
			 frontRightWheel.localEulerAngles = new Vector3(0, targetAngle, 0);
			
			// reset any drag
			rigidbody.drag = 0;
			// push or pull when wheels are in contact to move the cae to forword coz its rear wheels drive
			if (hasWheelContact) {
				// Force applies only if OnCollisionStay reported a wheel contact since the last
				// step. The flag is cleared below, so contact must be reported again each step.
				rigidbody.AddRelativeForce(0, 0, wheelForce);
				// Drag becomes 4 only when steering beyond 18 degrees and moving faster than 10.
				// Otherwise it stays 0 from the reset above.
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
		
		
		if (activeWayPoint0.collider == triggerWaypoint && !gameFinished) {    
			reset = true;   // to reset the car
			// Only the active waypoint's trigger advances the car, so other triggers and repeat
			// entries do nothing.
			activeWayPoint0 = activeWayPoint0.next;  // set activeWayPoint0 to the next target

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
	     // Stores whole seconds while waiting for the start. Starting at 12.7 stores 12, and at
	     // Time.time 20.5 timeCount is 20.5-12-1 = 7.5.
	     time = (int)Time.time; // resets the coming update varible
		}
		else{  // finaly CarD' go no go function tells it that it ok to start
		  timeCount = Time.time - time - 1;
		  if(!bol1){  // it is false
		  target =  activeWayPoint0.CalculateTargetPosition(transform.position);
		  route = 1;  // our car is in the first lane of the route
		  }
		  UpdateWithTargetPosition(target);  // saveing coming varriable of target from active waypoint calculation coz after the game begin our game object will change it value "transform.position"
	    }
		}
	
	// finish time for each Boo script by calculating the time count
	public virtual void  FinishTime (){
		// RaceFinishTime is static, so the instance that calls this last sets it.
		RaceFinishTime = timeCount;
	}
	
	public virtual void OnCollisionStay (UnityEngine.Collision collision){
		// Any wheel in contact allows the drive force on the next physics step.
		foreach (ContactPoint contact in collision.contacts) {  // if the wheel spcifit collider hits the target then command to drive the car is permitted
			if (contact.thisCollider.transform == frontLeftWheel) hasWheelContact = true;
			if (contact.thisCollider.transform == frontRightWheel) hasWheelContact = true;
			if (contact.thisCollider.transform == backLeftWheel) hasWheelContact = true;
			if (contact.thisCollider.transform == backRightWheel) hasWheelContact = true;
		}
	}
	public virtual void stopCar()
	{
		// Zeroing velocity, turning off gravity and ending its race leaves the car where it is.
		// This is called by name through SendMessage.
		rigidbody.velocity = Vector3.zero;
		gameObject.rigidbody.useGravity = false;
		gameFinished = true;
	}
	
	public virtual void Main (){
	}
}
