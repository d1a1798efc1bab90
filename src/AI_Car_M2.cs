/*
 * Drives an opponent car along a linked chain of WayPoint objects and publishes its race progress
 * through static fields. Each physics step, FixedUpdate tracks elapsed time from MyCar_M2.Go_M2
 * and sets front-wheel torque from the current gear. Once startRace is true, it asks the active
 * waypoint for a target, then steers and pushes toward it. OnTriggerEnter moves to the next
 * waypoint when that waypoint's collider is hit, and OnCollisionStay raises the wheel-contact flag
 * that UpdateWithTargetPosition consumes. Start resets the shared statics and picks engine torque
 * from the saved level name, and OnGUI draws a progress bar sized by coveredDistance_M2.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class AI_Car_M2 : MonoBehaviour
{
	public Transform frontLeftWheel;
	public Transform frontRightWheel;
	public Transform rearLeftWheel;
	public Transform rearRightWheel;
	public GameObject PlayerCar;
	public WheelCollider FrontLeftWheel;
	public WheelCollider FrontRightWheel;
	public WheelCollider RareLeftWheel;
	public WheelCollider RareRightWheel;
	public float wheelForce = 120.0f;
	/// <summary>
	/// Set by OnCollisionStay when a wheel transform is in contact, then cleared at the end of each
	/// steering update, so the forward push only applies after a fresh contact.
	/// </summary>
	private bool hasWheelContact;
	private float steerMaxAngle = 25.0f;
	private WayPoint activeWayPoint;
	private Transform TempPosition;	
	/// <summary>
	/// Static, so every instance and other scripts share it; while false, FixedUpdate keeps
	/// refreshing coveredDistance_M2 and steering may run.
	/// </summary>
	[System.NonSerialized]
	public static bool gameFinished_M2 = false;
	/// <summary>
	/// Start resets this to false, and waypoint steering in FixedUpdate only runs once something
	/// sets it true.
	/// </summary>
	[System.NonSerialized]
	public static bool startRace = false;
	[System.NonSerialized]
	public static int carPosition_M2 = 0;
	[System.NonSerialized]
	public static int position_M2 = 0;
	private bool collion = false;
	private float _originalRotX = 0f;
	private float _originalRotZ = 0f;
	private bool bol1 = false;
	private bool reset = false;
	private int path = 0;
	private int route = 1;
	private bool slow = false;
	[System.NonSerialized]
	public static bool advance_Next = true;
	public Vector3 targetPosition;
	[HideInInspector]
	public int layerMask = 256;
	/// <summary>
	/// Start sets this to 0.5, halving both the wheel motor torque and the forward force.
	/// </summary>
	private float torqueShare = 0;
	/// <summary>
	/// Indexed by CurrentGear, so it needs at least one entry or the torque lines throw.
	/// </summary>
	public float[]	GearRatio; 
	private int CurrentGear =0;
	private float EngineTorque = 2000.0f;
	/// <summary>
	/// FixedUpdate overwrites this per gear, and ShiftGears compares against it.
	/// </summary>
	private float MaxEngineRPM = 1500.0f;
	private float MinEngineRPM = 500.0f;
	private float EngineRPM = 0.0f;
	[System.NonSerialized]
	public static float opponentFinishTime_M2 = 0;
	public GameObject finishLine;
	[System.NonSerialized]
	public static float coveredDistance_M2 = 0;
	public Texture2D position_Texture;
	private int time=0;
	private int min=0;
	private int sec=0;
	private int fraction=0;
	private float timeCount=0;
	[System.NonSerialized]
	public static float RaceFinishTime_M2 = 0.0f;
	float originalWidth = 1024f;  // define here the original resolution
	float originalHeight = 768f; // you can modify these values
	private Vector3 scale;
	

	public virtual void Start ()
	{
		startRace = false;
		torqueShare = 0.5f;
		opponentFinishTime_M2 = 0;	
		coveredDistance_M2 = 0;
		advance_Next = true;
		FinishLine_M2.display = false;
		RaceFinishTime_M2 = 0;
		position_M2 = 0;
		activeWayPoint = WayPoint.start;
		// A low centre of mass plus an inertia tensor twice as large about local z makes the car
		// harder to roll than to pitch or turn.
		rigidbody.centerOfMass = new Vector3 (0.0f, 0.1f, 0.0f);
		rigidbody.inertiaTensorRotation = Quaternion.identity;
		rigidbody.inertiaTensor = new Vector3 (1, 1, 2) * rigidbody.mass;		
		// These are quaternion components, not Euler angles.
		this._originalRotX = transform.rotation.x;
		this._originalRotZ = transform.rotation.z;
		// The saved level name chooses the torque; any other or missing name keeps the default
		// 2000.
		if(PlayerPrefs.GetString("Btn_Name")=="Level0") {

			this.EnginePower();
		}
		else if(PlayerPrefs.GetString("Btn_Name")=="Level1")
		{
			this.EnginePower1();
		}
		else if(PlayerPrefs.GetString("Btn_Name")=="Level2")
		{
			this.EnginePower2();
		}
		else if(PlayerPrefs.GetString("Btn_Name")=="Level3")
		{
			this.EnginePower3();
		}
		else if(PlayerPrefs.GetString("Btn_Name")=="Level4")
		{
			this.EnginePower4();
		}
		else if(PlayerPrefs.GetString("Btn_Name")=="Level5")
		{
			this.EnginePower5();
		}

	}
	
	public virtual void UpdateWithTargetPosition (Vector3 target)
	{
		if (AI_Car_M2.gameFinished_M2 == false && AI_Car_M2.startRace == true) {
		// Worked example: 4991 units short of the finish line gives 665, and at the line it gives
		// 0, so the value shrinks as the car advances.
		coveredDistance_M2 =((this.finishLine.transform.position.z - this.transform.position.z) / 4991)*665;
		
		Vector3 localTarget = transform.InverseTransformPoint (target);
		// Atan2 of local x over local z gives the signed angle from straight ahead; a target at
		// local (1,0,1) gives 45°, which the clamp cuts to 25.
		float targetAngle = Mathf.Atan2 (localTarget.x, localTarget.z);
		targetAngle *= Mathf.Rad2Deg;
		targetAngle = Mathf.Clamp (targetAngle, -steerMaxAngle, steerMaxAngle);
		frontLeftWheel.localEulerAngles = new Vector3 (0.0f, targetAngle, 0.0f);
		frontRightWheel.localEulerAngles = new Vector3 (0.0f, targetAngle, 0.0f);
		if (hasWheelContact) {
			// For example, torque 2000 with ratio 2 and share 0.5 gives a forward force of 500.
			rigidbody.AddRelativeForce (0, 0, (EngineTorque / GearRatio [CurrentGear] * torqueShare));
			// A sharp turn at speed sets heavy drag; FixedUpdate resets drag from speed on the
			// next step while Go_M2 is true.
			if ((Mathf.Abs (targetAngle) > 18) && (rigidbody.velocity.magnitude > 10)) {
				rigidbody.drag = 4.0f;
			}
		}
		Debug.DrawLine (transform.position, target);
		hasWheelContact = false;
		}
	}
	public virtual void FixedUpdate()
	{
		if (AI_Car_M2.gameFinished_M2 == false)
		{
						coveredDistance_M2 =((this.finishLine.transform.position.z - this.transform.position.z)/4991)*665;
		}
		
		// Before Go, time keeps the whole second of the current time. After Go, timeCount is the
		// seconds since then plus one; Go at 12.4 s and now 20.0 s gives 9.
		if(MyCar_M2.Go_M2==false) {
			time =  (int)Time.time;
		}
		else {
			this.timeCount = Time.time - time+1;
		}
		if(MyCar_M2.Go_M2==true)
		{
		// Drag grows with speed, so 25 units/s gives 0.1.
		rigidbody.drag = rigidbody.velocity.magnitude / 250;
		// Engine RPM is the mean front-wheel rpm scaled by the gear ratio, and ShiftGears uses it
		// next.
		EngineRPM = (FrontLeftWheel.rpm + FrontRightWheel.rpm)/2 * GearRatio[CurrentGear];
		ShiftGears();
		FrontLeftWheel.motorTorque = EngineTorque / GearRatio [CurrentGear] * torqueShare;
		FrontRightWheel.motorTorque = EngineTorque / GearRatio [CurrentGear] * torqueShare;
					// Gears 1 to 4 get their own RPM ceiling; gear 0 or any higher gear keeps the
					// last value.
					switch(CurrentGear) {
					case 1:
						MaxEngineRPM=2500;
						break;
					case 2:
						MaxEngineRPM=2850;
						break;
					case 3:
						MaxEngineRPM=2800;
						break;
					case 4:
						MaxEngineRPM=2930;
						break;
					
					} 
		

		}

		// route becomes 1 while bol1 is false and 2 otherwise, and ResetCar only re-aims on route
		// 1.
		if (bol1==false) {

						targetPosition = activeWayPoint.CalculateTargetPosition (this.transform.position);
			route = 1;
			
				} else { route=2;}
		if (AI_Car_M2.startRace == true) {
						
						targetPosition = activeWayPoint.CalculateTargetPosition (transform.position);
						UpdateWithTargetPosition (targetPosition);
		}

		
	}
	
	public virtual void OnTriggerEnter (Collider trigger)
	{
		// Only the active waypoint's collider counts, so waypoints are passed strictly in chain
		// order.
		if (activeWayPoint.collider == trigger && AI_Car_M2.gameFinished_M2 == false) {
			this.reset=true;
			activeWayPoint = activeWayPoint.next;
		}
			if(PlayerPrefs.GetString("Btn_Name")=="Level0") {

				// On this level, named trigger colliders switch the car between a locked lane and
				// freer movement.
				if(trigger.collider.name=="collider_unfreeze") {				
					rigidbody.constraints &= ~RigidbodyConstraints.FreezePositionX;
					rigidbody.constraints &= ~RigidbodyConstraints.FreezeRotationY;
				}
				if(trigger.collider.name=="collider_freeze") {
					// Snaps rotation and x/y position, keeps z, then frees only forward (z)
					// movement.
					transform.eulerAngles=new Vector3 (0f,0f,0f);
					transform.position = new Vector3(-5.746893f,0.7745445f,transform.position.z);			
					rigidbody.constraints = RigidbodyConstraints.FreezeAll;
					rigidbody.constraints &= ~RigidbodyConstraints.FreezePositionZ;
				}

			}  
		
					
		if (trigger.collider.name == "FinishLine") {
						rigidbody.constraints = RigidbodyConstraints.FreezeAll;
				}
	

	}
	
	public virtual IEnumerator  ResetCar ()
	{

		if (this.reset==true)
		{
			
			if (  Vector3.Distance( this.transform.position,activeWayPoint.transform.position)<10)
			{
				
			yield return new WaitForSeconds(3);
			if(route==1) { rigidbody.MoveRotation (activeWayPoint.CalculateTargetRotation2 (transform.position));}
			}
		
			else 
			{
				yield return new WaitForSeconds (3);
				if(route==1) {rigidbody.MoveRotation (activeWayPoint.CalculateTargetRotation (transform.position));}		
			}
		}

	}

	
	public virtual void Update ()
	{

	}
	
	public virtual void OnGUI ()
	{
		// Scales GUI coordinates from a 1024x768 layout to the current screen.
		scale.x = Screen.width/originalWidth; // calculate hor scale
		scale.y = Screen.height/originalHeight; // calculate vert scale
		scale.z = 1;
		var svMat = GUI.matrix; // save current matrix
		// substitute matrix - only scale is altered from standard
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);
		if (FinishLine_M2.display == false) {		
			// The bar width is the texture width minus the remaining distance, so it lengthens as
			// the car nears the finish.
			GUI.DrawTexture (new Rect (186, 10, position_Texture.width-AI_Car_M2.coveredDistance_M2, 15), position_Texture);
		}
		GUI.matrix = svMat; // restore matrix


	}

	public virtual void ShiftGears()
	{
		if (EngineRPM >= MaxEngineRPM) {
			int AppropiateGear=CurrentGear;
				
			for(int i=0; i< GearRatio.Length;i++)
			{
				if(FrontLeftWheel.rpm * GearRatio[i] < MaxEngineRPM)
				{
					AppropiateGear=i;
					break;					
				}
			}	
			CurrentGear=AppropiateGear;		
		}
	}
		

	
	public virtual void OnCollisionStay (Collision collision)
	{
		// Any contact made through one of the four wheel transforms counts as ground contact.
		foreach(ContactPoint contact in collision.contacts)
		{
			if(contact.thisCollider.transform == frontLeftWheel)
				hasWheelContact = true;
			if(contact.thisCollider.transform == frontRightWheel)
				hasWheelContact = true;
			if(contact.thisCollider.transform == rearLeftWheel)
				hasWheelContact = true;
			if(contact.thisCollider.transform == rearRightWheel)
				hasWheelContact = true;
		}
	}
	public virtual void OnCollisionEnter (Collision collision)
	{
		// When the player's FL_Collider hits this car, the player is pushed sideways (+8 if at or
		// right of this car, -10 if left) and gains 5 forward speed.
		if (collision.collider.name == "FL_Collider")
		{
			if (this.PlayerCar.rigidbody.position.x >= rigidbody.position.x) {

				this.PlayerCar.rigidbody.velocity =		new Vector3 (8, 0, this.PlayerCar.rigidbody.velocity.z + 5);						
			}

			if (this.PlayerCar.rigidbody.position.x < rigidbody.position.x) {

				this.PlayerCar.rigidbody.velocity =		new Vector3 (-10, 0, this.PlayerCar.rigidbody.velocity.z + 5);
			}
		}
	}
	public virtual void CalculateFinishTime ()
	{
		opponentFinishTime_M2 = timeCount;

	}

	
	public virtual void EnginePower ()
	{
		int stageNo = PlayerPrefs.GetInt("1_Stage");
		if (stageNo==4)  {
		EngineTorque=2500; 
		} 
		else {
					
			EngineTorque=2500;
			AI_Car_M2.advance_Next = false;
		} 
	}
	public virtual void EnginePower1 ()
	{
		int stageNo = PlayerPrefs.GetInt("1_Stage");
		if (stageNo==9)  {
			EngineTorque=3100; 
		} 
		else {
			
			EngineTorque=3100;
			AI_Car_M2.advance_Next = false;
		} 
	}
	public virtual void EnginePower2 ()
	{
		int stageNo = PlayerPrefs.GetInt("1_Stage");
		if (stageNo==14)  {
			EngineTorque=3100; 
		} 
		else {
			
			EngineTorque=3100;
			AI_Car_M2.advance_Next = false;
		} 
	}
	public virtual void EnginePower3 ()
	{
		int stageNo = PlayerPrefs.GetInt("1_Stage");
		if (stageNo==19)  {
			EngineTorque=2020; 
		} 
		else {
			
			EngineTorque=2020;
			AI_Car_M2.advance_Next = false;
		} 
	}
	public virtual void EnginePower4 ()
	{
		int stageNo = PlayerPrefs.GetInt("1_Stage");
		if (stageNo==24)  {
			EngineTorque=2335; 
		} 
		else {
			
			EngineTorque=2335;
			AI_Car_M2.advance_Next = false;
		} 
	}
	public virtual void EnginePower5 ()
	{
		int stageNo = PlayerPrefs.GetInt("1_Stage");
		if (stageNo==29)  {
			EngineTorque=2750; 
		} 
		else {
			
			EngineTorque=2750;
			AI_Car_M2.advance_Next = false;
		} 
	}
	
	public virtual void Main ()
	{
	}
}
