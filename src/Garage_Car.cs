/*
 * Drives the car shown in the garage. Start paints the body with the material saved for the
 * current car index, and each frame sets speed-based drag and front-wheel torque from the current
 * gear ratio. The two on-screen arrows set the static load to 1 or -1 and make the rigidbody
 * non-kinematic so the car moves; stopCar makes it kinematic again. loadNext and Load_Previous
 * step CurrentCar through 0 to 4 with wraparound and reload the scene, which reruns the material
 * choice in Start.
 */
using System;
using UnityEngine;
using System.Collections;
[Serializable]
public class Garage_Car : MonoBehaviour
{
	public 	WheelCollider FrontLeftWheel ;
	public 	WheelCollider FrontRightWheel ;
	public 	WheelCollider RareLeftWheel;
	public 	WheelCollider RareRightWheel;
	/// <summary>
	/// Fraction of EngineTorque divided by the gear ratio that goes to each front wheel; set to 0.3
	/// in Start.
	/// </summary>
	float torqueShare;	
	public GameObject myCar;
	bool hasWheelContact;	
	public Transform frontLeftWheel;
	public Transform frontRightWheel;
	public Transform backLeftWheel;
	public Transform backRightWheel;	
	
	
	/// <summary>
	/// Needs at least one entry because Update indexes it with CurrentGear, which starts at 0.
	/// ShiftGears can raise CurrentGear to 4, which needs five entries.
	/// </summary>
	public float[] GearRatio;
	
	int CurrentGear;		
	public float EngineTorque=1000;	
	float MaxEngineRPM=1500;
	float MinEngineRPM=500;
	float EngineRPM;
	public GUISkin skin;
	public GUISkin skin1;
	[NonSerialized]
	public static int load;
	public GameObject car_Body;
	public Material[] materials_List;
	private Transform body;
	public virtual void  Awake (){
		// Looked up once in Awake so the car_Color methods, called from Start, already have the
		// body to paint.
		body = car_Body.transform.FindChild("body_exterior");
		sound_Object=(MyUnitySingleton)FindObjectOfType(typeof(MyUnitySingleton));
	}
	public virtual void  Start (){
		torqueShare = 0.3f;
		// Car index 0 to 3 maps to car_Color1 to car_Color4. Index 4 and any other value keep the
		// material already set in the scene.
		switch(PlayerPrefs.GetInt("CurrentCar"))
		{
		case 0:
			car_Color1();
			break;
		case 1:
			car_Color2();
			break;
		case 2:
			car_Color3();
			break;
		case 3:
			car_Color4();
			break;
		}
	}	
	public virtual void  Update (){		
		// Drag grows with speed. At 50 units per second it is 50 / 250 = 0.2.
		this.GetComponent<Rigidbody>().drag = this.GetComponent<Rigidbody>().velocity.magnitude / 250; 
		// Average front-wheel rpm times the current ratio, read by ShiftGears to choose a gear.
		EngineRPM = (FrontLeftWheel.rpm+ FrontRightWheel.rpm)/2 * GearRatio [CurrentGear]; 
		FrontLeftWheel.motorTorque = (EngineTorque / GearRatio[CurrentGear])*0.95f; 
		FrontRightWheel.motorTorque = (EngineTorque / GearRatio[CurrentGear])*0.95f;		
		// Torque per front wheel is EngineTorque / ratio × torqueShare. With the defaults and
		// ratio 4 that is 1000 / 4 × 0.3 = 75.
		FrontLeftWheel.motorTorque= (EngineTorque / GearRatio[CurrentGear])* torqueShare; 
		FrontRightWheel.motorTorque= (EngineTorque / GearRatio[CurrentGear])*  torqueShare;
	}	
	public virtual void  ShiftGears (){
		int newGear; 
		// At or above MaxEngineRPM it picks the first gear whose ratio times the front-left wheel
		// rpm reaches MaxEngineRPM, keeping the current gear if none does. Below it, the gear
		// rises by one up to 4. For example, with wheel rpm 400 and ratios {4, 3, 2}, 400 × 4 =
		// 1600 ≥ 1500, so gear 0 is chosen.
		if ( EngineRPM >= MaxEngineRPM ) 
		{ 
			newGear = CurrentGear; 
			for ( int i = 0; i < GearRatio.Length; i ++ ) 
			{ 
				if ( (FrontLeftWheel.rpm* GearRatio[i]) >= MaxEngineRPM )
				{ 
					newGear = i; 
					break; 
				} 
			} 
			
		} 
		else
		{
			if(CurrentGear < 4){
				newGear = CurrentGear + 1;
			} 
			else
			{
				newGear = CurrentGear;
			}
		}
		
		CurrentGear = newGear; 
	}

	public virtual void  OnGUI (){
		
		// Screen.width is an int but originalWidth is a float, so the division keeps fractions. A
		// 1280-pixel-wide screen gives scale.x 1.25.
		scale.x = Screen.width/originalWidth; // calculate hor scale
		scale.y = Screen.height/originalHeight; // calculate vert scale
		scale.z = 1;
		var svMat = GUI.matrix; // save current matrix
		// substitute matrix - only scale is altered from standard
		GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, scale);
		GUI.skin=skin;	
		// Rects are in the 1024 × 768 design space and get scaled by GUI.matrix. The press is
		// ignored while a garage warning is shown.
		if (GUI.Button (new Rect (915, 475, 110, 145),string.Empty)&& Garage_Controller.warning==0) {
			load=1;	
			this.GetComponent<Rigidbody>().isKinematic = false;
		}
		// Switching the skin before each call gives the two empty-label buttons their different
		// looks.
		GUI.skin=skin1;	
		if (GUI.Button (new Rect (0, 475, 110, 145),string.Empty)&& Garage_Controller.warning==0) {
			load=-1;
			this.GetComponent<Rigidbody>().isKinematic = false;
		}
		
		GUI.matrix = svMat; // restore current matrix
	}
	// Determine whether we have wheel to ground contact in collisions
	public virtual void  OnCollisionStay ( Collision collision ){
		// If any of our wheel have contact with the ground
		// then set hasWheelContact to be true
		foreach(ContactPoint contact in collision.contacts)
		{
			// Front left wheelWheel
			if(contact.thisCollider.transform == frontLeftWheel){
				hasWheelContact = true;
			}
			// Front right wheel
			if(contact.thisCollider.transform == frontRightWheel){
				hasWheelContact = true;
			}
			
			// Rear left wheel wheel
			if(contact.thisCollider.transform == backLeftWheel){
				hasWheelContact = true;
			}
			// Rear right wheel
			if(contact.thisCollider.transform == backRightWheel){
				hasWheelContact = true;
			}			
		}
		
	}	
	// If we don't have wheel contact with the ground then set hasWheelContact to false
	public virtual void  OnCollisionExit ( Collision collisionInfo ){
		// Any collision ending clears the flag. OnCollisionStay sets it again on the next physics
		// step if a wheel still touches something.
		hasWheelContact = false;
		
	}	
	/// <summary>
	/// Must be started as a coroutine. It starts the handheld activity indicator and yields before
	/// loading the scene at build index 0.
	/// </summary>
	public virtual IEnumerator  LoadFirstScene () {
		Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
		Handheld.StartActivityIndicator();
		yield return new WaitForSeconds(0);
		Application.LoadLevel(0);
		
	}
	
	public virtual void  Reload (){
	}
	public virtual void  stopCar (){
		this.GetComponent<Rigidbody>().isKinematic=true;
	}
	/// <summary>
	/// Design resolution that the OnGUI rects are laid out in.
	/// </summary>
	float originalWidth  = 1024;float originalHeight = 768;
	Vector3 scale;
	
	
	public MyUnitySingleton sound_Object;	
	public virtual void  loadNext (){
		int car_Selected=PlayerPrefs.GetInt("CurrentCar");
		// Index 4 wraps to 0, so the garage cycles through five cars; for example, 2 becomes 3.
		if (car_Selected == 4) {
			PlayerPrefs.SetInt("CurrentCar",0);			
		}else{
			car_Selected ++;
			PlayerPrefs.SetInt("CurrentCar",car_Selected);			
		}	
		// Reloading the current scene reruns Awake and Start, which apply the new car's saved
		// material.
		Application.LoadLevel(Application.loadedLevel);
	}
	public virtual void  Load_Previous (){
		int car_Selected=PlayerPrefs.GetInt("CurrentCar");
		// Index 0 wraps back to 4.
		if (car_Selected == 0) {
			PlayerPrefs.SetInt("CurrentCar",4);			
		}else{
			car_Selected --;
			PlayerPrefs.SetInt("CurrentCar",car_Selected);			
		}	
		Application.LoadLevel(Application.loadedLevel);	
	}

	public virtual void  car_Color1 (){
		// Colour indices 1 to 4 choose materials_List entries 0 to 3, so the list needs four
		// entries. A value of 0, which an unset key also reads as, or any other value keeps the
		// current material.
		int color_Index=PlayerPrefs.GetInt("Car1_Color");
		if(color_Index==1)
			body.renderer.material=materials_List[0];
		else if(color_Index==2)
			body.renderer.material=materials_List[1];
		else if(color_Index==3)
			body.renderer.material=materials_List[2];
		else if(color_Index==4)
			body.renderer.material=materials_List[3];			
	}	
	public virtual void  car_Color2 (){
		// Same mapping as car_Color1, read from this car's own colour key.
		int color_Index=PlayerPrefs.GetInt("Car2_Color");
		if(color_Index==1)
			body.renderer.material=materials_List[0];
		else if(color_Index==2)
			body.renderer.material=materials_List[1];
		else if(color_Index==3)
			body.renderer.material=materials_List[2];
		else if(color_Index==4)
			body.renderer.material=materials_List[3];			
	}

	public virtual void  car_Color3 (){
		int color_Index=PlayerPrefs.GetInt("Car3_Color");
		if(color_Index==1)
			body.renderer.material=materials_List[0];
		else if(color_Index==2)
			body.renderer.material=materials_List[1];
		else if(color_Index==3)
			body.renderer.material=materials_List[2];
		else if(color_Index==4)
			body.renderer.material=materials_List[3];			
	}
	public virtual void  car_Color4 (){
		int color_Index=PlayerPrefs.GetInt("Car4_Color");
		if(color_Index==1)
			body.renderer.material=materials_List[0];
		else if(color_Index==2)
			body.renderer.material=materials_List[1];
		else if(color_Index==3)
			body.renderer.material=materials_List[2];
		else if(color_Index==4)
			body.renderer.material=materials_List[3];			
	}

}
