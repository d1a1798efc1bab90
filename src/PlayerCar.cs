/*
 * Drives a car with automatic gears from the Horizontal axis or the device's tilt. Each Update
 * sets drag from speed, derives EngineRPM, lets ShiftGears choose a gear, then applies front-wheel
 * torque and steering. Start records the resting tilt, so steering is measured relative to how the
 * device was held at start.
 */
using System;
using UnityEngine;


[Serializable]
public class PlayerCar : MonoBehaviour
{
    public WheelCollider FrontWheel_left;
    public WheelCollider FrontWheel_right;
    public WheelCollider RearWheel_left;
    public WheelCollider RearWheel_right;

    public float[] GearRatio;
    public int CurrentGear = 0;

    public float EngineTorque = 600.0f;

    public float MaxEngineRPM = 3000.0f;
    public float MinEngineRPM = 1000.0f;
    public float speedFactor = 1;
    int AccelerateVal;
    float EngineRPM;

    private float originalWidth = 2048; // define here the original resolution
    private float originalHeight = 1536; // you used to create the GUI contents 
    private Vector3 scale;

    /// <summary>
    /// Tilt measured in Start; later readings are taken relative to it.
    /// </summary>
    private Vector3 zeroAcceleration;
    private Vector3 currentAcceletaion;
    private float sensH = 10;
    private float sensV = 10;
    private float smooth = 0.5f;
    private float GetAxisH;
    private float GetAxisV;

    public virtual void  Start()
    {
        AccelerateVal = 40;
        rigidbody.centerOfMass = new Vector3(-1.25f, 0.2f, 0.1f);
        zeroAcceleration = Input.acceleration;
        currentAcceletaion = Vector3.zero;
    } //END OF Start()

    public virtual void  Update()
    {
        // Drag grows with speed: 24 units per second gives 0.1.
        rigidbody.drag = rigidbody.velocity.magnitude/240;

        // Averages the front-left and rear-left wheels.
        EngineRPM = ((FrontWheel_left.rpm + RearWheel_left.rpm)/2)*GearRatio[CurrentGear];

        // Shifting first lets this frame's torque use the chosen gear's ratio.
        ShiftGears();

        FrontWheel_left.motorTorque = (EngineTorque/GearRatio[CurrentGear])*speedFactor;
        FrontWheel_right.motorTorque = (EngineTorque/GearRatio[CurrentGear])*speedFactor;

        //  Apply steer
        currentAcceletaion = Vector3.Lerp(currentAcceletaion, (Input.acceleration - zeroAcceleration), Time.deltaTime / smooth);
        // Tilt is amplified tenfold: an x offset of 0.05 gives 0.5, half of the 12-degree lock.
        GetAxisH = Mathf.Clamp(currentAcceletaion.x * sensH, -1, 1);
        // Steering follows the Horizontal axis or the device's tilt and is limited to ±12 degrees.
        FrontWheel_right.steerAngle = 12f * Mathf.Clamp(Input.GetAxis("Horizontal") + GetAxisH, -1, 1);
        FrontWheel_left.steerAngle = 12f * Mathf.Clamp(Input.GetAxis("Horizontal") + GetAxisH, -1, 1);
    } // END OF Update()

    /// <summary>
    /// At or above MaxEngineRPM it takes the lowest gear whose ratio times the rear-left rpm falls
    /// below the maximum; at or below MinEngineRPM, the highest whose product exceeds the minimum.
    /// If no gear qualifies, the current gear stays.
    /// </summary>
    public virtual void ShiftGears()
    {
        var newGear = 0;
        if (EngineRPM >= MaxEngineRPM)
        {
            newGear = CurrentGear;
            for (var i = 0; i < GearRatio.Length; i++)
            {
                if (RearWheel_left.rpm*GearRatio[i] < MaxEngineRPM)
                {
                    newGear = i;
                    break;
                }
            }
            CurrentGear = newGear;
        }

        if (EngineRPM <= MinEngineRPM)
        {
            newGear = CurrentGear;
            for (var k = GearRatio.Length - 1; k >= 0; k--)
            {
                if (RearWheel_left.rpm*GearRatio[k] > MinEngineRPM)
                {
                    newGear = k;
                    break;
                }
            }
            CurrentGear = newGear;
        }
    } //END OF ShiftGears()
}
