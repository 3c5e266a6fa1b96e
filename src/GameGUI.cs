/*
 * Draws the in-race HUD with Unity's immediate-mode GUI, laid out on a fixed 1280x800 design
 * canvas. It also runs the 3-2-1-GO start countdown, toggles pause, flags wrong-way driving and
 * plays impact sounds. Start resets the static flags and reads saved preferences to choose the
 * skybox, map, sound level and which of the single or dual mode objects is active. Update enables
 * trackInstantiation, handles the Escape key and recomputes the wrong-way flag. OnGUI then draws
 * from that state by elapsed level time, and after the countdown it sets the shared startTimer and
 * countingStatus flags.
 */
using System;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class GameGUI : MonoBehaviour
{
	/// <summary>
	/// Design resolution: OnGUI scales GUI.matrix by screen size over these values, so every Rect
	/// in this class is in 1280x800 units; for example, a 1920x1200 screen gives a scale of 1.5 on
	/// both axes.
	/// </summary>
	private float native_width = 1280;
	private float native_height = 800;

	public Texture pauseBgTexture;
	public Texture cameraTexture;

	public Texture pauseButtonTexture;
	public Texture restartButtonTexture;
	public Texture resumeButtonTexture;
	public Texture menuButtonTexture;
	public Texture nextButtonTexture;

	public Texture VRglassesTexture;
	public Texture retryButtonTexture;
	public Texture timeOutTexture;

	public Texture levelCompleteTexture;
	public Texture oneTexture;
	public Texture twoTexture;
	public Texture threeTexture;
	public Texture goTexture;
	public Texture timerTexture;

	public Texture[] mapTexture;
	public Texture wrongWayTexture;
	
	public GUIStyle pauseButtonStyle;
	public GUIStyle restartButtonStyle;
	public GUIStyle menuButtonStyle;
	public GUIStyle resumeButtonStyle;
	public GUIStyle speedStyle;
	public GUIStyle timerStyle;
	public GUIStyle kmStyle;
	
	/// <summary>
	/// These statics are shared by all instances and keep their values across scene loads, which is
	/// why Start resets them.
	/// </summary>
	[NonSerialized]
	public static bool pauseStatus;
	[NonSerialized]
	public static bool countingStatus;
	[NonSerialized]
	public static bool startTimer;

	float initialTime;
	float timerTime;

	private bool levelFailed;
	private bool levelComplete;
	
	private bool middleLine;
	private bool middleLine2;
	private bool finishLine;
	

	/// <summary>
	/// Per-digit growth counters, incremented inside the DrawTexture calls, so each countdown image
	/// enlarges by one unit per increment.
	/// </summary>
	private int oneI;
	private int secondI;
	private int thirdI;
	private int goI;

	/// <summary>
	/// ChangeCamera and ChangeCamera1 index entries 0 to 5, so the array needs at least six
	/// cameras.
	/// </summary>
	public GameObject[] cameraArray;
	private int currentCamera;
	private float fraction;
	private float seconds;
	int[] lapTimes;
	float pointerX,pointerY;

	int collectPoint;

	Texture mapIndex;
	public Material[] skyBoxArray;
	public AudioClip takeCheckPoint;
	public AudioClip countdownAudio;
	public AudioClip countingAudio;
	public AudioSource myAudioSource;
	bool playCountDownStatus;
	bool playCountingStatus;

	int score;
	int bestScore;
	int levelscrossed;
	public bool afterGameOverAdds;

	public GUISkin score_skin, menu_skin;

	[NonSerialized]
	public static bool gameoverStatus;
	[NonSerialized]
	public static bool frontCamOn;
	[NonSerialized]
	public static bool TopCamOn;

	public AudioClip woodSound;
	public AudioClip drumSound;
	public AudioClip poleSound;
	public AudioClip tireSound;
	public AudioClip barrierSound;


	public Transform Cube;

	bool isWronWay;

	public GameObject DualMode;
	public GameObject SingleMode;
	
	public GameGUI ()
	{
		native_width = 1280;
		native_height = 800;
	}

	// ************** UPDATE **************

	public void Awake()
	{
		// A soundStatus of 0 means sound on and 1 means muted; any other value leaves the volume
		// unchanged.
		if(PlayerPrefs.GetInt("soundStatus") == 0)
			AudioListener.volume =  1.0F;
		else if(PlayerPrefs.GetInt("soundStatus") == 1)
			AudioListener.volume = 0.0F;
	}

	public void Start ()
	{
		score = 0;
		levelscrossed = 0;

		bestScore = PlayerPrefs.GetInt("bestScore");
		
		pauseStatus = false;
		gameoverStatus = false;
		playCountDownStatus = false;
		playCountingStatus = true;

		
		currentCamera = 0;

		// Sized from the real screen width; a 1280-pixel screen gives 64 for speed and timer text
		// and 32 for the km text.
		speedStyle.fontSize = (int)( Screen.width * 0.05f);
		timerStyle.fontSize = (int)( Screen.width * 0.05f);
		kmStyle.fontSize = (int)( Screen.width * 0.025f);

		countingStatus = false;
		startTimer = false;

		startTimer = false;
		timerTime = 0f;

				this.finishLine = false;
				this.middleLine = false;
				this.middleLine2 = false;
	
				this.oneI = 0;
				this.secondI = 0;
				this.thirdI = 0;
				this.goI = 0;

				// 1% of the screen width from the left and 167 pixels above the bottom edge.
				this.pointerX = Screen.width * 0.01f;
				this.pointerY = Screen.height - 167;


		this.lapTimes = new int[3];
		this.lapTimes[0] = 60;
		this.lapTimes[1] = 55;
		this.lapTimes[2] = 60;

		Time.timeScale = 1;

		isWronWay = false;

		// currentTrack (default 0) indexes both skyBoxArray and mapTexture, so each array needs an
		// entry for every track index.
		RenderSettings.skybox = this.skyBoxArray[PlayerPrefs.GetInt("currentTrack", 0)];
		mapIndex = mapTexture[PlayerPrefs.GetInt("currentTrack", 0)];

		frontCamOn = false;
		TopCamOn = false;
		// A value of -1 is SleepTimeout.NeverSleep, which keeps the display awake during the race.
		Screen.sleepTimeout = -1;
		if(PlayerPrefs.GetInt("soundStatus") == 0)
			AudioListener.volume =  1.0F;
		else if(PlayerPrefs.GetInt("soundStatus") == 1)
			AudioListener.volume = 0.0F;

		// The stored string must equal "True" exactly; anything else, including a missing key,
		// selects single mode.
		if(PlayerPrefs.GetString("DualOn") == "True")
		{
			DualMode.SetActive(true);
			SingleMode.SetActive(false);
		}
		else
		{
			SingleMode.SetActive(true);
			DualMode.SetActive(false);
		}

		AdsManager.SharedObject().HideBanner();
	}

	public void Update ()
	{
		// This requires a trackInstantiation component on the same object, and it is re-enabled
		// every frame after the first second.
		if(Time.timeSinceLevelLoad > 1)
		{
		((trackInstantiation)transform.GetComponent (typeof(trackInstantiation))).enabled = true;
		}

		// Escape is ignored for the first 6 seconds so that the 4-second countdown cannot be
		// paused.
		if( Input.GetKeyDown(KeyCode.Escape) && Time.timeSinceLevelLoad > 6)
		{
			
			pauseStatus = !pauseStatus;
			if( pauseStatus )
			{
				// A timeScale of 0 freezes time-based motion, and the listener is muted; on
				// resume, the volume comes back only when soundStatus is 0.
				Time.timeScale = 0f;
				AudioListener.volume = 0.0F;
				AdsManager.SharedObject().ShowBanner();
			}
				
			else
			{
				Time.timeScale = 1;
				if(PlayerPrefs.GetInt("soundStatus") == 0)
					AudioListener.volume = 1f;
				AdsManager.SharedObject().HideBanner();
			}
		}

		// Yaw strictly between 90 and 300 degrees counts as wrong way; for example, 180 is flagged
		// while 45 or 330 is not.
		if( transform.eulerAngles.y > 90 && transform.eulerAngles.y < 300)
		{
			isWronWay = true;
		}
		else
		{
			isWronWay = false;
		}
	}

	// ************** GUI **************

	public void OnGUI ()
	{
		// Each axis is scaled independently, so the aspect ratio of the design layout is not
		// preserved.
		float rx = Screen.width / native_width;
		float ry = Screen.height / native_height;		
		GUI.matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity, new Vector3(rx, ry, 1));

		if ( pauseStatus == false )
		{
			if(countingStatus == false)
			{
				// playCountingStatus starts true in Start, so the counting clip plays once per
				// level.
				if(playCountingStatus && !pauseStatus){
					myAudioSource.PlayOneShot(countingAudio);
        			playCountingStatus = false;
				}
				// Each window has strict bounds, so a frame landing exactly on a whole second
				// draws nothing.
				if(Time.timeSinceLevelLoad > 0 && Time.timeSinceLevelLoad < 1)
				{
					if(PlayerPrefs.GetString("DualOn") == "True")
					{
						// The image grows about its centre: x and y shift back by half the counter
						// (integer division) while width and height grow by the counter. With oneI
						// at 10, x is 832-5=827 and the width is 128+10=138. The counter then
						// advances, twice per frame in dual mode.
						GUI.DrawTexture(new Rect(native_width * 0.650f - this.oneI / 2, native_height * 0.400f - this.oneI / 2, native_width * 0.1f + this.oneI, native_height * 0.1f + this.oneI++), this.threeTexture);
						GUI.DrawTexture(new Rect(native_width * 0.250f - this.oneI / 2, native_height * 0.400f - this.oneI / 2, native_width * 0.1f + this.oneI, native_height * 0.1f + this.oneI++), this.threeTexture);
					}
					else
					{
						// Single mode draws one centred copy at x 576 and y 320, at 128 by 80
						// before growth.
						GUI.DrawTexture(new Rect(native_width * 0.450f - this.oneI / 2, native_height * 0.400f - this.oneI / 2, native_width * 0.1f + this.oneI, native_height * 0.1f + this.oneI++), this.threeTexture);
					}
				}
				else if(Time.timeSinceLevelLoad > 1 && Time.timeSinceLevelLoad < 2)
				{
					if(PlayerPrefs.GetString("DualOn") == "True")
					{
						GUI.DrawTexture(new Rect(native_width * 0.650f - this.secondI / 2, native_height * 0.400f - this.secondI / 2, native_width * 0.1f + this.secondI, native_height * 0.1f + this.secondI++), this.twoTexture);
						GUI.DrawTexture(new Rect(native_width * 0.250f - this.secondI / 2, native_height * 0.400f - this.secondI / 2, native_width * 0.1f + this.secondI, native_height * 0.1f + this.secondI++), this.twoTexture);
					}
					else
					{
						GUI.DrawTexture(new Rect(native_width * 0.450f - this.secondI / 2, native_height * 0.400f - this.secondI / 2, native_width * 0.1f + this.secondI, native_height * 0.1f + this.secondI++), this.twoTexture);
					}
				}
				else if(Time.timeSinceLevelLoad > 2 && Time.timeSinceLevelLoad < 3)
				{
					if(PlayerPrefs.GetString("DualOn") == "True")
					{
						GUI.DrawTexture(new Rect(native_width * 0.650f - this.thirdI / 2, native_height * 0.400f - this.thirdI / 2, native_width * 0.1f + this.thirdI, native_height * 0.1f + this.thirdI++), this.oneTexture);
						GUI.DrawTexture(new Rect(native_width * 0.250f - this.thirdI / 2, native_height * 0.400f - this.thirdI / 2, native_width * 0.1f + this.thirdI, native_height * 0.1f + this.thirdI++), this.oneTexture);
					}
					else
					{
						GUI.DrawTexture(new Rect(native_width * 0.450f - this.thirdI / 2, native_height * 0.400f - this.thirdI / 2, native_width * 0.1f + this.thirdI, native_height * 0.1f + this.thirdI++), this.oneTexture);
					}
				}
				else if( Time.timeSinceLevelLoad > 3 && Time.timeSinceLevelLoad < 4)
				{
					if(PlayerPrefs.GetString("DualOn") == "True")
					{
						GUI.DrawTexture(new Rect(native_width * 0.650f - this.goI / 2, native_height * 0.400f - this.goI / 2, native_width * 0.1f + this.goI, native_height * 0.1f + this.goI++), this.goTexture);
						GUI.DrawTexture(new Rect(native_width * 0.250f - this.goI / 2, native_height * 0.400f - this.goI / 2, native_width * 0.1f + this.goI, native_height * 0.1f + this.goI++), this.goTexture);
					}
					else
					{
						GUI.DrawTexture(new Rect(native_width * 0.450f - this.goI / 2, native_height * 0.400f - this.goI / 2, native_width * 0.1f + this.goI, native_height * 0.1f + this.goI++), this.goTexture);
					}
				}
				else if(Time.timeSinceLevelLoad > 4 && Time.timeSinceLevelLoad < 5)
				{
					// On the first frame after 4 seconds, this records the race start time and
					// sets countingStatus, which skips the whole countdown branch on later frames.
					startTimer = true;
					initialTime = Time.timeSinceLevelLoad;
					countingStatus = true;
				}
			}
			if(isWronWay)
			{
				// The banner is 384 units wide with height 384*90/740, about 46.7, and one copy is
				// drawn in each half of the screen.
				GUI.DrawTexture(new Rect(native_width * 0.100f, native_height * 0.450f, native_width * 0.300f, native_width * 0.300f * 90 / 740), this.wrongWayTexture);

				GUI.DrawTexture(new Rect(native_width * 0.600f, native_height * 0.450f, native_width * 0.300f, native_width * 0.300f * 90 / 740), this.wrongWayTexture);
			}
		}
		else
			DrawPause ();
	}

	

	public void OnCollisionEnter(Collision other)
	{
		// Obstacles carry the "Finish" tag, and the object's name picks the clip: the oil drum,
		// the tire, or the barrier sound for every other name.
		if(other.gameObject.tag == "Finish" && other.gameObject.name != "Wooden_Pallet" && other.gameObject.name != "StreetLightAndTrafficSignal")
		{
			if(other.gameObject.name == "Oil_Drum")
				audio.PlayOneShot(drumSound);
			else if(other.gameObject.name == "Tire 2")
				audio.PlayOneShot(tireSound);
			else
				audio.PlayOneShot(barrierSound);
		}
		else if(other.gameObject.tag == "Finish")
		{
			// Only Wooden_Pallet and StreetLightAndTrafficSignal reach this branch, because the
			// first branch takes every other Finish object; the streetlight plays the pole sound
			// and the pallet plays the wood sound.
			if(other.gameObject.name == "Wooden_Pallet" || other.gameObject.name == "StreetLightAndTrafficSignal" || other.gameObject.name == "Road Close Sign" || other.gameObject.name == "blocker")
			if(other.gameObject.name == "StreetLightAndTrafficSignal")
				audio.PlayOneShot(poleSound);
			else
				audio.PlayOneShot(woodSound);
		}
	}

	/// <summary>
	/// Returns from the front view: cameras 0 and 1 are shown, and 2 and 3 are hidden.
	/// </summary>
	public void ChangeCamera ()
	{
		frontCamOn = false;
		cameraArray[0].SetActive(true);
		cameraArray[1].SetActive(true);
		cameraArray[2].SetActive(false);
		cameraArray[3].SetActive(false);
	}

	/// <summary>
	/// Returns from the top view: cameras 4 and 5 are hidden, and 0 and 1 are shown.
	/// </summary>
	public void ChangeCamera1 ()
	{
		TopCamOn = false;
		cameraArray[4].SetActive(false);
		cameraArray[5].SetActive(false);
		cameraArray[0].SetActive(true);
		cameraArray[1].SetActive(true);
	}
	
	/// <summary>
	/// Drawn inside OnGUI's scaled matrix, so the coordinates are design units. The three buttons
	/// use menu_skin.customStyles 6, 7 and 8, which must exist.
	/// </summary>
	public void DrawPause ()
	{	
		GUI.DrawTexture(new Rect(0,207,native_width,386), this.pauseBgTexture);
		// Resume mirrors the Escape path: it clears pause, restores the time scale and restores
		// the volume only when soundStatus is 0.
		if( GUI.Button ( new Rect(337, 420, 135, 137), string.Empty, menu_skin.customStyles[6] ))
		{
			if(PlayerPrefs.GetInt("soundStatus") == 0)
				AudioListener.volume = 1f;
			pauseStatus = false;
			Time.timeScale = 1;
			AdsManager.SharedObject().HideBanner();
		}
		if( GUI.Button ( new Rect(572, 420, 135, 137),string.Empty, menu_skin.customStyles[7]))
		{
			// Loads build scene index 1, while the last button loads scene index 0.
			Application.LoadLevel( 1 );
			AdsManager.SharedObject().HideBanner();
		}
		if( GUI.Button ( new Rect (807, 420, 135, 137), string.Empty, menu_skin.customStyles[8]))
		{
			AdsManager.SharedObject().HideBanner();
			Application.LoadLevel( 0 );
		}
	}
	
	/// <summary>
	/// Starts the large Android activity indicator and yields once; nothing here stops the
	/// indicator.
	/// </summary>
	public IEnumerator Load ()
	{
		Handheld.SetActivityIndicatorStyle( AndroidActivityIndicatorStyle.Large );
		Handheld.StartActivityIndicator();
		yield return new WaitForSeconds( 0f );
	}
	
	public void Main ()
	{
	}
}
