/*
 * Runs the main menu buttons, which load the MyCars, Settings or Credits scene by btn_Name. A
 * touch released over the button triggers it, as does a mouse-up off Android and iPhone. Input is
 * ignored while Start_Race shows its car-required message or has cleared Start_Race.touch. The
 * button sound plays on touch-down when FxSound is 0.
 */
using System;
using UnityEngine;
[Serializable]
public class Menu_Buttons : MonoBehaviour
{
	public  Texture2D[] btn_Textures ;		
	public GUITexture btn_GUITexture;
	public  string btn_Name;
	MyUnitySingleton sound_Object;
	public virtual void  Start (){
	sound_Object=(MyUnitySingleton)FindObjectOfType(typeof(MyUnitySingleton));
	}
	public virtual void  Update (){
		if(Input.touchCount > 0) 
		{		
			foreach(Touch t in Input.touches)
			{
				// The pressed texture and the click sound come on touch-down. The scene change
				// waits until the touch is released over the button.
				if(t.phase == TouchPhase.Began && btn_GUITexture.HitTest(t.position) && !Start_Race.show_Message && Start_Race.touch) {
					btn_GUITexture.texture =  btn_Textures [1];
					if(PlayerPrefs.GetInt("FxSound")==0) 
						sound_Object.SendMessage("PlayButton_Sound");
				}
				if (t.phase == TouchPhase.Ended) {
					btn_GUITexture.texture =  btn_Textures [0];	
				}
				if (t.phase == TouchPhase.Ended && btn_GUITexture.HitTest(t.position)&& !Start_Race.show_Message && Start_Race.touch) {
					ActionPerformed();
				}			
			}
		}	

	}
	public void  OnMouseUp(){
		// Mouse clicks act only off Android and iPhone, and, as touches do, not while the
		// car-required message is shown or Start_Race has blocked input.
		if(!IsMobile() && !Start_Race.show_Message && Start_Race.touch) {	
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
		// Any btn_Name other than the three listed does nothing.
		switch (btn_Name) 
		{
		case "MyCars":
			Application.LoadLevel("MyCars");
			break;

		case "Settings":
			Application.LoadLevel("Settings");
			break;
		case "Credits":
			Application.LoadLevel("Credits");
			break;
		}	
	}
}
