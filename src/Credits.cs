using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class Credits : MonoBehaviour
{
	private float originalWidth = 1024;  // define here the original resolution
	private float originalHeight = 768; // you used to create the GUI contents 
	private Vector3 scale;
	public GUISkin skin;
	private MyUnitySingleton sound_Object;
	
	public virtual void  Start (){
		sound_Object = (MyUnitySingleton) FindObjectOfType(typeof(MyUnitySingleton));  //  to call its functions
	}
	
	public virtual void  OnGUI (){
	    // Laid out for 1024x768 and stretched to the screen. At 1280x720 the scale is (1.25,
	    // 0.9375).
	    scale.x = Screen.width/originalWidth; // calculate hor scale
        scale.y = Screen.height/originalHeight; // calculate vert scale
        scale.z = 1;
		
        var svMat = GUI.matrix; // save current matrix
		
        GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, scale);
         // substitute matrix - only scale is altered from standard
		
        // now do your GUI as usual
		GUI.skin = skin;  // Setting the GUI skin
		
		// The x of -20 places the back button partly off the left edge of the reference layout.
		if (GUI.Button (new Rect(-20,665, 130, 110), string.Empty)){  // go back
			// Click sound only plays when FxSound is 0, meaning effects are on.
			if(PlayerPrefs.GetInt("FxSound") == 0)
			sound_Object.SendMessage("PlayButton_Sound"); 
			Application.LoadLevel("Levels");
		}	
        // restore matrix before returning
        GUI.matrix = svMat; // restore matrix		
	}
	
	public virtual void Main (){
	}
}
