using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Garage screen for the car index saved under CurrentCar. Index 0 needs no unlock. Indexes 1 to 4
/// are unlocked when 2nd_Car to 5th_Car hold 1.
/// </summary>
[Serializable]
public class Garage_Controller : MonoBehaviour
{
	public GameObject[] cars;
	public GUITexture select_Btn,unLock_Btn,customize_Btn,back_Btn;
	private float originalWidth = 1024;  // define here the original resolution
	private float originalHeight = 768; // you used to create the GUI contents 
	private Vector3 scale;
	private String car_Name;
	/// <summary>
	/// Static, so any script can open a dialog without a reference to this object. 0 means no
	/// dialog, 1 means buy confirmation and 2 means not enough cash.
	/// </summary>
	[NonSerialized]
	public static int warning;
	public Texture2D box;
	private bool show;   // this is for cash required show
	private int amount;
	public GUISkin skin,notify_Skin;
	private MyUnitySingleton sound_Object;  // to acces unity singleton script
		
	public virtual void  Start (){
		PlayerPrefs.SetInt("List",0);  // save the value 0 to postions list for no one
		setActive();        // to put the cars in the right order
		display_Buttons();  // diffrent buttons in differnt positions
		warning = 0;     // no warning and no blurry background  
		
		sound_Object = (MyUnitySingleton) FindObjectOfType(typeof(MyUnitySingleton));  //  to call its functions
	}
	
	public virtual void Update (){
	}
	
	/// <summary>
	/// Only cars[n] is shown and cars[n-1] hidden. An index outside 0 to 4 changes nothing.
	/// </summary>
	public virtual void setActive (){   // move the cars to its specific order
		int postion = PlayerPrefs.GetInt("CurrentCar");
		if(postion == 0)
		cars[0].gameObject.SetActive(true);
		else if(postion == 1){
		cars[1].gameObject.SetActive(true);
		cars[0].gameObject.SetActive(false);
		}
		else if(postion == 2){
		cars[2].gameObject.SetActive(true);
		cars[1].gameObject.SetActive(false);
		}
		else if(postion == 3){
		cars[3].gameObject.SetActive(true);
		cars[2].gameObject.SetActive(false);
		}
		else if(postion == 4){
		cars[4].gameObject.SetActive(true);
		cars[3].gameObject.SetActive(false);
		}	
	}
	
	/// <summary>
	/// Must run again whenever CurrentCar or an unlock flag changes, so show, amount and the
	/// buttons match the saved state. An index outside 0 to 4 keeps whatever was set before.
	/// </summary>
	public virtual void display_Buttons (){
		  int index = PlayerPrefs.GetInt("CurrentCar"); // check the order of the cars 1,2,3,4,5
		  if(index == 0){   // for example if the first car it dosent needed to unlock so no show for cash required and unclock buttion
		   show = false;
		   car_Name = "PEUGEOT"; // name of current car 
		   select_Btn.gameObject.SetActive(true);     // show select_Btn
		   customize_Btn.gameObject.SetActive(true);
		  }
		  else if(index == 1){
		  car_Name = "FERRARI";
   		   if(PlayerPrefs.GetInt("2nd_Car") == 1){   // if it already unlocked
		    show = false;   // no show for cash required
		    select_Btn.gameObject.SetActive(true);   // only show these two 
		    customize_Btn.gameObject.SetActive(true); // no need for show unLock_Btn 
		    unLock_Btn.gameObject.SetActive(false);
		   }
		   else{ // if it hasn't unlocked yet
			show = true;   // show
		    // BuyCar subtracts this value, so it has to be set here before the Buy button can be
		    // pressed.
		    amount = 8500;  // the value of the cash that need to unlock
			unLock_Btn.gameObject.SetActive(true);  // show unLock_Btn 
		   }  
		  }
		  else if(index == 2){
		  car_Name = "MERCEDES";
   		   if(PlayerPrefs.GetInt("3rd_Car") == 1){
		    show = false;
		    select_Btn.gameObject.SetActive(true);
		    customize_Btn.gameObject.SetActive(true);
		    unLock_Btn.gameObject.SetActive(false);
		   }
		   else{
			show = true;
		    amount = 12500;
			unLock_Btn.gameObject.SetActive(true);
		   }  
		  }
		  else if(index == 3){
		  car_Name = "LAMBROGHINI";
   		   if(PlayerPrefs.GetInt("4th_Car") == 1){
		    show = false;
		    select_Btn.gameObject.SetActive(true);
		    customize_Btn.gameObject.SetActive(true);
		    unLock_Btn.gameObject.SetActive(false);
		   }
		   else{
			show = true;
		    amount = 15000;
			unLock_Btn.gameObject.SetActive(true);
		   }  
		  }
		  else if(index == 4){
		  car_Name = "CAMERO";
   		   if(PlayerPrefs.GetInt("5th_Car") == 1){
			show = false;
		    select_Btn.gameObject.SetActive(true);
		    customize_Btn.gameObject.SetActive(true);
		    unLock_Btn.gameObject.SetActive(false);
		   }
		   else{
			show = true;
		    amount = 18000;
			unLock_Btn.gameObject.SetActive(true);
		   }  
		  }
	}
	
	public virtual void  OnGUI (){
	    // Layout is authored for 1024x768. On a 2048x1536 screen scale is (2,2), so Rect(870,170)
	    // draws at (1740,340).
	    scale.x = Screen.width/originalWidth; // calculate hor scale
        scale.y = Screen.height/originalHeight; // calculate vert scale
        scale.z = 1;
		
        // Restored at the end so the scaling does not carry over to other GUI drawn after this
        // script.
        var svMat = GUI.matrix; // save current matrix
		
        GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, scale);
         // substitute matrix - only scale is altered from standard
		
        // now do your GUI as usual
		GUI.skin = skin;
		GUI.Label( new Rect(870,170, 200, 100),  PlayerPrefs.GetInt("Amount").ToString()); // value of cash
		GUI.Label( new Rect(680,235, 400, 100),  car_Name); // name of current car
	   if(show){
		GUI.Label( new Rect(750,290, 600, 100),  "CASH REQUIRED");  // if we have to unLock this car then show cash required
		GUI.Label( new Rect(805,330, 600, 100),  amount.ToString());  // and how much does it cost
	   }
	
	    // The dialogs are drawn after the labels so they appear on top of them.
	    GUI.skin = notify_Skin;  // setting a skin to the next gui controls (different from default "label" skin)
		if(warning == 2){  // not enough cash to unLock this car
			GUI.DrawTexture(new Rect(0,0,box.width,box.height),box); // to show the box while tapping on i_Btn
		    GUI.Label(new Rect(290, 310, 600, 100), "Not Enough Cash");
			if(GUI.Button(new Rect(370,390,252,88), "Cancel")){
			// FxSound 0 means effects are on, and 1 means they are muted.
			if(PlayerPrefs.GetInt("FxSound") == 0)
			sound_Object.SendMessage("PlayButton_Sound");
			warning = 0;
			}
	 	}
		if(warning == 1){    // are u sure u want to buy this car
			GUI.DrawTexture(new Rect(0,0,box.width,box.height),box); // to show the box while tapping on i_Btn
		    GUI.Label(new Rect(20, 310, 1500, 100), "Are You Sure You Want To By This Item");
			
			if(GUI.Button(new Rect(220,390,252,88), "Cancel")){
			// to set "warning" variable to cancel it will hide the box
			warning = 0;
			}
			
			if(GUI.Button(new Rect(570,390,252,88), "Buy")){
			// BuyCar writes the unlock flag first, so display_Buttons can read it and hide the
			// price and unlock button.
			BuyCar();
			display_Buttons();
			// to set "warning" variable to 0 to cancel it will hide the box
			warning = 0;
			}
	 	}
	
        // restore matrix before returning
        GUI.matrix = svMat; // restore matrix
	}
	// method for buying the new car
	public virtual void BuyCar(){
	  // Deducts amount and sets the flag for the current index. For example, 20000 cash buying
	  // index 1 leaves 11500. Index 0 changes nothing.
	  int total = PlayerPrefs.GetInt("Amount");
	  int Car = PlayerPrefs.GetInt("CurrentCar");
	  if(Car == 1){                // if it ferarri then amout ref for ferarri car
       total = total - amount;
       PlayerPrefs.SetInt("Amount", total);
       PlayerPrefs.SetInt("2nd_Car", 1);
	  }
	  else if(Car == 2){
       total = total - amount;
       PlayerPrefs.SetInt("Amount", total);
       PlayerPrefs.SetInt("3rd_Car", 1);
	  }
	  else if(Car == 3){
       total = total - amount;
       PlayerPrefs.SetInt("Amount", total);
       PlayerPrefs.SetInt("4th_Car", 1);
	  }
	  else if(Car == 4){
       total = total - amount;
       PlayerPrefs.SetInt("Amount", total);
       PlayerPrefs.SetInt("5th_Car", 1);
	  }
	}
	
	public virtual void Main (){
	}
}
