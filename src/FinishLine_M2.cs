/*
 * Records which car crosses the finish trigger first and starts the end-of-race response. Start
 * finds the player car, the opponent and the sound object, then clears the crossing flags. A
 * player crossing stops the engine sound and shows the finish texture. It then asks the player car
 * for CalculateFinishTime or CalculateFinishTime2, depending on whether the opponent crossed
 * first.
 */
using UnityEngine;

[System.Serializable]
public class FinishLine_M2 : MonoBehaviour
{
	private MyCar_M2 playerCarObject;
	private AI_Car_M2 enemyCar;
	public GUITexture finishTexture;
	private bool player_Crossed = false;
	private bool enemy_Crossed = false;
	[System.NonSerialized]
	public static bool display = false;
	private MyUnitySingleton sound_Object;


	public virtual void Start ()
	{
		playerCarObject = (MyCar_M2)Object.FindObjectOfType (typeof(MyCar_M2));
		enemyCar = (AI_Car_M2)Object.FindObjectOfType (typeof(AI_Car_M2));
		display = false;
		player_Crossed = false;
		enemy_Crossed = false;
		sound_Object = (MyUnitySingleton)Object.FindObjectOfType(typeof(MyUnitySingleton));
	}
	
		public virtual void Update ()
	{

	}
	
	public virtual void OnTriggerEnter (Collider collider)
	{

		if (collider.gameObject.CompareTag ("PlayerCar")) {
			
			this.sound_Object.SendMessage("StopCar_Sound");
			display = true;
			player_Crossed = true;
			MyCar_M2.gameFinished_M2 = true;

			if (enemy_Crossed == false)
			{
			this.playerCarObject.SendMessage ("CalculateFinishTime");
			}
			else
			{
				this.playerCarObject.SendMessage ("CalculateFinishTime2");
			}
			this.finishTexture.gameObject.SetActive (true);
			// A stored BackSound of 0 switches background music and sets MyCar.music.
			if (PlayerPrefs.GetInt ("BackSound") == 0) {
				sound_Object.SendMessage("Play_BackGround2");
				MyCar.music = true;
			}
		}
		// The opponent's time is recorded only while the player has not crossed.
		if (collider.gameObject.CompareTag ("EnemyCar") && player_Crossed == false) {

			this.enemy_Crossed = true;
			this.enemyCar.SendMessage ("CalculateFinishTime");

		} 
	}
	
	public virtual void Main ()
	{
	}
}
