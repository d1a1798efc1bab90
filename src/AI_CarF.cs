/*
 * Drives the opponent car once MyCarF.Go is set: each frame it derives engine RPM from the front
 * wheel colliders and the current gear ratio, shifts gear, and applies torque to the two front
 * wheels. It also keeps static race values (scaled remaining distance, gameFinished,
 * opponentFinishTime) and writes the player's finish time into MyCarF, while FinishLineF drives
 * the race end by sending it messages by name.
 */
using UnityEngine;
using System.Collections;

public class AI_CarF : MonoBehaviour {

	public WheelCollider FrontLeftWheel;
	public WheelCollider FrontRightWheel;
	public WheelCollider RareLeftWheel;
	public WheelCollider RareRightWheel;
	private float torqueShare=0.5f;
	public GameObject myCar;
	private bool hasWheelContact;
	public Transform frontLeftWheel, frontRightWheel,backLeftWheel, backRightWheel;
	public float[] GearRatio;
	private int CurrentGear=0;
	public float EngineTorque;
	private float MaxEngineRPM=1500;
	private float MinEngineRPM=500;
	private float EngineRPM=0;
	private float time;
	private int min;
	private int sec;
	private int fraction;
	private float timeCount;
	public static float opponentFinishTime=0;
	public GameObject finishLine;
	public static float coveredDistance=0;
	public static bool gameFinished=false;
	public Texture2D position_Texture;
	private float originalWidth=1024.0f;
	private float originalHeight=768.0f;
	private Vector3 scale;
	
	// Use this for initialization
	public void Start () {
		// Static fields outlive a scene load, so they are reset here each time the race scene
		// starts.
		torqueShare=0.5f;
		opponentFinishTime=0;
		coveredDistance=0;
		gameFinished=false;
		EngineTorque=1530;

	}
	
	// Update is called once per frame
	public void Update () {

		// Once gameFinished is set the distance stops updating. A gap of 997 units in z maps to
		// 665, so a car level with the finish line gives 0.
		if(!gameFinished)
		coveredDistance = ((finishLine.transform.position.z-transform.position.z)/997)*665;
				
		
		if(MyCarF.Go){
			
			// The time field holds Time.time from the last frame before Go.
			timeCount = Time.time-time;	
			
			if(MyCarF.Go){
			
			// Drag grows with speed: 50 m/s gives a drag of 0.2.
			rigidbody.drag = rigidbody.velocity.magnitude/250;
			// Wheels at 400 and 500 rpm in a gear of ratio 3 give an engine RPM of 1350.
			EngineRPM = ((FrontLeftWheel.rpm+FrontRightWheel.rpm)/2)*GearRatio[CurrentGear];
			ShiftGears();	
			
			FrontLeftWheel.motorTorque = (EngineTorque/GearRatio[CurrentGear])*0.95f;
			FrontRightWheel.motorTorque = (EngineTorque/GearRatio[CurrentGear])*0.95f;   	
			
			// torqueShare of 0.5 halves the torque. For example, 1530 torque with a ratio of 3 gives
			// 255 per wheel.
			FrontLeftWheel.motorTorque = (EngineTorque/GearRatio[CurrentGear])*torqueShare;
			FrontRightWheel.motorTorque = (EngineTorque/GearRatio[CurrentGear])*torqueShare;
			
				// Gears other than 1 to 3 keep the last limit set, which starts at 1500.
				switch (CurrentGear){
				case 1: MaxEngineRPM= 1750;
					break;
				case 2: MaxEngineRPM = 1820;
						break;
				case 3: MaxEngineRPM = 1850;
						break;
				
				}
			
			}
		
		}
		
		else
			
		time = Time.time;	

	}
	
	public void OnGUI(){		
		scale.x = Screen.width/originalWidth; // calculate hor scale
	    scale.y = Screen.height/originalHeight; // calculate vert scale
	    scale.z = 1;
		var svMat = GUI.matrix; // save current matrix
	    // substitute matrix - only scale is altered from standard
	    GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);
		
		
		if(!FinishLineF.display)
		GUI.DrawTexture(new Rect(186, 76, position_Texture.width-coveredDistance, position_Texture.height), position_Texture);
		
		// restore matrix before returning
    	GUI.matrix = svMat; // restore matrix
		
	}	
	
	
	public void ShiftGears(){
		// Picks the lowest gear whose ratio keeps the left front wheel under the limit. With wheel
		// rpm 600, ratios 3, 2 and 1.5 and a limit of 1500, gear 1 (1200) wins. If no gear fits,
		// the gear stays unchanged.
		if (EngineRPM >= MaxEngineRPM) {
			int AppropriateGear = CurrentGear;
			
			
			for (int i = 0; i < GearRatio.Length; i ++ ) {
				if (FrontLeftWheel.rpm * GearRatio[i] < MaxEngineRPM) {
					AppropriateGear = i ;
					break;
				}
			}
			
			CurrentGear = AppropriateGear;
		}
		
		
	}
	
	public void OnCollisionStay(Collision collision){
		// Any contact on one of the four wheel transforms marks wheel contact, and any collision
		// exit clears it.
		foreach(ContactPoint contact in collision.contacts){
			
			if(contact.thisCollider.transform == frontLeftWheel)
				hasWheelContact =true;
			if(contact.thisCollider.transform == frontRightWheel)
				hasWheelContact =true;
			
			if(contact.thisCollider.transform == backLeftWheel)
				hasWheelContact =true;
			if(contact.thisCollider.transform == backRightWheel)
				hasWheelContact =true;
		}
	}
	
	public void OnCollisionExit(Collision collisionInfo){
		hasWheelContact=false;
	}

	
	public IEnumerator LoadFirstScene(){
		Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
		Handheld.StartActivityIndicator();
		yield return new WaitForSeconds(0.0f);
		Application.LoadLevel(0);
		
	}
	
	/// <summary>
	/// A kinematic body is no longer moved by forces, so the car halts 0.9 s after the call.
	/// </summary>
	public IEnumerator StopCar(){
		yield return new WaitForSeconds(0.9f);
		rigidbody.isKinematic=true;	
	
	}
	
	public void MakeSlow(){
		rigidbody.isKinematic=true;
	}
	
	public void MakeFast(){
		rigidbody.isKinematic=false;
	}
	
	public void CalculateFinishTime(){
	
		opponentFinishTime=timeCount;
		// The player's time adds the MyCar distance divided by 20, so 50 s with a distance of 100
		// gives 55.
		MyCarF.myFinishTime=opponentFinishTime+(MyCar.coveredDistance/20);
	}
	
	public void CalculateFinishTime2(){
		
		opponentFinishTime=timeCount;
	}

}
