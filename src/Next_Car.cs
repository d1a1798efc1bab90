using System;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class Next_Car : MonoBehaviour
{
	private Garage_Car car_Object;
	  
	public virtual void  Start (){
	    // to access Garage_Car script and its functions
		car_Object = (Garage_Car) FindObjectOfType(typeof(Garage_Car));	
	}
	
	public virtual void Update (){
	}

	/// <summary>
	/// Garage_Car.load 1 moves to the next car and any other value loads the previous one. Both
	/// methods are called by name.
	/// </summary>
	public virtual void  OnTriggerEnter (){   // when Next trigger is enterd by the car
	if(Garage_Car.load == 1){               // if load is one then the next position will be loaded
		car_Object.SendMessage("loadNext");
	  }
	else
		car_Object.SendMessage("Load_Previous");  // load will be 0 and call method Load_Previous
	}

	public virtual void Main (){
	}
}
