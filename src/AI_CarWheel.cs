using UnityEngine;

/// <summary>
/// Keeps a wheel mesh on its WheelCollider. The mesh is placed from a ground ray and spun from the
/// collider's rpm.
/// </summary>
[System.Serializable]
public class AI_CarWheel : MonoBehaviour {
	public WheelCollider CorrespondingCollider;
	// This stores the real corresponding wheel collider ( these scripts are assigned to the wheel graphic objects )
	private float RotationValue = 0.0f;
	// The wheel's rotation angle ( degrees )	
	public  virtual  void  Update (){
		RaycastHit hit = new RaycastHit();
		var  ColliderCenterPoint = CorrespondingCollider.transform.TransformPoint( CorrespondingCollider.center );
		// Translating local position of collider into world position, to use as rays' origin point
		if ( Physics.Raycast( ColliderCenterPoint, -CorrespondingCollider.transform.up, out hit, CorrespondingCollider.suspensionDistance + CorrespondingCollider.radius ) ){
			this.transform.position = hit.point + (CorrespondingCollider.transform.up * CorrespondingCollider.radius);
		}
		else{
			// With no ground within reach, the wheel hangs at full suspension extension.
			this.transform.position = ColliderCenterPoint - ( CorrespondingCollider.transform.up * CorrespondingCollider.suspensionDistance );
		}
		this.transform.rotation = CorrespondingCollider.transform.rotation * Quaternion.Euler( RotationValue, CorrespondingCollider.steerAngle, 0 );
		// Applying rotation angle value to the object mesh
		RotationValue += CorrespondingCollider.rpm * ( 360/60 ) * Time.deltaTime;
		// Applying rotation speed to the wheel. rpm*( 360 degrees / 60 seconds ) * Time.deltaTime 
		WheelHit Hit = new WheelHit();
		CorrespondingCollider.GetGroundHit(out Hit);
	}
}
