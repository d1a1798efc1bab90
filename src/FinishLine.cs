/*
 * Decides how a race ends when a car enters the finish trigger. The result depends on which car
 * arrives first and whether the other car is already in the zone flagged by Enter_Zone. In a close
 * finish, both cars are frozen, the camera changes, and the finish screen appears after 2 s.
 * Otherwise the finish screen appears after 1 s. The calls to the cars and the sound object go by
 * method name through SendMessage. Start resets the static flags, which would otherwise carry over
 * from the previous race.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FinishLine : MonoBehaviour {
	private MyCar playerCarObject;
	private AI_Car enemyCar;
	public GUITexture finishTexture;
	[System.NonSerialized]
	public static bool playerCar_Zone = false;
	[System.NonSerialized]
	public static bool opponentCar_Zone = false;
	
	private bool opponentTriggered = false;
	private bool playerTriggered = false;
	private bool playerTimer = false;
	[System.NonSerialized]
	public static bool display = false;
	private MyUnitySingleton sound_Object;
	
	public  virtual  void Start () {
		playerCarObject = FindObjectOfType(typeof(MyCar)) as MyCar;
		enemyCar = FindObjectOfType(typeof(AI_Car)) as AI_Car;
		playerCar_Zone = false;
		opponentCar_Zone = false;
		opponentTriggered = false;
		playerTriggered = false;
		playerTimer = false;
		display = false;
		
		sound_Object = FindObjectOfType(typeof(MyUnitySingleton)) as MyUnitySingleton;
		
	}
	
	public  virtual  void Update () {
		
	}
	
	public  virtual  void OnTriggerEnter ( Collider collider ) {
		
		if (collider.gameObject.CompareTag("EnemyCar")) 
		{
			opponentTriggered = true;
			AI_Car.gameFinished = true;
			// Opponent arrives first. If the player is close, the opponent's finish time is taken
			// and the player's time is derived from it.
			if(!playerTriggered)
			{
				if(playerCar_Zone )
				{
					sound_Object.SendMessage("StopCar_Sound");
					// Tells the player's later crossing that its finish time has already been set.
					playerTimer = true;
					enemyCar.SendMessage("MakeSlow");
					playerCarObject.SendMessage("MakeSlow");
					playerCarObject.SendMessage("CameraChange");
					enemyCar.SendMessage("CalculateFinishTime");
					StartCoroutine(ShowCloseFinish());
				}
				else
				{
					enemyCar.SendMessage("CalculateFinishTime2");
				}
			}
			
		}
		if (collider.gameObject.CompareTag("PlayerCar")) 
		{
			sound_Object.SendMessage("StopCar_Sound");
			playerTriggered = true;
			AI_Car.gameFinished = true;
			if(!opponentTriggered)
			{
				if(opponentCar_Zone)
				{
					enemyCar.SendMessage("MakeSlow");
					playerCarObject.SendMessage("MakeSlow");
					playerCarObject.SendMessage("CameraChange");
					playerCarObject.SendMessage("CalculateFinishTime");
					StartCoroutine(ShowCloseFinish());
				}
				else{
				
					StartCoroutine(ShowFinish());
					playerCarObject.SendMessage("CalculateFinishTime");
				}
			}
			
			else
			{
				// The player arrives second. It skips its own time calculation when the
				// close-finish branch has already set it.
				StartCoroutine(ShowFinish());
				if(!playerTimer)
				playerCarObject.SendMessage("CalculateFinishTime2");
				
			}
		}
	}
	
	public  virtual  IEnumerator ShowCloseFinish () {
		yield return new WaitForSeconds(2.0f);
		finishTexture.gameObject.SetActive(true);
		display = true;
		// Unfreezes both cars, then StopCar on the player's car stops it for good after its own
		// delay.
		playerCarObject.SendMessage("MakeFast");
		enemyCar.SendMessage("MakeFast");
		playerCarObject.SendMessage("StopCar");
		if(PlayerPrefs.GetInt("BackSound") == 0)
		{
			sound_Object.SendMessage("Play_BackGround2");
			MyCar.music = true;
		}
	}
	
	public  virtual  IEnumerator ShowFinish () {
		
		playerCarObject.SendMessage("Assign");
		yield return new WaitForSeconds(1.0f);
		display = true;
		finishTexture.gameObject.SetActive(true);
		playerCarObject.SendMessage("StopCar");
		if(PlayerPrefs.GetInt("BackSound") == 0)
		{
			sound_Object.SendMessage("Play_BackGround2");
			MyCar.music = true;
		}
		
	}

}
