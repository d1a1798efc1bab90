using System;
using UnityEngine;

/// <summary>
/// The race's pause screen. MyCar_M2's pause button sets isPause, stops time and pauses the sound;
/// the Resume button shown while paused undoes all three.
/// </summary>
[Serializable]
public class Pause_Controller : MonoBehaviour
{
	[NonSerialized]
	public static bool isPause;
	public GUISkin skin;
	float originalWidth = 1024; float originalHeight = 768;
	Vector3 scale;
	MyUnitySingleton sound_Object;

	public virtual void Start (){
		// Statics outlive scene loads, so a race never starts paused.
		isPause = false;
		sound_Object = (MyUnitySingleton)FindObjectOfType(typeof(MyUnitySingleton));
	}

	public virtual void OnGUI (){
		if (!isPause)
			return;
		scale.x = Screen.width/originalWidth; // calculate hor scale
		scale.y = Screen.height/originalHeight; // calculate vert scale
		scale.z = 1;
		var svMat = GUI.matrix; // save current matrix
		GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, scale);
		GUI.skin = skin;
		if (GUI.Button(new Rect(387, 334, 250, 100), "Resume"))
		{
			isPause = false;
			Time.timeScale = 1;
			sound_Object.SendMessage("Resume_Sound");
		}
		GUI.matrix = svMat; // restore matrix
	}
}
