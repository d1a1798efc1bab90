using UnityEngine;

public class Enter_ZoneF : MonoBehaviour {
		
	// Use this for initialization
	public void Start () {
	
	}
	
	// Update is called once per frame
	public void Update () {
	
	}
			
	/// <summary>
	/// These flags are cleared only by FinishLineF.Start.
	/// </summary>
	public virtual void OnTriggerEnter( Collider  collider  ) {
		
		if(collider.gameObject.CompareTag("PlayerCar"))
			FinishLineF.playerCar_Zone=true;
		
	    if(collider.gameObject.CompareTag("EnemyCar"))
			FinishLineF.opponentCar_Zone=true;	
	
	}
	
}
