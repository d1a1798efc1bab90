/*
 * Drives an AI car around a chain of WayPoint3 checkpoints using Unity physics. Once
 * MyCar_M2.Go_M2 is true, each FixedUpdate asks the active waypoint for a target point and hands
 * it to UpdateWithTargetPosition, which steers the front wheels and pushes the body forward only
 * if OnCollisionStay reported wheel contact since the last push. OnTriggerEnter moves to the next
 * waypoint when the current one's collider is entered. The static position and RaceFinishTime are
 * shared by every instance and reset in Start.
 */
using System;
using UnityEngine;
using System.Collections;
[Serializable]
public class AI_3Script : MonoBehaviour {		
		
		public Transform frontLeftWheel;
		public Transform frontRightWheel;
		public Transform backLeftWheel;
		public Transform backRightWheel;
	public GameObject PlayerCar;
		
		public float wheelForce = 120.0f;
		
		bool hasWheelContact = false;
		float steerMaxAngle = 25.0f;
		
		WayPoint3 activeWayPoint3;
		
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
		
		public virtual void Start () {
		

		position = 0;
		RaceFinishTime=0;
		activeWayPoint3 = WayPoint3.start;		
		rigidbody.centerOfMass = new Vector3(0, 0.1f,0);
		rigidbody.inertiaTensorRotation = Quaternion.identity;
		// z inertia is twice x and y, scaled by mass, so the car resists yawing more than pitching
		// or rolling.
		rigidbody.inertiaTensor = new Vector3(1,1,2) * rigidbody.mass;

		_originalRotX =transform.rotation.x;
		_originalRotZ = transform.rotation.z;
		}
		
		public virtual void UpdateWithTargetPosition(Vector3 target)
		{
		if(!gameFinished){
			Vector3 localTarget = transform.InverseTransformPoint(target);
			// Atan2 of local x over z gives the heading off the car's forward axis; a target at
			// x=1, z=1 gives 45 degrees, clamped to 25 below.
			float targetAngle = Mathf.Atan2(localTarget.x,localTarget.z);
			targetAngle *= Mathf.Rad2Deg;
			targetAngle = Mathf.Clamp(targetAngle,-steerMaxAngle,steerMaxAngle);
			frontLeftWheel.localEulerAngles = new Vector3(0, targetAngle,0);
			frontRightWheel.localEulerAngles = new Vector3(0, targetAngle,0);
			
			// drag is cleared every step and only raised to 4 in turns sharper than 18 degrees
			// above speed 10, braking the car in tight corners.
			rigidbody.drag = 0;
		
			if (hasWheelContact)
			{
				//***keeps the force applied to the car forward even on a slope
				rigidbody.AddRelativeForce(0,0,wheelForce);
					if(Mathf.Abs(targetAngle)>18 && rigidbody.velocity.magnitude>10)
					{
						rigidbody.drag=4;
					}
			}
			Debug.DrawLine(transform.position, target);
			
			// The flag is cleared so the next push needs a fresh contact report from
			// OnCollisionStay.
			hasWheelContact = false;
		}
		}
		
	public virtual void FixedUpdate()
		{

		if(MyCar_M2.Go_M2) {
			// time holds the whole second frozen before the start; with time 4 and Time.time 10.5
			// this gives 5.5.
			timeCount=Time.time-time-1;
			if(!bol1){
			Vector3 targetPoint = activeWayPoint3.CalculateTargetPosition(transform.position);
			route=1;
			UpdateWithTargetPosition(targetPoint);
			}
		}else {
			time= (int)Time.time;
		}
		}
		
		
		
		public virtual void OnTriggerEnter(Collider triggerWaypoint)
		{
			if(activeWayPoint3.collider ==triggerWaypoint){
			if(!gameFinished){
			
				reset=true;
				activeWayPoint3 = activeWayPoint3.next;
				path=0;
			
			}
		
			}
		
		
		}
		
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
	public virtual void OnCollisionEnter(Collision collision) {
		if(collision.collider.name == "FL_Collider") {
			// The player car is thrown sideways away from this car, at x 8 or -10, with 5 added to
			// its z speed and y speed zeroed.
			if(PlayerCar.rigidbody.position.x >= rigidbody.position.x){
				PlayerCar.rigidbody.velocity=new Vector3(8, 0, PlayerCar.rigidbody.velocity.z+5);
			}
			if(PlayerCar.rigidbody.position.x < rigidbody.position.x){
				PlayerCar.rigidbody.velocity=new Vector3(-10,0, PlayerCar.rigidbody.velocity.z+5);
			}

		}
	}
	public virtual IEnumerator ResetCar()
		{
			if(reset)
			{
				// Within 10 units of the waypoint the second rotation helper is used, otherwise
				// the first, each after a 3 second wait.
				if(Vector3.Distance(transform.position,activeWayPoint3.transform.position)<10){
			
					yield return new WaitForSeconds(3);
					
					if( route==1 ) rigidbody.MoveRotation(activeWayPoint3.CalculateTargetRotation2(transform.position));
				}else{
					
					yield return new WaitForSeconds(3);
					if( route==1 )rigidbody.MoveRotation(activeWayPoint3.CalculateTargetRotation(transform.position));
					
				}
			}
		
		}

		public virtual void FinishTime()
		{
			RaceFinishTime=timeCount;

		}

	public virtual void stopCar()
	{
		rigidbody.velocity=Vector3.zero;
		gameObject.rigidbody.useGravity=false;
		gameFinished=true;
	}
}
