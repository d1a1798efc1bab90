/*
 * Runs the garage screen's buttons. Each one shows a pressed texture while touched and an idle
 * texture once any touch ends. A touch released over it, or a mouse-up off Android and iPhone,
 * runs the action chosen by btn_Name. Actions load scenes, copy the car index between the
 * CurrentCar and Selected_Car PlayerPrefs keys, or set the shared Garage_Controller.warning flag.
 * Touch input is ignored while that flag is non-zero.
 */
using System;
using UnityEngine;
[Serializable]
public class Buttons : MonoBehaviour
{
	/// <summary>
	/// Index 0 is the idle texture and index 1 the pressed one, so at least two entries are needed.
	/// </summary>
	public  Texture2D[] btn_Textures ;		
	public GUITexture btn_GUITexture;
	public 	string btn_Name;	
	public MyUnitySingleton sound_Object;
	public virtual void  Start (){
		sound_Object=(MyUnitySingleton)FindObjectOfType(typeof(MyUnitySingleton));		
	}
	public virtual void  Update (){
		if(Input.touchCount > 0) 
		{		
			foreach(Touch t in Input.touches)
			{
				if(t.phase == TouchPhase.Began && btn_GUITexture.HitTest(t.position) && Garage_Controller.warning==0) {
					btn_GUITexture.texture =  btn_Textures [1];
				}
				// Any touch ending anywhere resets the texture, so a press dragged off the button
				// still goes back to idle.
				if (t.phase == TouchPhase.Ended) {
					btn_GUITexture.texture = btn_Textures [0];
				}
				if (t.phase == TouchPhase.Ended && btn_GUITexture.HitTest(t.position) && Garage_Controller.warning==0) {
					ActionPerformed();
					// FxSound 0 means effects are on, and an unset key also reads as 0. The sound
					// plays only for touches, not for mouse-ups.
					if(PlayerPrefs.GetInt("FxSound")==0) 
						sound_Object.SendMessage("PlayButton_Sound");
				}			
			}
		}	
	}
	public void  OnMouseUp(){
		if(!IsMobile()) {	
			ActionPerformed();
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
		switch (btn_Name) {
		case "Select":
			Application.LoadLevel("Levels");
			// Selected_Car keeps the confirmed car, and Back later copies it back into CurrentCar
			// so that browsing without confirming is undone.
			PlayerPrefs.SetInt("Selected_Car",  PlayerPrefs.GetInt("CurrentCar"));		
			Application.LoadLevel("Levels");				
			break;		
		case "Customize":
			Application.LoadLevel("Upgrade");	
			break;		
		case "Unlock":
			checkAmount();
			break;
		case "Back":
		if(Garage_Controller.warning==0){
			PlayerPrefs.SetInt("CurrentCar",  PlayerPrefs.GetInt("Selected_Car"));			
			Application.LoadLevel("Levels");		
			}
			break;
		}
	}
	/// <summary>
	/// For car indices 1 to 4, sets warning to 1 when Amount is at least 3000 and to 2 otherwise.
	/// Index 0 or any other value leaves warning unchanged. For example, Amount 2500 with
	/// CurrentCar 3 gives warning 2.
	/// </summary>
	public virtual void  checkAmount (){
		switch(PlayerPrefs.GetInt("CurrentCar"))
		{
		case 1:
			if(PlayerPrefs.GetInt("Amount")>=3000)
			Garage_Controller.warning=1;
			else
			Garage_Controller.warning=2;	
			break;
		case 2:
			if(PlayerPrefs.GetInt("Amount")>=3000)
			Garage_Controller.warning=1;
			else
			Garage_Controller.warning=2;	
			break;
		case 3:
			if(PlayerPrefs.GetInt("Amount")>=3000)
			Garage_Controller.warning=1;
			else
			Garage_Controller.warning=2;	
			break;
		case 4:
			if(PlayerPrefs.GetInt("Amount")>=3000)
			Garage_Controller.warning=1;
			else
			Garage_Controller.warning=2;	
			break;
		}
	}
}
