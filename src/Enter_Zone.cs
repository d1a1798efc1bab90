/*
 * Trigger zone before the finish line. It sets FinishLine's static flags when a car tagged
 * PlayerCar or EnemyCar enters.
 */
using UnityEngine;

[System.Serializable]
public class Enter_Zone : MonoBehaviour {

	public  virtual  void Start () {
	
	}
	
	public  virtual  void Update () {
	
	}
	
	public  virtual  void OnTriggerEnter ( Collider collider ) {
		if (collider.gameObject.CompareTag("PlayerCar")) 
		{		
			FinishLine.playerCar_Zone = true;
		}
		if (collider.gameObject.CompareTag("EnemyCar")) 
		{		
			FinishLine.opponentCar_Zone = true;
		}
	}
}
