using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The player's car in the level races. It holds the car until the start button, times the race as
/// AI_Car times its own, and decides the result once FinishLine has both times. PlayerCar on the
/// same object drives and steers it.
/// </summary>
[Serializable]
public class MyCar : MonoBehaviour
{
	[NonSerialized]
	public static bool music;
	[NonSerialized]
	public static bool Go;
	[NonSerialized]
	public static float coveredDistance;
	[NonSerialized]
	public static float myFinishTime;

	public GameObject finishLine;
	public GUIText timer;
	public GUIText win_Lose;
	public GUISkin race_Skin;

	protected float time;
	float timeCount;
	bool gameFinished;
	bool show_Start;
	bool decided;
	float originalWidth = 1024;
	float originalHeight = 768;
	Vector3 scale;
	MyUnitySingleton sound_Object;

	// The statics of this race mode and of its opponent; MyCarF points them at the free race's.
	protected virtual bool go { get { return Go; } set { Go = value; } }
	protected virtual float finishTime { get { return myFinishTime; } set { myFinishTime = value; } }
	protected virtual float opponentTime { get { return AI_Car.opponentFinishTime; } set { AI_Car.opponentFinishTime = value; } }
	protected virtual float opponentDistance { get { return AI_Car.coveredDistance; } }
	protected virtual bool raceOver { get { return AI_Car.gameFinished; } }

	public virtual void Start (){
		sound_Object = (MyUnitySingleton)FindObjectOfType(typeof(MyUnitySingleton));
		// Statics outlive scene loads, so each race resets them here.
		go = false;
		finishTime = 0;
		coveredDistance = 0;
		show_Start = true;
		// Held until the start button releases it.
		rigidbody.isKinematic = true;
		if (PlayerPrefs.GetInt("BackSound") == 0)
		{
			sound_Object.SendMessage("Stop_BackGround");
			music = false;
		}
	}

	public virtual void Update (){
		if (!go)
		{
			// The time of the last frame before the start.
			time = Time.time;
			return;
		}
		timeCount = RaceTime();
		if (!raceOver)
			coveredDistance = ((finishLine.transform.position.z - transform.position.z)/997)*665;
		if (!gameFinished && timeCount >= 0)
			timer.text = string.Format("{0:00}:{1:00}:{2:00}", (int)timeCount / 60, (int)timeCount % 60, (int)(timeCount * 100) % 100);
	}

	/// <summary>
	/// Seconds since the start, counted as the opponent counts its own: from the whole second, less 1.
	/// </summary>
	protected virtual float RaceTime (){
		return Time.time - (int)time - 1;
	}

	public virtual void OnGUI (){
		scale.x = Screen.width/originalWidth; // calculate hor scale
		scale.y = Screen.height/originalHeight; // calculate vert scale
		scale.z = 1;
		var svMat = GUI.matrix; // save current matrix
		GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, scale);
		GUI.skin = race_Skin;
		if (!go && show_Start)
		{
			// Same button as MyCar_M2's start; cleared at once so it fires only once per race.
			if (GUI.RepeatButton(new Rect(scale.x + 860, scale.y + 480, 142, 234), string.Empty))
			{
				if (PlayerPrefs.GetInt("FxSound") == 0)
				{
					sound_Object.SendMessage("PlayRace_Sound");
					sound_Object.SendMessage("PlayStart_Sound");
				}
				show_Start = false;
				go = true;
				rigidbody.isKinematic = false;
			}
		}
		GUI.matrix = svMat; // restore matrix
	}

	public virtual void MakeSlow (){
		rigidbody.isKinematic = true;
	}

	public virtual void MakeFast (){
		rigidbody.isKinematic = false;
	}

	/// <summary>
	/// On a close finish the chase camera moves closer.
	/// </summary>
	public virtual void CameraChange (){
		((CarCamera)FindObjectOfType(typeof(CarCamera))).MoveCloser(transform);
	}

	public virtual void Assign (){
		gameFinished = true;
		timer.text = string.Empty;
	}

	/// <summary>
	/// The player is through first: the opponent's time is derived from its distance to the line.
	/// </summary>
	public virtual void CalculateFinishTime (){
		finishTime = timeCount;
		opponentTime = finishTime + (opponentDistance / 20);
	}

	public virtual void CalculateFinishTime2 (){
		finishTime = timeCount;
	}

	/// <summary>
	/// FinishLine may send this twice; the result is decided on the first, when both times are
	/// known. Then the car is frozen and the result scene loads.
	/// </summary>
	public virtual IEnumerator StopCar (){
		if (decided)
			yield break;
		decided = true;
		Assign();
		yield return new WaitForSeconds(0.9f);
		Result();
		rigidbody.isKinematic = true;
		yield return new WaitForSeconds(0.7f);
		Application.LoadLevel("Game Finished");
	}

	public virtual void Result (){
		// Strict comparison: an equal time counts as a loss.
		if (finishTime < opponentTime)
		{
			win_Lose.text = "You Win";
			PlayerPrefs.SetInt("Game_Result", 1);
			Advance();
		}
		else
		{
			win_Lose.text = "You Lose";
			PlayerPrefs.SetInt("Game_Result", 0);
		}
	}

	/// <summary>
	/// A win moves on to the next stage, which sets AI_Car's power and paint.
	/// </summary>
	protected virtual void Advance (){
		PlayerPrefs.SetInt("1_Stage", PlayerPrefs.GetInt("1_Stage") + 1);
	}
}
