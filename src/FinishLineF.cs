/*
 * Settles the race result when a tagged car enters this trigger. Start finds the player car, the
 * opponent and the sound object, and resets the static flags. The zone flags, set by Enter_ZoneF,
 * mark a car near the line. If the other car is in its zone when the first arrives, both cars are
 * frozen for a close finish and released after 2 s; otherwise ShowFinish runs.
 */
using UnityEngine;
using System.Collections;

public class FinishLineF : MonoBehaviour {
	
	MyCarF playerCarObject;
	AI_CarF enemyCar;
	public GUITexture finishTexture;
	public static bool playerCar_Zone;
	public static bool opponentCar_Zone;
	/// <summary>
	/// These flags record which car crossed first; playerTimer marks that the opponent has already
	/// set the player's time.
	/// </summary>
	private bool opponentTriggered;
	private bool playerTriggered;
	private bool playerTimer;
	public static bool display;
	MyUnitySingleton sound_Object;
	
	public void Start(){
			
		playerCarObject = (MyCarF)FindObjectOfType(typeof(MyCarF));
		enemyCar = (AI_CarF)FindObjectOfType(typeof(AI_CarF));
		
		playerCar_Zone = false;		
		opponentCar_Zone =false;
		opponentTriggered=false;
		playerTriggered=false;
		playerTimer=false;
		display=false;
		sound_Object = (MyUnitySingleton)FindObjectOfType(typeof(MyUnitySingleton));
	}
	
	public void Update(){
	}
	
	public void OnTriggerEnter(Collider collider){	
		
		if(collider.gameObject.CompareTag("EnemyCar")){
		
			opponentTriggered=true;		
			AI_CarF.gameFinished = true;
			if(!playerTriggered){
				
				// In a close finish, the opponent's CalculateFinishTime also sets the player's
				// time.
				if(playerCar_Zone){
					sound_Object.SendMessage("StopCar_Sound");
					playerTimer=true;
					enemyCar.SendMessage("MakeSlow");
					playerCarObject.SendMessage("MakeSlow");
					playerCarObject.SendMessage("CameraChange");
					enemyCar.SendMessage("CalculateFinishTime");
					StartCoroutine(ShowCloseFinish());
					}
				
					else enemyCar.SendMessage("CalculateFinishTime2");	
					
				}
				
			
		
		}
		
		if(collider.gameObject.CompareTag("PlayerCar")){
		
			sound_Object.SendMessage("StopCar_Sound");
			playerTriggered=true;
			AI_CarF.gameFinished = true;
			
			if(!opponentTriggered){
									
				if(opponentCar_Zone){
				
					enemyCar.SendMessage("MakeSlow");
					playerCarObject.SendMessage("MakeSlow");
					playerCarObject.SendMessage("CameraChange");
					playerCarObject.SendMessage("CalculateFinishTime");
					StartCoroutine(ShowCloseFinish());
				}
				else {
					StartCoroutine(ShowFinish());
					playerCarObject.SendMessage("CalculateFinishTime");
				}
			}
			
			else{
					StartCoroutine(ShowFinish());
					if(!playerTimer)
						playerCarObject.SendMessage("CalculateFinishTime2");
				}
		
		}
	}
	
	/// <summary>
	/// Setting display hides the opponent's progress bar; background music plays only when the
	/// BackSound preference is 0.
	/// </summary>
	public IEnumerator ShowCloseFinish(){
		yield return new WaitForSeconds(2f);
		finishTexture.gameObject.SetActive(true);
		display=true;
		playerCarObject.SendMessage("MakeFast");
		enemyCar.SendMessage("MakeFast");
		playerCarObject.SendMessage("StopCar");
		if(PlayerPrefs.GetInt("BackSound")==0){
		sound_Object.SendMessage("Play_BackGround2");
		MyCar.music=true;
		}
	}
	
	/// <summary>
	/// Assign is sent at once, while the finish texture and StopCar follow after 1 s.
	/// </summary>
	public IEnumerator ShowFinish(){
		playerCarObject.SendMessage("Assign");
		yield return new WaitForSeconds(1f);
		display=true;
		finishTexture.gameObject.SetActive(true);
		playerCarObject.SendMessage("StopCar");
		if(PlayerPrefs.GetInt("BackSound")==0){
		sound_Object.SendMessage("Play_BackGround2");
		MyCar.music=true;
		}
		
	}
	
   
}
