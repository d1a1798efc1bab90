/*
 * Runs the player's car for one race against AI_Car_M2. Awake picks EngineTorque from the saved
 * car and engine choice, and Start resets the shared static race state and applies the saved body
 * material. OnGUI draws the HUD and the start, pause and shift buttons. Update runs the
 * three-second countdown, then the race clock, the front-wheel torque and the shift-timing phase
 * that the shift button scores in gearShiftingPattern before ShiftGears raises the gear. Result
 * compares myFinishTime_M2 with AI_Car_M2.opponentFinishTime_M2 and stores the outcome in
 * PlayerPrefs.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class MyCar_M2 : MonoBehaviour
{
    public WheelCollider FrontLeftWheel;
    public WheelCollider FrontRightWheel;
    public WheelCollider RareLeftWheel;
    public WheelCollider RareRightWheel;

    /// <summary>
    /// Share of EngineTorque given to each front wheel; at 0.5 the two front wheels together
    /// receive the full value.
    /// </summary>
    float torqueShare;

    public GameObject myCar;

    bool hasWheelContact;

    public Transform frontLeftWheel;
    public Transform frontRightWheel;
    public Transform backLeftWheel;
    public Transform backRightWheel;

    /// <summary>
    /// Indexed by CurrentGear, so it needs an entry for every gear ShiftGears can reach (index 5).
    /// A zero ratio would make motorTorque infinite.
    /// </summary>
    public float[] GearRatio;
    int CurrentGear;

    /// <summary>
    /// Stays 0 until SetCarSpeed sets it in Awake; each scored shift then adds to or subtracts from
    /// it, so rewards and penalties accumulate over the race.
    /// </summary>
    float EngineTorque = 0;

    /// <summary>
    /// These two values only drive the shift-phase HUD and scoring; they do not limit wheel speed.
    /// </summary>
    float MaxEngineRPM = 1000;
    float MinEngineRPM = 400;
    float EngineRPM;

    int startTime, time;
    int min;
    int sec;
    int fraction;
    /// <summary>
    /// Counts countdown seconds before Go_M2, then elapsed race seconds; CalculateFinishTime copies
    /// it as the player's finish time.
    /// </summary>
    float timeCount;
    bool gameRunning;
    bool racePressed;
    /// <summary>
    /// Static so other race scripts can read them; Start resets them because static values survive
    /// a scene reload.
    /// </summary>
    public static bool gameFinished_M2;
    public static float myFinishTime_M2 = 0;
    public static bool Go_M2 = false;

    public GUIText gearshift;
    public GUIText timer;
    public GUIText win_Lose;
    public GUIText gear_resultText;
    public GUIText gear_resultText2;
    public TextMesh startText;

    public GUITexture gearTexture;
    public Texture2D[] gearHud;

    /// <summary>
    /// Ranges 0 to 3 and indexes gearHud, so gearHud needs at least four textures.
    /// </summary>
    int shiftingPhase;
    float gearTimer;
    /// <summary>
    /// Makes gearTimer keep the first frame the RPM reached the maximum rather than the latest one.
    /// </summary>
    bool once;

    bool show_Start;

    public GameObject finishLine;
    public static float coveredDistance_M2;

    public Texture2D position_Texture;
    public Texture2D down_Texture;
    public Texture2D pause_Texture;

    /// <summary>
    /// The GUI rectangles are laid out for 1024x768, and OnGUI scales them to the real screen.
    /// </summary>
    float originalWidth = 1024;
    float originalHeight = 768;
    Vector3 scale;

    Transform centerOfMass;
    public GUISkin race_Skin;
    public GUISkin gear_Skin;

    int gear;
    int speed;

    public GameObject car_Body;
    public Material[] materials_List;
    Transform body;

    MyUnitySingleton sound_Object;
    bool race;

    /// <summary>
    /// Runs before Start, so torque is set before the first Update and body is found before Start's
    /// car_Color calls use it.
    /// </summary>
    public virtual void Awake()
    {
        SetCarSpeed();
        body = car_Body.transform.FindChild("body_exterior");
    }

    public virtual void Start()
    {
        sound_Object =
            ((MyUnitySingleton)
             FindObjectOfType(typeof(MyUnitySingleton)));

        setFont();

        gameRunning = false;

        gameFinished_M2 = false;
        Go_M2 = false;

        startTime = (int) Time.time;

        torqueShare = 0.5f;
        myFinishTime_M2 = 0;

        shiftingPhase = 0;
        once = false;

        coveredDistance_M2 = 0;

        show_Start = true;

        // Places the centre of mass slightly forward of the origin, which changes how the
        // rigidbody pitches and rolls.
        rigidbody.centerOfMass = new Vector3(0, 0, 0.1f);


        // Car indices 0 to 3 map to car_Color1 to car_Color4, so the key number is one above the
        // car index; any other index keeps the current material. A missing key reads as 0.
        int currentCar_Index = PlayerPrefs.GetInt("CurrentCar");


        if (currentCar_Index == 0)
            car_Color1();
        else if (currentCar_Index == 1)
            car_Color2();
        else if (currentCar_Index == 2)
            car_Color3();
        else if (currentCar_Index == 3)
            car_Color4();


        // A saved value of 0 stops the background music and clears the shared MyCar.music flag.
        if (PlayerPrefs.GetInt("BackSound") == 0)
        {
            sound_Object.SendMessage("Stop_BackGround");
            MyCar.music = false;
        }
    }

    public virtual void Update()
    {
        // The start button sets racePressed: startText counts down three seconds, then the race
        // starts for every car.
        if (racePressed && !Go_M2)
        {
            timeCount += Time.deltaTime;
            // For example, timeCount 1.4 shows "2"; at 3 or more the race starts.
            if (timeCount < 3)
                startText.text = (3 - (int)timeCount).ToString();
            else
            {
                startText.text = "Go";
                Go_M2 = true;
                AI_Car_M2.startRace = true;
            }
        }

        // Until the start the whole second is held, as the AI scripts hold theirs; the clock then
        // counts as AI_Car_M2's does, so the two finish times compare.
        if (!Go_M2)
        {
            startTime = (int) Time.time;
            return;
        }
        if (gameFinished_M2)
            return;

        // For example, if the start came at Time.time 10.7, startTime holds 10; at Time.time 15.25
        // timeCount is 6.25, shown as "00:06:25".
        timeCount = Time.time - startTime + 1;
        min = (int) timeCount / 60;
        sec = (int) timeCount % 60;
        fraction = (int) (timeCount * 100) % 100;
        timer.text = string.Format("{0:00}:{1:00}:{2:00}", min, sec, fraction);

        // Scales the remaining z gap to the finish line by 665/4991; a gap of 2495.5 gives 332.5.
        // The value shrinks as the car nears the line.
        coveredDistance_M2 = ((finishLine.transform.position.z - transform.position.z) / 4991) * 665;

        // Front wheels at 200 rpm with a ratio of 3 give 600.
        EngineRPM = (FrontLeftWheel.rpm + FrontRightWheel.rpm) / 2 * GearRatio[CurrentGear];
        // With EngineTorque 1800, ratio 3 and share 0.5, each front wheel gets 300.
        FrontLeftWheel.motorTorque = EngineTorque / GearRatio[CurrentGear] * torqueShare;
        FrontRightWheel.motorTorque = EngineTorque / GearRatio[CurrentGear] * torqueShare;

        // Phases 0 to 2 split MinEngineRPM..MaxEngineRPM in three; phase 3 is at or above
        // MaxEngineRPM, and gearTimer marks when it began (once is cleared by each shift).
        if (EngineRPM >= MaxEngineRPM)
        {
            shiftingPhase = 3;
            if (!once)
            {
                gearTimer = Time.time;
                once = true;
            }
        }
        else
            shiftingPhase = (int) Mathf.Clamp((EngineRPM - MinEngineRPM) / (MaxEngineRPM - MinEngineRPM) * 3, 0, 2);
        gearTexture.texture = gearHud[shiftingPhase];
    }

    /// <summary>
    /// Raises the gear by one and stops at index 5. The button in OnGUI calls it only after
    /// gearShiftingPattern has scored the shift against the old gear's phase.
    /// </summary>
    public virtual void ShiftGears()
    {
        int nextGear = CurrentGear;

        if (CurrentGear < 5)
            nextGear = CurrentGear + 1;

        CurrentGear = nextGear;
    } // END OF ShiftGears()

    public virtual void OnGUI()
    {
        scale.x = Screen.width / originalWidth;
        scale.y = Screen.height / originalHeight;
        scale.z = 1;

        // The matrix is saved so it can be restored at the end, leaving other GUI scripts
        // unscaled.
        var svMat = GUI.matrix;

        GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);


        GUI.skin = gear_Skin;

        gear = CurrentGear + 1;
        // Velocity magnitude times 2.37, truncated; 20 gives 47.
        speed = (int) (rigidbody.velocity.magnitude * 2.37f);

        if (!gameFinished_M2)
        {
            if (Go_M2)
            {
                // Pausing sets timeScale to 0, which stops Time.time, so the race clock and
                // countdown freeze until Pause_Controller resumes.
                if (GUI.Button(
                            new Rect(30, 600,
                                     pause_Texture.width, pause_Texture.height),
                            pause_Texture, GUIStyle.none))
                {
                    if (PlayerPrefs.GetInt("FxSound") == 0)
                        sound_Object.SendMessage("PlayButton_Sound");

                    Pause_Controller.isPause = true;
                    sound_Object.SendMessage("Pause_Sound");
                    Time.timeScale = 0;
                }

                GUI.Label(new Rect(658, 645, 100, 50), gear.ToString());
                GUI.Label(new Rect(490, 645, 100, 50), speed.ToString());
            }

            GUI.Button(new Rect(160, 570,
                                down_Texture.width, down_Texture.height),
                       down_Texture, GUIStyle.none);

            // GUI.Button is evaluated first so the area is drawn every frame; the pause and Go_M2
            // checks only gate the action. Index 4 blocks the shift, so this button never takes
            // CurrentGear beyond 4, shown as gear 5.
            if (GUI.Button(new Rect(742, 570,
                            124, 198),
                       string.Empty) &&
                !Pause_Controller.isPause &&
                Go_M2)
            {
                if (CurrentGear != 4)
                {
                    if (PlayerPrefs.GetInt("FxSound") == 0)
                        sound_Object.SendMessage("PlayGear_Sound");

                    race = false;
                    // Shows phase 0 at once; Update replaces it from the new RPM on the next
                    // frame.
                    gearTexture.texture = gearHud[0];
                    // Scoring must come before ShiftGears so it uses the phase reached in the gear
                    // being left.
                    gearShiftingPattern();
                    ShiftGears();
                }
            } //END OF if (GUI.Button(new Rect(742, 570, 124, 198), ""))
            
            GUI.skin = race_Skin;
            if (!Go_M2 && show_Start)
            {
                // RepeatButton is true while held; clearing show_Start hides it so the start runs
                // once.
                if (GUI.RepeatButton(new Rect(scale.x + 860, scale.y + 480,
                                              142, 234),
                                     string.Empty))
                {
                    if (PlayerPrefs.GetInt("FxSound") == 0)
                    {
                        sound_Object.SendMessage("PlayRace_Sound");
                        sound_Object.SendMessage("PlayStart_Sound");
                    }

                    show_Start = false;
                    racePressed = true;

                    if (!gameRunning)
                        gameRunning = true;
                }
            }
        } // END OF if (!gameFinished)

        // The bar width is the texture width minus the remaining distance, so it grows as the car
        // approaches the line.
        if (!FinishLine_M2.display)
        {
            GUI.DrawTexture(new Rect(186, 38,
                                     position_Texture.width-coveredDistance_M2, 15),
                            position_Texture);
        }

        GUI.matrix = svMat;
    }

    public virtual void OnCollisionStay(Collision collision)
    {
        // Sets the flag when any contact belongs to one of the four wheel transforms.
        // OnCollisionExit clears it on any collision ending, wheel or not.
        foreach (var item in collision.contacts)
        {
            if (item.thisCollider.transform == frontLeftWheel)
                hasWheelContact = true;
            if (item.thisCollider.transform == frontRightWheel)
                hasWheelContact = true;
            if (item.thisCollider.transform == backLeftWheel)
                hasWheelContact = true;
            if (item.thisCollider.transform == backRightWheel)
                hasWheelContact = true;
        }
    } // END OF OnCollisionStay()

    public virtual void OnCollisionExit(Collision collisionInfo)
    {
        hasWheelContact = false;
    } // END OF OnCollisionExit()

    /// <summary>
    /// Shows the small activity indicator, yields once, then loads scene index 0.
    /// </summary>
    public virtual IEnumerator LoadFirstScene()
    {
        Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
        Handheld.StartActivityIndicator();

        yield return new WaitForSeconds(0);

        Application.LoadLevel(0);
    } //END OF LoadFirstScene()

    /// <summary>
    /// Must run through StartCoroutine. Assign stops the clock at once, Result follows 0.9 s later,
    /// the body is then frozen, and 0.7 s later the finish scene loads.
    /// </summary>
    public virtual IEnumerator StopCar()
    {
        Assign();
        yield return new WaitForSeconds(0.9f);
        Result();
        rigidbody.isKinematic = true;
        yield return new WaitForSeconds(0.7f);
        Application.LoadLevel("Game Finished");
    } //END OF StopCar()

    public virtual void Assign()
    {
        gameFinished_M2 = true;
        gearshift.text = string.Empty;
        timer.text = string.Empty;
    } //END OF function Assign()

    public virtual void Result()
    {
        // Only a strictly smaller time wins; equal times count as a loss.
        if (myFinishTime_M2 < AI_Car_M2.opponentFinishTime_M2)
        {
            win_Lose.text = "You Win";
            PlayerPrefs.SetInt("Game_Result", 1);

            // "1_Stage" is only incremented when the AI script has set advance_Next.
            if (AI_Car_M2.advance_Next)
                PlayerPrefs.SetInt("1_Stage",
                                   PlayerPrefs.GetInt("1_Stage") + 1);
        }
        else
        {
            win_Lose.text = "You Lose";
            PlayerPrefs.SetInt("Game_Result", 0);
        }
    } //END OF Result()

    public virtual void gearShiftingPattern()
    {
        // Clearing once lets the next time the RPM reaches the maximum start a fresh gearTimer.
        once = false;

        switch (shiftingPhase)
        {
            case 0:
                EngineTorque -= 300;
                gear_resultText2.text = "Very Early Shift";
                break;
            case 1:
                EngineTorque -= 100;
                gear_resultText2.text = "Early Shift";
                break;
            case 2:
                EngineTorque -= 40;
                gear_resultText2.text = "Early Shift";
                break;
            case 3:
                // Timed from the first frame at maximum RPM: a shift at gearTimer plus 0.35 s is
                // "Good Shift" and adds 15. Perfect and Good write to gear_resultText, the rest to
                // gear_resultText2.
                if (Time.time - gearTimer <= 0.3f)
                {
                    EngineTorque += 20;
                    gear_resultText.text = "Perfect Shift";
                }
                else if (Time.time - gearTimer <= 0.4f)
                {
                    EngineTorque += 15;
                    gear_resultText.text = "Good Shift";
                }
                else
                {
                    EngineTorque -= 10;
                    gear_resultText2.text = "Late Shift";
                }

                break;
            default:
                break;
        } // END OF switch

        // Each shift starts its own reset, so an earlier one can clear a newer message before its
        // 0.8 s are up.
        StartCoroutine(reset());
    } //END OF function gearShiftingPattern()

    public virtual IEnumerator reset()
    {
        yield return new WaitForSeconds(0.8f);
        gear_resultText.text = string.Empty;
        gear_resultText2.text = string.Empty;
    } //END OF reset()

    /// <summary>
    /// Kinematic bodies ignore forces, so the car stops responding to torque until MakeFast.
    /// </summary>
    public virtual void MakeSlow()
    {
        rigidbody.isKinematic = true;
    } //END OF function MakeSlow()

    public virtual void MakeFast()
    {
        rigidbody.isKinematic = false;
    } //END OF function MakeFast()

    public virtual void CameraChange()
    {
    } //END OF function CameraChange()

    /// <summary>
    /// The opponent's time is estimated from its remaining distance: timeCount 30 and
    /// AI_Car_M2.coveredDistance_M2 60 give 35, so the player wins.
    /// </summary>
    public virtual void CalculateFinishTime()
    {
        myFinishTime_M2 = timeCount;
        AI_Car_M2.opponentFinishTime_M2 = myFinishTime_M2 +
                                          (AI_Car_M2.coveredDistance_M2 / 12);
        Result();
    } //END OF CalculateFinishTime()

    /// <summary>
    /// Keeps whatever opponentFinishTime_M2 the AI script already stored.
    /// </summary>
    public virtual void CalculateFinishTime2() 
    {
        myFinishTime_M2 = timeCount;
        Result();
    } //END OF CalculateFinishTime2()

    /// <summary>
    /// An index outside 0 to 4, or an engine index outside 0 to 2 in the called method, leaves
    /// EngineTorque at 0, so the car gets no drive.
    /// </summary>
    public virtual void SetCarSpeed()
    {
        int currentCar_Index = PlayerPrefs.GetInt("CurrentCar");

        if (currentCar_Index == 0)
            CarSpeed_0();
        else if (currentCar_Index == 1)
            CarSpeed_1();
        else if (currentCar_Index == 2)
            CarSpeed_2();
        else if (currentCar_Index == 3)
            CarSpeed_3();
        else if (currentCar_Index == 4)
            CarSpeed_4();
    } //END OF SetCarSpeed()

    public virtual void CarSpeed_0()
    {
        int engine_Index = PlayerPrefs.GetInt("Car0_Engine");

        if (engine_Index == 0)
            EngineTorque = 1550;
        else if (engine_Index == 1)
            EngineTorque = 1550;
        else if (engine_Index == 2)
            EngineTorque = 1565;
    }

    public virtual void CarSpeed_1()
    {
        int engine_Index = PlayerPrefs.GetInt("Car1_Engine");

        if (engine_Index == 0)
            EngineTorque = 1800;
        else if (engine_Index == 1)
            EngineTorque = 1900;
        else if (engine_Index == 2)
            EngineTorque = 2000;
    }

    public virtual void CarSpeed_2()
    {
        int engine_Index = PlayerPrefs.GetInt("Car2_Engine");

        if (engine_Index == 0)
            EngineTorque = 3100;
        else if (engine_Index == 1)
            EngineTorque = 3150;
        else if (engine_Index == 2)
            EngineTorque = 3250;
    }

    public virtual void CarSpeed_3()
    {
        int engine_Index = PlayerPrefs.GetInt("Car3_Engine");

        if (engine_Index == 0)
            EngineTorque = 1800;
        else if (engine_Index == 1)
            EngineTorque = 1715;
        else if (engine_Index == 2)
            EngineTorque = 1800;
    }

    public virtual void CarSpeed_4()
    {
        int engine_Index = PlayerPrefs.GetInt("Car4_Engine");

        if (engine_Index == 0)
            EngineTorque = 1800;
        else if (engine_Index == 1)
            EngineTorque = 2050;
        else if (engine_Index == 2)
            EngineTorque = 2120;
    }

    /// <summary>
    /// Unity runs this coroutine form of the message; crossing "FinishLine" freezes all motion and
    /// loads the finish scene after 2 s.
    /// </summary>
    public virtual IEnumerator OnTriggerEnter(Collider trigger)
    {
        if (trigger.collider.name == "FinishLine")
        {
            rigidbody.constraints = RigidbodyConstraints.FreezeAll;
            yield return new WaitForSeconds(2f);
            Application.LoadLevel("Game Finished_Staright");
        }
    } //END OF OnTriggerEnter

    /// <summary>
    /// Colour indices 1 to 4 pick materials_List[0] to [3]; 0 or a missing key keeps the model's
    /// material.
    /// </summary>
    public virtual void car_Color1()
    {
        int color_Index = PlayerPrefs.GetInt("Car1_Color");

        if (color_Index == 1)
            body.renderer.material = materials_List[0];
        else if (color_Index == 2)
            body.renderer.material = materials_List[1];
        else if (color_Index == 3)
            body.renderer.material = materials_List[2];
        else if (color_Index == 4)
            body.renderer.material = materials_List[3];
    } //END OF car_Color1()

    public virtual void car_Color2()
    {
        int color_Index = PlayerPrefs.GetInt("Car2_Color");

        if (color_Index == 1)
            body.renderer.material = materials_List[0];
        else if (color_Index == 2)
            body.renderer.material = materials_List[1];
        else if (color_Index == 3)
            body.renderer.material = materials_List[2];
        else if (color_Index == 4)
            body.renderer.material = materials_List[3];
    }

    public virtual void car_Color3()
    {
        int color_Index = PlayerPrefs.GetInt("Car3_Color");

        if (color_Index == 1)
            body.renderer.material = materials_List[0];
        else if (color_Index == 2)
            body.renderer.material = materials_List[1];
        else if (color_Index == 3)
            body.renderer.material = materials_List[2];
        else if (color_Index == 4)
            body.renderer.material = materials_List[3];
    }

    public virtual void car_Color4()
    {
        int color_Index = PlayerPrefs.GetInt("Car4_Color");

        if (color_Index == 1)
            body.renderer.material = materials_List[0];
        else if (color_Index == 2)
            body.renderer.material = materials_List[1];
        else if (color_Index == 3)
            body.renderer.material = materials_List[2];
        else if (color_Index == 4)
            body.renderer.material = materials_List[3];
    }

    /// <summary>
    /// Only screens exactly 2048 or 480 wide change the sizes; every other width keeps the sizes
    /// set on the components.
    /// </summary>
    public virtual void setFont()
    {
        if (Screen.width == 2048)
        {
            gear_resultText.fontSize = 60;
            gear_resultText2.fontSize = 60;
            gearshift.fontSize = 60;
            win_Lose.fontSize = 120;
            timer.fontSize = 30;
        }

        if (Screen.width == 480)
        {
            timer.fontSize = 12;
            gear_resultText.fontSize = 17;
            gear_resultText2.fontSize = 17;
            gearshift.fontSize = 17;
            win_Lose.fontSize = 30;
        }
    }
}
