/*
 * Drives the opponent car. Start reads the chosen level and stage from PlayerPrefs to set engine
 * torque and body material. Once MyCar.Go is set, Update applies torque to the front wheels,
 * shifts gears by engine RPM, and counts race time. It also keeps a scaled distance to the finish
 * line, which OnGUI uses to shrink a progress bar. The static fields are shared with FinishLine,
 * which also reaches MakeSlow, MakeFast, StopCar and the finish-time methods by name through
 * SendMessage.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class AI_Car : MonoBehaviour {
	public WheelCollider FrontLeftWheel;
	public WheelCollider FrontRightWheel;
	
	public WheelCollider RareLeftWheel ;
	public WheelCollider RareRightWheel;
	/// <summary>
	/// Split factor for front-wheel torque, set in Start.
	/// </summary>
	private float torqueShare;
	public GameObject myCar;
	private bool hasWheelContact=false;
	public Transform frontLeftWheel;
	public Transform frontRightWheel;
	public Transform backLeftWheel;
	public Transform backRightWheel;
	
	
	/// <summary>
	/// Indexed by CurrentGear, which starts at 0, so it needs at least one entry before Update runs
	/// once the race is on.
	/// </summary>
	public float[] GearRatio ;
	private int CurrentGear ;
	private float EngineTorque ;
	/// <summary>
	/// Shift threshold read by ShiftGears; Update raises it for gears 1 to 3, and gear 0 keeps
	/// whatever value it last had.
	/// </summary>
	private float MaxEngineRPM = 1500.0f;
	private float MinEngineRPM = 500.0f;
	private float EngineRPM;
	
	//TIME
	private int time ;
	private int  min ;
	private int  sec ;
	private int  fraction ;
	private float timeCount;
	[System.NonSerialized]
	public static float opponentFinishTime;
	
	
	//CAR MATERIAL
	public Material[] carMaterial;
	private Transform body;
	public GameObject finishLine;
	[System.NonSerialized]
	public static float coveredDistance;
	[System.NonSerialized]
	public static bool gameFinished;
	public Texture2D position_Texture;
	private float originalWidth = 1024;
	private float originalHeight = 768;
	private Vector3 scale ;
	
	public  virtual  void  Awake (){
		// Needed by the CarType methods that Start calls, and Awake runs before Start.
		body = myCar.transform.FindChild("body_exterior");
	}
	
	public  virtual  void  Start (){
		torqueShare = 0.5f;
		opponentFinishTime = 0;
		coveredDistance = 0;
		gameFinished = false;
		// Each level calls the matching pair of setup methods. Level5 sets only torque, so the
		// material stays as it was. An unknown name sets nothing and leaves EngineTorque at 0.
		var  sel_button = PlayerPrefs.GetString("Btn_Name");
		if(sel_button =="Level0")
		{
			EnginePower();
			CarType();
			
		}
		else if(sel_button =="Level1")
		{
			EnginePower_1();
			CarType_1();
		}
		else if(sel_button =="Level2")
		{
			EnginePower_2();
			CarType_2();
		}
		else if(sel_button =="Level3")
		{
			EnginePower_3();
			CarType_3();
		}
		else if(sel_button =="Level4")
		{
			EnginePower_4();
			CarType_4();
		}
		else if(sel_button =="Level5")
		{
			EnginePower_5();
		}
	}

	public  virtual  void  Update (){
	
		if(!gameFinished)				
			coveredDistance = ((finishLine.transform.position.z-this.transform.position.z)/997)*665;
		if(!MyCar.Go)
		{
			// Truncated to a whole second, so the start time can fall up to one second before the
			// true moment Go became true.
			time  = (int)Time.time;
		}
		else
		{
			// Example: if Go turns true at 12.6 s, time holds 12, and at 20.0 s timeCount is 20.0
			// - 12 - 1 = 7.0.
			timeCount = Time.time-time-1;
			if(MyCar.Go)
			{
				// Drag grows with speed: at a speed of 50 the drag is 0.2.
				this.rigidbody.drag = this.rigidbody.velocity.magnitude / 250;
				// Average front-wheel rpm times the current gear ratio. ShiftGears compares this
				// against MaxEngineRPM.
				EngineRPM = ((FrontLeftWheel.rpm +FrontRightWheel.rpm)/2*GearRatio[CurrentGear]);
				ShiftGears();
				FrontLeftWheel.motorTorque = EngineTorque /GearRatio[CurrentGear]*0.95f ;
				FrontRightWheel.motorTorque = EngineTorque /GearRatio[CurrentGear]*0.95f ;
				// torqueShare is 0.5 from Start, so each front wheel gets half of EngineTorque
				// divided by the gear ratio.
				FrontLeftWheel.motorTorque = EngineTorque /GearRatio[CurrentGear]*torqueShare ;
				FrontRightWheel.motorTorque = EngineTorque /GearRatio[CurrentGear]*torqueShare ;
				
				switch(CurrentGear)
				{
				case 1 :
					MaxEngineRPM = 1750;
					break;
				case 2:
					// Level3 gets higher shift thresholds in gears 2 and 3 than the other levels.
					if(PlayerPrefs.GetString("Btn_Name") =="Level3")
						MaxEngineRPM = 2000;
					else
						MaxEngineRPM = 1820;
					break;
				case 3:
					if(PlayerPrefs.GetString("Btn_Name") =="Level3")
						MaxEngineRPM = 2100;
					else
						MaxEngineRPM = 1850;
					break;
				}
			}
			
		}
	}

	public  virtual  void  OnGUI (){
		
		
		// The GUI is laid out for 1024x768 and scaled to the real screen size.
		scale.x = Screen.width/originalWidth; // calculate hor scale
		scale.y = Screen.height/originalHeight; // calculate vert scale
		scale.z = 1;
		var  svMat = GUI.matrix; // save current matrix
		GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, scale); // substitute matrix - only scale is altered from standard
		if(!FinishLine.display)
			GUI.DrawTexture(new Rect(186,76,position_Texture.width-coveredDistance,position_Texture.height), position_Texture);
		// Restoring the matrix keeps GUI drawn later by other scripts unscaled.
		GUI.matrix = svMat; // restore matrix
		
	}
	
	/// <summary>
	/// Runs only at or above the threshold. It scans GearRatio from index 0 and takes the first
	/// gear whose ratio times the left front wheel rpm stays under MaxEngineRPM. Example: with a
	/// threshold of 1500 and a wheel rpm of 500, a ratio of 4 gives 2000 and is skipped, while a
	/// ratio of 2 gives 1000 and is chosen. If no gear qualifies, the car stays in the current
	/// gear.
	/// </summary>
	public  virtual  void  ShiftGears (){
		if ( EngineRPM >= MaxEngineRPM ) {
			var  AppropriateGear = CurrentGear;			
			for (var i= 0;i<GearRatio.Length;i++) 
			{			
				if (FrontLeftWheel.rpm * GearRatio[i] < MaxEngineRPM ) {
					AppropriateGear = i;
					break;
				}
			}
			CurrentGear = AppropriateGear;
			
		}   
	}
	
	public  virtual  void OnCollisionStay ( Collision collision ){
		// Sets the flag if any contact belongs to one of the four wheel transforms. It is never
		// cleared here, only in OnCollisionExit.
		foreach(ContactPoint contact in collision.contacts){
			if ( contact.thisCollider.transform == frontLeftWheel)
				hasWheelContact = true;
			if ( contact.thisCollider.transform == frontRightWheel)
				hasWheelContact = true;
			if ( contact.thisCollider.transform == backLeftWheel)
				hasWheelContact = true;
			if ( contact.thisCollider.transform == backRightWheel)
				hasWheelContact = true;						
		}		
	}
	
	public  virtual  void OnCollisionExit ( Collision collisionInfo ){
		// Any collision ending clears the flag, even if other contacts are still going on.
		hasWheelContact = false;
	}
	
	public  virtual  System.Collections.IEnumerator LoadFirstScene (){
		Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
		Handheld.StartActivityIndicator();	
		// Yields once so the activity indicator can appear before scene 0 starts loading.
		yield return new WaitForSeconds(0);
		Application.LoadLevel(0);
	}
	
	public  virtual  System.Collections.IEnumerator StopCar (){
		// Lets the car roll for 0.9 s before it is frozen.
		yield return new WaitForSeconds(0.9f);
		rigidbody.isKinematic = true;
	}
	
	public  virtual  void MakeSlow (){
		// Kinematic bodies ignore forces, which holds the car in place during a close finish.
		// MakeFast undoes this.
		this.rigidbody.isKinematic = true;
	}
	
	public  virtual  void MakeFast (){
		this.rigidbody.isKinematic = false;
	}
	
	public  virtual  void EnginePower (){
		// Stages outside 0 to 3 match no branch, so EngineTorque stays at its previous value,
		// which is 0 on a fresh start.
		var  stageNo = PlayerPrefs.GetInt("1_Stage");
		if(stageNo == 0)
		{
			EngineTorque = 1450;
		}
		else if(stageNo == 1)
		{
			EngineTorque =1470 ;
		}
		else if(stageNo == 2)
		{
			EngineTorque = 1480;
		}
		else if(stageNo == 3)
		{
			EngineTorque =1490 ;
		}
	}
	
	public  virtual  void EnginePower_1 (){
		var  stageNo = PlayerPrefs.GetInt("1_Stage");
		if(stageNo == 5)
		{
			EngineTorque = 1960;
		}
		else if(stageNo == 6)
		{
			EngineTorque = 1965;
		}
		else if(stageNo == 7)
		{
			EngineTorque = 1995;
		}
		else if(stageNo == 8)
		{
			EngineTorque =2025 ;
		}
	}
	
	public  virtual  void EnginePower_2 (){
		var  stageNo = PlayerPrefs.GetInt("1_Stage");
		if(stageNo == 10)
		{
			EngineTorque = 2190;
		}
		else if(stageNo == 11)
		{
			EngineTorque = 2240;
		}
		else if(stageNo == 12)
		{
			EngineTorque = 2310;
		}
		else if(stageNo == 13)
		{
			EngineTorque = 2350;
		}
	}
	
	public  virtual  void EnginePower_3 (){
		var  stageNo = PlayerPrefs.GetInt("1_Stage");
		if(stageNo == 15)
		{
			EngineTorque = 2615;
		}
		else if(stageNo == 16)
		{
			EngineTorque =2625;
		}
		else if(stageNo == 17)
		{
			EngineTorque = 2650;
		}
		else if(stageNo == 18)
		{
			EngineTorque = 2680;
		}
	}
	
	public  virtual  void EnginePower_4 (){
		var  stageNo = PlayerPrefs.GetInt("1_Stage");
		if(stageNo == 20)
		{
			EngineTorque = 1970;
		}
		else if(stageNo == 21)
		{
			EngineTorque = 1985;
		}
		else if(stageNo == 22)
		{
			EngineTorque = 2025;
		}
		else if(stageNo == 23)
		{
			EngineTorque = 2045;
		}
	}
	
	public  virtual  void EnginePower_5 (){
		var  stageNo = PlayerPrefs.GetInt("1_Stage");
		if(stageNo == 25)
		{
			EngineTorque = 2445;
		}
		else if(stageNo == 26)
		{
			EngineTorque = 2455;
		}
		else if(stageNo == 27)
		{
			EngineTorque =2520;
		}
		else if(stageNo == 28)
		{
			EngineTorque = 2560;
		}
	}
	
	public  virtual  void CarType (){
		var  stageNo = PlayerPrefs.GetInt("1_Stage");
		// Stage 4 and every unmatched stage both use carMaterial[4], so the array needs at least
		// five entries.
		if(stageNo == 0)
		{
			body.renderer.material = carMaterial[0];
		}
		else if(stageNo == 1)
		{
			body.renderer.material = carMaterial[1];
		}
		else if(stageNo == 2)
		{
			body.renderer.material = carMaterial[2];
		}
		else if(stageNo == 3)
		{
			body.renderer.material = carMaterial[3];
		}
		else if(stageNo == 4)
		{
			body.renderer.material = carMaterial[4];
		}
		else 
		{
			body.renderer.material = carMaterial[4];
		}
	}
	
	public  virtual  void CarType_1 (){
		var  stageNo = PlayerPrefs.GetInt("1_Stage");
		// Stages 5 to 8 map to materials 0 to 3, using the same offset pattern as the other
		// CarType methods.
		if(stageNo == 5)
		{
			body.renderer.material = carMaterial[0];
		}
		else if(stageNo == 6)
		{
			body.renderer.material = carMaterial[1];
		}
		else if(stageNo == 7)
		{
			body.renderer.material = carMaterial[2];
		}
		else if(stageNo == 8)
		{
			body.renderer.material = carMaterial[3];
		}
		else if(stageNo == 9)
		{
			body.renderer.material = carMaterial[4];
		}
		else 
		{
			body.renderer.material = carMaterial[4];
		}
	}
	
	public  virtual  void CarType_2 (){
		var  stageNo = PlayerPrefs.GetInt("1_Stage");
		if(stageNo == 10)
		{
			body.renderer.material = carMaterial[0];
		}
		else if(stageNo == 11)
		{
			body.renderer.material = carMaterial[1];
		}
		else if(stageNo ==12)
		{
			body.renderer.material = carMaterial[2];
		}
		else if(stageNo == 13)
		{
			body.renderer.material = carMaterial[3];
		}
		else if(stageNo == 14)
		{
			body.renderer.material = carMaterial[4];
		}
		else 
		{
			body.renderer.material = carMaterial[4];
		}
	}
	
	public  virtual  void CarType_3 (){
		var  stageNo = PlayerPrefs.GetInt("1_Stage");
		if(stageNo == 15)
		{
			body.renderer.material = carMaterial[0];
		}
		else if(stageNo == 16)
		{
			body.renderer.material = carMaterial[1];
		}
		else if(stageNo == 17)
		{
			body.renderer.material = carMaterial[2];
		}
		else if(stageNo == 18)
		{
			body.renderer.material = carMaterial[3];
		}
		else if(stageNo == 19)
		{
			body.renderer.material = carMaterial[4];
		}
		else 
		{
			body.renderer.material = carMaterial[4];
		}
	}
	
	public  virtual  void CarType_4 (){
		var  stageNo = PlayerPrefs.GetInt("1_Stage");
		if(stageNo == 20)
		{
			body.renderer.material = carMaterial[0];
		}
		else if(stageNo == 21)
		{
			body.renderer.material = carMaterial[1];
		}
		else if(stageNo == 22)
		{
			body.renderer.material = carMaterial[2];
		}
		else if(stageNo == 23)
		{
			body.renderer.material = carMaterial[3];
		}
		else if(stageNo == 24)
		{
			body.renderer.material = carMaterial[4];
		}
		else 
		{
			body.renderer.material = carMaterial[4];
		}
	}
	public  virtual  void CalculateFinishTime (){
		// The opponent's own elapsed time becomes its finish time. The player's time adds
		// MyCar.coveredDistance/20: for example, 40 s plus a distance of 100 gives 45 s.
		opponentFinishTime = timeCount;
		MyCar.myFinishTime = opponentFinishTime +(MyCar.coveredDistance/20);
	}
	
	public  virtual  void CalculateFinishTime2 (){
		// Records only the opponent's time, for when the player is not near the line.
		opponentFinishTime = timeCount;
	}

}
