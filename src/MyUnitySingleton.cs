/*
 * Keeps one audio object alive across scene loads and plays the game's music and effects. Awake
 * keeps the first instance and destroys the whole GameObject of any later copy. Start then adds
 * six AudioSources to the surviving object, one per clip. Other scripts find it with
 * FindObjectOfType and often call its methods by name through SendMessage, so those names must
 * stay as they are.
 */
using System;
using UnityEngine;
using System.Collections;
[Serializable]
public class MyUnitySingleton : MonoBehaviour
{
	[NonSerialized]
	static MyUnitySingleton instance;
	public 	AudioClip backGround_Music;
	public 	AudioClip button_Sound;
	public 	AudioClip raceBtn_Sound;
	public 	AudioClip gearShift_Sound;	
	public 	AudioClip race_Sound;
	public 	AudioClip start_Sound;
	AudioSource backGround;
	AudioSource button;
	AudioSource race;
	AudioSource gear;	
	AudioSource carSound;
	AudioSource carStart_Sound;
	public static MyUnitySingleton GetInstance() {
		return  instance;
	}
	public virtual void  Awake (){
		if ( instance != null && instance != this)
		{
			Destroy( this.gameObject );			
		}
		else
		{
			instance = this;
			DontDestroyOnLoad(this.gameObject);
		}
	}
	public virtual void  Start (){
		Set_BackGround();
		Set_Audio();		
	}
	public virtual void Set_BackGround(){
		// The source is added at runtime, so its settings come only from these lines.
		backGround= gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		backGround.loop=true;
		backGround.clip= backGround_Music;
		backGround.volume=0.5f;
		// BackSound 0, which an unset key also reads as, means music is on.
		if(PlayerPrefs.GetInt("BackSound")==0)		
			backGround.Play();
	}
	public virtual void Stop_Background(){
		backGround.Stop();
	}
	public virtual void Play_BackGround(){
		backGround.Play();
	}
	public virtual void  Set_Audio (){
		button = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;	
		button.loop=false;
		button.clip= button_Sound;	
		button.volume=1;
		
		race= gameObject.AddComponent(typeof(AudioSource)) as AudioSource;	
		race.loop=false;
		race.clip= raceBtn_Sound;
		race.volume=1;

		gear= gameObject.AddComponent(typeof(AudioSource)) as AudioSource;	
		gear.loop=false;
		gear.clip= gearShift_Sound;	
		gear.volume=0.5f;
		
		// Looping engine sound, started and stopped by PlayCar_Sound and StopCar_Sound.
		carSound= gameObject.AddComponent(typeof(AudioSource)) as AudioSource;	
		carSound.loop=true;
		carSound.clip= race_Sound;	
		carSound.volume=0.7f;
		
		carStart_Sound= gameObject.AddComponent(typeof(AudioSource)) as AudioSource;	
		carStart_Sound.loop=false;
		carStart_Sound.clip= start_Sound;	
		carStart_Sound.volume=0.5f;
		
	}
	public virtual void  PlayButton_Sound(){
		button.Play();
	}
	public virtual void  PlayRace_Sound(){
		race.Play();
	}
	public virtual void  PlayGear_Sound(){
		gear.Play();
	}
	public virtual void Stop_BackGround(){
		backGround.Stop();
	}
	public virtual void Play_BackGround2(){
		backGround.Play();	
		// Also sets the static MyCar.music flag to true, which Play_BackGround does not.
		MyCar.music=true;
	}
	public virtual void  PlayCar_Sound(){
		carSound.Play();
	}
	public virtual void  StopCar_Sound(){
		carSound.Stop();
	}

	public virtual void  Pause_Sound(){
		// AudioListener.pause pauses every playing source in the scene, not only the ones on this
		// object.
		AudioListener.pause=true;
	}
	public virtual void  Resume_Sound(){
		AudioListener.pause=false;
	}
	/// <summary>
	/// Must be started with StartCoroutine; the start clip plays 1.2 seconds later.
	/// </summary>
	public virtual IEnumerator  PlayStart_Sound(){
		yield return new WaitForSeconds(1.2f);
		carStart_Sound.Play();
	}
	public virtual void  StopStart_Sound(){
		carStart_Sound.Stop();
	}
	public virtual void  OnActive (){
		// Re-applies the global audio pause when this runs while Pause_Controller.isPause is set.
		if(Pause_Controller.isPause)
		{
			AudioListener.pause=true;
		}
	}
}
