using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class Settings : MonoBehaviour
{
	private float originalWidth = 1024;  // define here the original resolution
	private float originalHeight = 768; // you used to create the GUI contents 
	private Vector3 scale;
	public GUISkin skin,off_Skin,on_Skin;
	private MyUnitySingleton sound_Object;
	
	public virtual void  Start (){
		sound_Object = (MyUnitySingleton) FindObjectOfType(typeof(MyUnitySingleton));  //  to call its functions
	}
	
	public virtual void OnGUI (){
	    scale.x = Screen.width/originalWidth; // calculate hor scale
        scale.y = Screen.height/originalHeight; // calculate vert scale
        scale.z = 1;
		
        var svMat = GUI.matrix; // save current matrix
		
        GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, scale);
         // substitute matrix - only scale is altered from standard
		
        // now do your GUI as usual
		GUI.skin = skin;  // Setting the GUI skin
		
		if (GUI.Button (new Rect(-20,665, 130, 110), string.Empty)){  // go back
			if(PlayerPrefs.GetInt("FxSound") == 0)
			sound_Object.SendMessage("PlayButton_Sound"); 
			Application.LoadLevel("Levels");
		}	
		// off_Skin buttons draw for value 0 and on_Skin buttons for value 1 at the same rects, so
		// each setting shows one button.
		GUI.skin = off_Skin;
		// BackSound 0 means music is playing. A press stores 1 and stops the music.
		if(PlayerPrefs.GetInt("BackSound") == 0){
		  if (GUI.Button (new Rect(225,250,150, 60), string.Empty)){  // music on/off
			PlayerPrefs.SetInt("BackSound", 1);
			sound_Object.SendMessage("Stop_BackGround");
		  }
		}
		
		// FxSound is only stored here. Other scripts read it before playing effects.
		if(PlayerPrefs.GetInt("FxSound") == 0){
		  if (GUI.Button (new Rect(225,450,150, 60), string.Empty)){  // sound effect on/off
			PlayerPrefs.SetInt("FxSound", 1);
		  }
		}
		
        GUI.skin = on_Skin;
		// Read again after the block above, so a press there shows the button for the new state in
		// the same frame.
		if(PlayerPrefs.GetInt("BackSound") == 1){
		  if (GUI.Button (new Rect(225,250,150, 60), string.Empty)){  // music on/off
			PlayerPrefs.SetInt("BackSound", 0);
			sound_Object.SendMessage("Play_BackGround2");
		  }
		}
		
		// Setting FxSound to 0 turns effects back on for every script that checks it.
		if(PlayerPrefs.GetInt("FxSound") == 1){
		  if (GUI.Button (new Rect(225,450,150, 60), string.Empty)){  // sound effect on/off
			PlayerPrefs.SetInt("FxSound", 0);
		  }
		}
        // restore matrix before returning
        GUI.matrix = svMat; // restore matrix		
	}
	
	public virtual void Main (){
	}
}
