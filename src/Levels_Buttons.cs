/*
 * Handles the level selection buttons. A touch on a button, or a mouse-up off Android and iPhone,
 * stores its btn_Name under the Btn_Name PlayerPrefs key, which Start_Race reads to choose the
 * race. Each frame the stored selection shows the pressed texture, and any other button switches
 * to idle once. Input is ignored while Start_Race.touch is false.
 */
using System;
using UnityEngine;
[Serializable]
public class Levels_Buttons : MonoBehaviour
{
	public  Texture2D[] btn_Textures ;		
	public GUITexture btn_GUITexture;
	public  string btn_Name;
	/// <summary>
	/// 0 while the texture still follows the selection. It becomes 1 once this button has been
	/// drawn as unselected, which stops further texture changes until ActionPerformed resets it.
	/// </summary>
	int shownUnselected;
	MyUnitySingleton sound_Object;
	public virtual void  Start (){
		// Defaults the selection to Level0 when the key is unset or empty, so one button starts
		// out selected.
		if (PlayerPrefs.GetString("Btn_Name")==string.Empty)
			PlayerPrefs.SetString("Btn_Name","Level0");
		sound_Object=(MyUnitySingleton)FindObjectOfType(typeof(MyUnitySingleton));
	}
	public virtual void  Update (){
		if(Input.touchCount > 0) 
		{		
			foreach(Touch t in Input.touches)
			{
				if(t.phase == TouchPhase.Began && btn_GUITexture.HitTest(t.position) && Start_Race.touch) {
					btn_GUITexture.texture =  btn_Textures [1];
					if(PlayerPrefs.GetInt("FxSound")==0) 
						sound_Object.SendMessage("PlayButton_Sound");
				}
				if (t.phase == TouchPhase.Ended) {
					btn_GUITexture.texture =  btn_Textures [0];
				}		
				// Fires in every touch phase over the button, not only on release, so a held touch
				// stores the same name again each frame.
				if (btn_GUITexture.HitTest(t.position) && Start_Race.touch) {
					ActionPerformed();
				}			
			}
		}
		// The else pairs with the inner if, so while shownUnselected is 0 the selected button is
		// set to pressed every frame.
		if(shownUnselected==0)
		if(btn_Name!=PlayerPrefs.GetString("Btn_Name"))
		{
			shownUnselected=1;
			switch(btn_Name)
			{
			case "Level0":
				btn_GUITexture.texture= btn_Textures[0];
				break;
			case "Level1":
				btn_GUITexture.texture= btn_Textures[0];
				break;
			case "Level2":
				btn_GUITexture.texture= btn_Textures[0];
				break;
			case "Level3":
				btn_GUITexture.texture= btn_Textures[0];
				break;
			case "Level4":
				btn_GUITexture.texture= btn_Textures[0];
				break;
			case "Level5":
				btn_GUITexture.texture= btn_Textures[0];
				break;
			case "FreeLevel":
				btn_GUITexture.texture= btn_Textures[0];
				break;				
			}
		}
		else 
		btn_GUITexture.texture= btn_Textures[1];
		
	}
	public void  OnMouseUp(){
		if(!IsMobile() && Start_Race.touch) {	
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
		shownUnselected=0;
		// Only the listed names are stored. Any other btn_Name still resets shownUnselected but
		// changes no selection.
		switch (btn_Name) 
		{
		case "Level0":	
		PlayerPrefs.SetString("Btn_Name",btn_Name);
			break;
		case "Level1":	
		PlayerPrefs.SetString("Btn_Name",btn_Name);
			break;
		case "Level2":	
		PlayerPrefs.SetString("Btn_Name",btn_Name);
			break;
		case "Level3":
		PlayerPrefs.SetString("Btn_Name",btn_Name);
			break;
		case "Level4":	
		PlayerPrefs.SetString("Btn_Name",btn_Name);
			break;
		case "Level5":	
		PlayerPrefs.SetString("Btn_Name",btn_Name);
			break;
		case "FreeLevel":	
		PlayerPrefs.SetString("Btn_Name",btn_Name);
			break;
		}	
	}
}
