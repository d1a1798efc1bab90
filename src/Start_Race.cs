/*
 * Runs the level select screen's race button and its two dialogs. For each of the five levels,
 * Start shows either the object in gameObjects or the one in level. It also resets the static
 * show_Message and touch flags that the other button scripts read to ignore input. Pressing race
 * reads the Btn_Name selection stored by Levels_Buttons and checks the selected car. It then loads
 * a race scene or opens the car-required dialog. Escape opens an exit dialog, and both dialogs
 * clear touch until they are dismissed in OnGUI.
 */
using System;
using UnityEngine;
[Serializable]
public class Start_Race : MonoBehaviour
{
	public  Texture2D[] btn_Textures ;		
	public GUITexture btn_GUITexture;
	/// <summary>
	/// Parallel arrays: entry i belongs to key Level(i+1), and each needs five entries. A key at 0,
	/// which an unset key also reads as, activates the gameObjects entry; any other value activates
	/// the level entry.
	/// </summary>
	public GameObject[] gameObjects;
	public GameObject[] level;
	public Texture2D message;
	float progress_Width=80;
	[NonSerialized]
	public static bool show_Message=false;
	[NonSerialized]
	public static bool show_exitDialog=false;
	[NonSerialized]
	public static bool touch;
	string car_Name;
	public GameObject admob;
	public MyUnitySingleton sound_Object;
	public virtual void  Start (){
		if (PlayerPrefs.GetInt("Level1")==0) {
			gameObjects[0].SetActive(true);
		}else{
			level[0].SetActive(true);
		}		
		if (PlayerPrefs.GetInt("Level2")==0) {
			gameObjects[1].SetActive(true);
		}else{
			level[1].SetActive(true);
		}	
		if (PlayerPrefs.GetInt("Level3")==0) {
			gameObjects[2].SetActive(true);
		}else{
			level[2].SetActive(true);
		}
		if (PlayerPrefs.GetInt("Level4")==0) {
			gameObjects[3].SetActive(true);
		}else{
			level[3].SetActive(true);
		}
		if (PlayerPrefs.GetInt("Level5")==0) {
			gameObjects[4].SetActive(true);
		}else{
			level[4].SetActive(true);
		}
		show_Message=false;
		touch=true;
		sound_Object=(MyUnitySingleton)FindObjectOfType(typeof(MyUnitySingleton));		
	}
	public virtual void  Update (){
		if(Input.touchCount > 0)  	{		
			foreach(Touch t in Input.touches)	{
				// The race sound plays on touch-down. The race itself starts only when the touch
				// ends over the button.
				if(t.phase == TouchPhase.Began && btn_GUITexture.HitTest(t.position) && touch) {	
					if(PlayerPrefs.GetInt("FxSound")==0) 
						sound_Object.SendMessage("PlayRace_Sound");
					btn_GUITexture.texture =  btn_Textures [1];				
				}
				if (t.phase == TouchPhase.Ended) {
					btn_GUITexture.texture =  btn_Textures [0];
				}
				if (t.phase == TouchPhase.Ended && btn_GUITexture.HitTest(t.position) && touch) {
					ActionPerformed();
				}
			}
		}
		// Escape, the Android back key, opens the exit dialog and blocks input until Yes or No.
		// Holding it only keeps setting the flags.
		if(Input.GetKey(KeyCode.Escape)){
			show_exitDialog=true;
			touch=false;
		}
	}
	public virtual void  OnMouseUp(){
		if(!IsMobile() && touch) {	
			ActionPerformed ();
		}		
	}
	public virtual bool  IsMobile(){
		bool state=(Application.platform == RuntimePlatform.Android);
		if (!state) {
			state =(Application.platform == RuntimePlatform.IPhonePlayer);
		}
		return state;
	}
	public virtual void  ActionPerformed(){
		// car_Name is set before check so the dialog can show it. FreeLevel loads FreeRace without
		// any car check.
		switch (PlayerPrefs.GetString("Btn_Name")) {
		case "Level0":		
			car_Name="PEUGEOT";
			check();
			break;
			
		case "Level1":				
			car_Name="PEUGEOT";
			check();
			break;
			
		case "Level2":			
			car_Name="FERRARI";
			check();
			break;
			
		case "Level3":			
			car_Name="MERCEDES";
			check();
			break;
			
		case "Level4":				
			car_Name="LAMROGHINI";
			check();
			break;
			
		case "Level5":			
			car_Name="CAMERO";
			check();
			break;
			
		case "FreeLevel":			
		Application.LoadLevel("FreeRace");
		break;
		}	
	}
	/// <summary>
	/// Each level needs a set CurrentCar: 0 for Level0 and Level1, then 1 to 4 for Level2 to
	/// Level5, which also need their unlock key at 1. If the car matches, 1_Stage picks the scene:
	/// at or above the level's threshold (4, 9, 14, 19, 24 or 29) the generic Racing scene loads,
	/// otherwise the level's own scene. For example, Level3 with CurrentCar 2, 3rd_Car 1 and
	/// 1_Stage 17 loads Racing_Level4.
	/// </summary>
	public void check(){		
		switch(PlayerPrefs.GetString("Btn_Name"))
		{
		case "Level0":
			if(PlayerPrefs.GetInt("CurrentCar")==0){
				if(PlayerPrefs.GetInt("1_Stage")>=4){
					Application.LoadLevel("Racing");
				}else{
					Application.LoadLevel("Level_1");}
			}
			else {
				// Clearing touch keeps the race, level and menu buttons from acting under the
				// dialog until Cancel or Garage is pressed.
				show_Message=true;
				touch=false;			
			}
			break;
		case "Level1":
			if(PlayerPrefs.GetInt("CurrentCar")==0){
				if(PlayerPrefs.GetInt("1_Stage")>=9){
					Application.LoadLevel("Racing");
				}else{
					Application.LoadLevel("Racing_Level2");}
			}
			else {
				show_Message=true;
				touch=false;			
			}
			break;
		case "Level2":
			if(PlayerPrefs.GetInt("2nd_Car")==1 && PlayerPrefs.GetInt("CurrentCar")==1){
				if(PlayerPrefs.GetInt("1_Stage")>=14){
					
					Application.LoadLevel("Racing");
				}else{
					Application.LoadLevel("Racing_Level3");}
			}
			else {
				show_Message=true;	
				touch=false;			
			}
			break;
		case "Level3":
			if(PlayerPrefs.GetInt("3rd_Car")==1 && PlayerPrefs.GetInt("CurrentCar")==2){
				if(PlayerPrefs.GetInt("1_Stage")>=19){
					Application.LoadLevel("Racing");
				}else{
					Application.LoadLevel("Racing_Level4");}
			}
			else {
				show_Message=true;	
				touch=false;			
			}
			break;
		case "Level4":
			if(PlayerPrefs.GetInt("4th_Car")==1 && PlayerPrefs.GetInt("CurrentCar")==3){

				if(PlayerPrefs.GetInt("1_Stage")>=24){
					Application.LoadLevel("Racing");
				}else{
					Application.LoadLevel("Racing_Level5");}
			}
			else {
				show_Message=true;	
				touch=false;			
			}		
			break;

		case "Level5":	
			if(PlayerPrefs.GetInt("5th_Car")==1 && PlayerPrefs.GetInt("CurrentCar")==4){

				if(PlayerPrefs.GetInt("1_Stage")>=29){
					Application.LoadLevel("Racing");
				}else{
					Application.LoadLevel("Racing_Level6");}
			}
			else {
				show_Message=true;	
				touch=false;			
			}		
			break;
		}	
	}
	public GUISkin skin;
	float originalWidth  = 1024;float originalHeight = 768;
	Vector3 scale;
	public virtual void  OnGUI (){
		// Scales the 1024 × 768 layout to the screen; a 1280-pixel-wide screen gives scale.x 1.25.
		scale.x = Screen.width/originalWidth; // calculate hor scale
		scale.y = Screen.height/originalHeight; // calculate vert scale
		scale.z = 1;
		var svMat = GUI.matrix; // save current matrix
		GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, scale);
		if(show_Message){
			// starting coordinates 0,0
			GUI.skin=skin;
			// The message texture is drawn at its own pixel size from the origin, inside the
			// scaled space.
			GUI.DrawTexture(new Rect(0,0,message.width,message.height),message);		
			if(GUI.Button(new Rect(235,380,252,88),"Cancel"))
			{	touch=true;
				show_Message=false;
				if(PlayerPrefs.GetInt("FxSound")==0) 
					sound_Object.SendMessage("PlayButton_Sound");
			}
			if(GUI.Button(new Rect(530,380,252,88),"Garage"))
			{	touch=true;
				show_Message=false;
				if(PlayerPrefs.GetInt("FxSound")==0) 
					sound_Object.SendMessage("PlayButton_Sound");
				Application.LoadLevel("MyCars");
			}
			// Shows the name set by ActionPerformed, joined to the text by a comma with no space.
			GUI.Label(new Rect(230,300,600,50),string.Format("{0},{1}", car_Name,"CAR REQUIRED"));
		}
		//exit
		if(show_exitDialog){
			GUI.skin=skin;
			GUI.DrawTexture(new Rect(0,0,message.width,message.height),message);		
			// Yes sits where Garage is in the other dialog and No where Cancel is.
			// Application.Quit has no effect in the editor.
			if(GUI.Button(new Rect(530,380,252,88),"Yes"))
			{	touch=true;
				show_exitDialog=false;				
				Application.Quit();
			}
			if(GUI.Button(new Rect(235,380,252,88),"No"))
			{	
				touch=true;
				show_exitDialog=false;
			}
			GUI.Label(new Rect(230,300,600,50),"Do you want to exit");
		}
		GUI.matrix = svMat; // restore current matrix
	}
}
