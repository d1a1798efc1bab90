/*
 * Chase camera. setCarCamera picks which car to follow from the "CarNumber" preference and sets
 * the distance and height for that car. FixedUpdate records the car's yaw, except when the car is
 * reversing faster than 0.5, and widens the field of view with speed. LateUpdate then moves the
 * camera behind the car along that yaw, with damped turning and height. Pause stops the follow,
 * but the field of view keeps changing with speed.
 */
using UnityEngine;

[System.Serializable]
public class CarCamera : MonoBehaviour {
	private Transform car;
	private Transform centerPoint;
	public float distance = 6.4f;
	public float height = 1.4f;	
	public float rotationDamping = 3.0f;
	public float heightDamping=  2f;
	public float zoomRacio =0.5f;
	public float defaultFov =60;
	private bool pauseGame=false; 
	private Vector3 rotationVector;
	private bool startGame = false;
	public float myHeight;

	public GameObject[] GOList;
	
	public  virtual  void Start () {
		setCarCamera();
		startGame = true;
		// Starting height for the height smoothing done in LateUpdate.
		myHeight = this.transform.position.y+1.5f;
		
	}
	
	public  virtual  void LateUpdate () {
		if(!startGame)
		{
			this.transform.Translate(Vector3.right*Time.deltaTime/10);
		}
		else
		{
			if(!pauseGame)
			{
				var   rotationAngle   =   rotationVector.y;
				var wantedHeight =  car.position.y+height;
				var wantedForward =  this.transform.eulerAngles.y;
				
				// Each frame moves a fraction rotationDamping*deltaTime of the way toward the
				// car's yaw, so the camera trails behind during turns.
				wantedForward = Mathf.LerpAngle (wantedForward, rotationAngle, rotationDamping*Time.deltaTime);
				myHeight = Mathf.Lerp(myHeight, wantedHeight , heightDamping*Time.deltaTime);
				var  currentRotation = Quaternion.Euler (0, wantedForward, 0);
				// Puts the camera distance units behind the car along the smoothed yaw, then
				// replaces its height with the smoothed height.
				transform.position = car.position;
				transform.position -= currentRotation * Vector3.forward * distance;
				transform.position = new Vector3(transform.position.x, myHeight, transform.position.z);
				
			}
		}
	}
	
	
	public  virtual  void FixedUpdate () {
		// When the car is reversing, the old yaw is kept so the camera does not swing round to
		// face the front of the car.
		if(car.InverseTransformDirection(car.rigidbody.velocity).z <-0.5f)
		{
			
		}
		else
		rotationVector.y = car.eulerAngles.y;
		var  speed = car.rigidbody.velocity.magnitude;
		// Example: a speed of 20 with zoomRacio 0.5 gives 60 + 10 = 70 degrees.
		this.camera.fieldOfView = defaultFov  + (speed*zoomRacio);
	}
	
	public  virtual  void Pause () {
		pauseGame=true;
	}
	
	public  virtual  void setCarCamera () {
		
		// car is only assigned for values 0 to 5. Car 0 keeps the default distance and height set
		// in the inspector.
		var  curCar = PlayerPrefs.GetInt("CarNumber");
		if(curCar == 0)
		{
			
			car = GOList[0].transform;
			centerPoint = GOList[0].transform.FindChild("Focus Point");
		}
		else if(curCar == 1)
		{
			car = GOList[1].transform;
			distance = 8.2f;
			height = 3.5f;
			centerPoint = GOList[1].transform.FindChild("Focus Point");
		}
		else if(curCar == 2)
		{
			car = GOList[2].transform;
			distance = 8;
			height = 3.2f;
			centerPoint = GOList[2].transform.FindChild("Focus Point");
		}
		else if(curCar == 3)
		{
			car = GOList[3].transform;
			distance = 8;
			height = 2.5f;
			centerPoint = GOList[3].transform.FindChild("Focus Point");
		}
		else if(curCar == 4)
		{
			car = GOList[4].transform;
			distance = 8;
			height = 2.6f;
			centerPoint = GOList[4].transform.FindChild("Focus Point");
		}
		else if(curCar == 5)
		{
			car = GOList[5].transform;
			distance = 8;
			height = 2.6f;
			centerPoint = GOList[5].transform.FindChild("Focus Point");
		}
		
		
		
		
	}
	
	public  virtual  void MoveCloser ( Transform target ) {
		
		distance = 5.0f;
		height = 6.0f;
		centerPoint  = GOList[1].transform.FindChild("Focus Point");
	}

}
