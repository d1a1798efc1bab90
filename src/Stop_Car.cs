using System;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class Stop_Car : MonoBehaviour
{
	private Garage_Car car;
	
	public virtual void  Start (){ // to access Garage_Car script object
		car = (Garage_Car) FindObjectOfType(typeof(Garage_Car));	
	}
	
	public virtual void Update (){
	}

	public virtual void  OnTriggerEnter (){
		// Any collider entering this trigger calls stopCar by name through SendMessage.
		car.SendMessage("stopCar");  // to call method fron Garage_Car script that will stop the car
	}

	public virtual void Main (){
	}
}
