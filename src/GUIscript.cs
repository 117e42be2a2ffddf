/*
 * Runs the game's on-screen interface with Unity's immediate-mode GUI: the score and coin
 * counters, the pause and quit prompts, settings, car choice, the end-of-run panel with its prize
 * and reward-video offers, and a one-time promo overlay. Start restores PlayerPrefs state (coins,
 * best score, mute, quality and the free-coin timer) and sizes fonts from the screen height.
 * Update handles the Escape key and the slide animations, and OnGUI draws whichever panels the
 * boolean flags select. Flags such as start, chooseCar, settings, pause, sure, winPrice and af are
 * shared by these methods and by other scripts, and most panels test several of them at once.
 * Coins are kept twice, in the money field and in the stored "money" value, and each path updates
 * them separately.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections;
using System;

public class GUIscript : MonoBehaviour {
	public GUIStyle styleTransGrey;
	public GUIStyle stylePromoAd;
	public GUIStyle styleYes;
	public GUIStyle styleNo;

	public Transform startGPGS;
	public string url = string.Empty;
	
	public Texture2D orangeBtn;
	public Texture2D blueBtn;

	/// <summary>
	/// Holds "in" or "out" and picks which end value Update eases target toward while moveGui is
	/// set.
	/// </summary>
	private string moveDir = "out";
	private string plusMin;
	
	private bool moveGui;
	public bool af;

	/// <summary>
	/// Horizontal pixel offset of the two title boxes; OnGUI adds it to one box and subtracts it
	/// from the other, so they slide in opposite directions.
	/// </summary>
	private float target;
	/// <summary>
	/// Vertical slide offset of the end-of-run panel, eased from 0 toward -Y/10 while af is set.
	/// </summary>
	private float bottemButtons;
	
	/// <summary>
	/// Screen width and height in pixels, read once in Start; every Rect in OnGUI is built from
	/// these two values.
	/// </summary>
	private int X;
	private int Y;
	private int minder2;
	/// <summary>
	/// Coins still left for adCoin to count up into the money field, one per tick.
	/// </summary>
	private int counter = 50;
	
	private bool start;
	private bool chooseCar;
	private bool showMinus;
	public bool winPrice;
	public bool nieuw;
	public bool helaas;
	private bool settings;
	private bool hideWinPriceButton;
	private bool hideWinPriceButton2;
	public bool hideChooseCarButton;
	public bool hideScore;
	
	public Texture2D RenderResult;
	
	public string carName;
	
	public int score;
	public int bestScore;
	public int money;
	
	public Camera shareCam;
	
	public Transform camm;
	public Transform chooseCarCam;
	
	public Transform chooseCarManager;
	public Transform winPriceManager;
	
	public Transform mainCar;
	
	public Transform winPriceObject;
	public Texture2D bluePrize;
	public Texture2D orangePrize;
	
	public Texture2D blueCar;
	public Texture2D orangeCar;
	
	public Texture2D blueVideo;
	public Texture2D orangeVideo;

	private bool afSound; 
	
	/// <summary>
	/// Stays true until a reward video pays out; after that, OnGUI draws the "coins earned" line in
	/// the row where the video offer was.
	/// </summary>
	private bool canShow = true;
	private bool amazon;

	private bool quality;
	private bool mute;
	
	/// <summary>
	/// Set once a video is requested, which removes the offer for the rest of the scene whether or
	/// not the video pays.
	/// </summary>
	private bool notShown;
	
	private string achievementid1 = "YOUR_ACHIEVEMENT_ID_1";
	private string achievementid2 = "YOUR_ACHIEVEMENT_ID_2";
	private string achievementid3 = "YOUR_ACHIEVEMENT_ID_3";
	private string achievementid4 = "YOUR_ACHIEVEMENT_ID_4";
	private string achievementid5 = "YOUR_ACHIEVEMENT_ID_5";
	
	private string leaderboardid = "YOUR_LEADERBOARD_ID";

	public Transform adCoinSound;
	public Transform btnBeep;
	public Transform btnPrize;
	public Transform btnCoins;
	public Transform soundAf;
	public Transform machineSound;

	public GUIStyle styleShadowBtn;
	public GUIStyle styleMuteBtn;
	public GUIStyle styleBack;
	public GUIStyle styleGrey;
	public GUIStyle styleAccelerate;
	public GUIStyle styleEarned;
	public GUIStyle styleScoreFinal;
	public GUIStyle styleScoreFinal2;
	public GUIStyle styleMoney;
	public GUIStyle styleCoinsToGo;
	public GUIStyle styleVideo;
	public GUIStyle styleGreyBox;
	public GUIStyle stylePrize;
	public GUIStyle styleCoin;
	public GUIStyle styleSet;
	public GUIStyle styleCar;
	public GUIStyle styleRE;
	public GUIStyle styleSHARE;
	public GUIStyle styleLEA;
	public GUIStyle styleText1;
	public GUIStyle styleText2;
	public GUIStyle styleScore;
	public GUIStyle styleScoreS;
	public GUIStyle styleScore2;
	public GUIStyle styleScoreS2;
	public GUIStyle styleScore3;
	public GUIStyle styleCarName;
	public GUIStyle styleMinus;
	public GUIStyle styleEmpty;
	
	public Transform admob;
	private bool pause;
	private bool sure;
	private bool promoAd;

	/// <summary>
	/// The last reward amount, shown in the "coins earned" line.
	/// </summary>
	private int hoeveelCoins;
	private int timeleftHour;
	private int timeleftMinute;
	private string timeleftMin;
	
	private DateTime currentDate;
	private DateTime oldDate;

	/// <summary>
	/// Restores the saved state and settings, starts the SDKs and the sign-in, and sizes the fonts;
	/// the free-coin timer is worked out before the coins are loaded, so a grant made here is
	/// already in the "money" value read below.
	/// </summary>
	void Start () {

		
		if(GameObject.FindGameObjectWithTag ("admob"))
			admob = GameObject.FindGameObjectWithTag ("admob").transform;
		
		// On the very first launch the current time is stored as the start of the free-coin timer.
		if(PlayerPrefs.GetInt ("firstPlay") == 0)
		{
			PlayerPrefs.SetString("sysString", System.DateTime.Now.ToBinary().ToString());
			PlayerPrefs.SetInt("firstPlay", 1);	
		}
		
		
		
		currentDate = System.DateTime.Now;
		
		// On a first launch the block above has just stored the time, so the difference is close
		// to zero and the offer reads 4#59.
		if(PlayerPrefs.GetInt ("firstPlay") == 1)
		{
			long temp = Convert.ToInt64(PlayerPrefs.GetString("sysString"));
			
			DateTime oldDate = DateTime.FromBinary(temp);
			print("oldDate: "+oldDate);
			
			// Difference in days, hours, and minutes. 
			TimeSpan difference = currentDate.Subtract(oldDate);
			print ("Difference: "+difference); 
			// The hours left come from the whole time passed, so a day or more counts in full.
			// Example: 1 day 2 h 10 min since the stored time gives 4-26 = -22 hours left.
			timeleftHour = 4-(int)difference.TotalHours;
			// difference.Minutes runs from 0 to 59, so this count runs from 59 down to 0; for
			// example, 3 h 20 min gives 4-3=1 hours and 60-21=39 minutes, which OnGUI shows as
			// 1#39.
			timeleftMinute = 60-(difference.Minutes + 1);

			// The grant fires once five whole hours have passed: at 4 h 59 min TotalHours
			// truncates to 4 and the hour count is 0, while at 5 h it becomes -1.
			if(timeleftHour <= 0 && timeleftMinute < 0 || timeleftHour < 0)
			{
				PlayerPrefs.SetInt ("timer", 0);
				
				// After a grant the offer text starts again at 5#00.
				timeleftHour = 5;
				timeleftMinute = 0;
				
				money = money+200;
				PlayerPrefs.SetInt ("money", PlayerPrefs.GetInt ("money")+300);
				// The grant's time is stored, as on the first launch, so the timer starts again.
				PlayerPrefs.SetString("sysString", System.DateTime.Now.ToBinary().ToString());

			}
			
			
			// Pads the minutes to two digits, so 7 becomes "07".
			if(timeleftMinute < 10) timeleftMin ="0"+timeleftMinute.ToString("F0");
			else timeleftMin = timeleftMinute.ToString("F0");
		}
			
			
		
		// The second argument of Unity Ads' Initialize is test mode, turned off here.
		Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
		AdColony.Configure("1.0", "YOUR_ADCOLONY_APP_ID", new string[]{"YOUR_ADCOLONY_ZONE_ID"});
		
		// A copy of startGPGS is made only when no object tagged startGpgs exists, so a scene
		// reload by RestartLevel adds no second copy, provided the prefab carries that tag.
		if(!GameObject.FindGameObjectWithTag ("startGpgs"))
			Instantiate(startGPGS);
			
		
		if(!GPGSUnityPlugin.IsSignedIn())
		{
			GPGSUnityPlugin.StartConnections();
		}
		
		
		

		
		
		// A one-time starter grant of 300 coins with its own flag, separate from the timer's
		// firstPlay flag.
		if(PlayerPrefs.GetInt ("first2") == 0)
		{
			PlayerPrefs.SetInt ("money", PlayerPrefs.GetInt ("money")+300);			
			PlayerPrefs.SetInt ("first2", 1);
		}
		
		
            
		if(PlayerPrefs.GetInt ("mute") == 0) 
		{
			styleMuteBtn.normal.background = blueBtn;
			AudioListener.volume = 1;
		}
		else 
		{
			styleMuteBtn.normal.background = orangeBtn;
			AudioListener.volume = 0;
		}
		
		// IncreaseLevel and DecreaseLevel step one level from the current one, so the resulting
		// level depends on the level the app started at.
		if(PlayerPrefs.GetInt ("quality") == 0) 
		{
			styleShadowBtn.normal.background = blueBtn;
			QualitySettings.DecreaseLevel();
		}
		else 
		{
			styleShadowBtn.normal.background = orangeBtn;
			QualitySettings.IncreaseLevel();
		}

		
	
		
		X = Screen.width;
		Y = Screen.height;
	
		money = PlayerPrefs.GetInt ("money");
		bestScore = PlayerPrefs.GetInt ("best");
		
		
		// Integer division by the screen height; for example, Y=1080 gives 27 for Y/40, 43 for
		// Y/25 and 135 for Y/8.
		styleAccelerate.fontSize = Y/40;
		styleShadowBtn.fontSize = Y/40;
		styleScore.fontSize = Y/25;
		styleScoreS.fontSize = Y/25;
		styleScore2.fontSize = Y/25;
		styleScoreS2.fontSize = Y/25;
		styleCarName.fontSize = Y/30;
		styleMinus.fontSize = Y/25;
		styleScore3.fontSize = Y/27;
		styleGreyBox.fontSize = Y/35;
		styleEarned.fontSize = Y/35;
		styleCoinsToGo.fontSize = Y/35;
		styleScoreFinal.fontSize = Y/8;
		styleScoreFinal2.fontSize = Y/8;

		// Starts the blink cycle; flashOn and flashOff then keep rescheduling each other every 0.5
		// s.
		flashOn();
		
		
			
		// The promo overlay shows once each time another script sets stylePromo to 1, because the
		// flag is cleared here.
		if(PlayerPrefs.GetInt ("stylePromo") == 1)
		{
			promoAd = true;
			PlayerPrefs.SetInt ("stylePromo", 0);
		}
	}
	
	void serviceNotReadyHandler(string error)
	{
		Debug.Log("Service is not ready");
	}
	
	void serviceReadyHandler()
	{
		Debug.Log("Service is ready");
	}
	
	
	/// <summary>
	/// Handles the Escape key, keeps the score from staying negative, eases the title offset and,
	/// once af is set, runs the end-of-run steps a single time and slides the end panel.
	/// </summary>
	void Update(){
		
		// Check if Back was pressed this frame
	 	if (Input.GetKeyDown(KeyCode.Escape))
 		{	
			// At the menu, and when af is set outside settings, Escape opens or closes the quit
			// prompt.
			if(!start && !chooseCar && !settings)
				sure = !sure;
			
			if(af && !settings)
				sure = !sure;
			
			if(settings) 
				settings = false;
				
			// During a run Escape pauses by setting timeScale to 0; Time.deltaTime is then 0, so
			// the eased offsets below stop moving until play resumes.
			if(start && !af)
			{ 
				pause = !pause;
				
				if(pause)
				{
					Time.timeScale = 0;
				}
				else
				{
					Time.timeScale = 1;
				}
			}
				
			if(settings)
			{
				settings = false;
				pause = false;
				Time.timeScale = 1;
			}	
				
			// Leaving car choice with Escape plays the beep and reloads the scene, the same as the
			// on-screen button.
			if(chooseCar)
			{
				btnBeep.audio.Play();
				chooseCar = false;
				af = false;
				start = true;
				hideScore = true;
				StartCoroutine(RestartLevel());
			}
				
			
		}
		
		// minusScore can push the score below zero, and it is set back to 0 before the next frame
		// is drawn.
		if(score <0)
		{
			score = 0;
		}
		
		// Eases target a fraction 7·dt (in) or 2·dt (out) of the remaining gap each frame; at 60
		// fps moving in closes about 12% of the gap per frame.
		if(moveGui)
		{
			if(moveDir == "in")
			{
				target = Mathf.Lerp(target, 0, Time.deltaTime*7); 
			}
			
			if(moveDir == "out")
			{
				target = Mathf.Lerp(target, X, Time.deltaTime*2);
			}
		}
		
		
		if(af)
		{
			// afSound limits these steps to once per scene, since a scene reload resets the field.
			if(!afSound)
			{
				soundAf.gameObject.audio.Play();
				afSound = true;
				
				// The leaderboard gets the larger of the current score and the saved best.
				if(score > bestScore)
				{
					GPGSUnityPlugin.SubmitScoreImmediate(leaderboardid, score);
					
				}
				
				else
				{
					GPGSUnityPlugin.SubmitScoreImmediate(leaderboardid, bestScore);
				}
				
				// The stored "ads" count goes up on each of the first four end-of-run panels (0 to
				// 4); from the fifth on, an ad is shown every time, since nothing here lowers the
				// count.
				if(PlayerPrefs.GetInt ("ads") >3)
				{
					admob.GetComponent<admobScript>().showAd();	
				}
				else
				{
					PlayerPrefs.SetInt ("ads", PlayerPrefs.GetInt ("ads")+1);
				}
					
				
				// The share picture is captured one second after the end-of-run steps start.
				Invoke ("makeShareImg", 1f );
			}
				
			// Eases toward -Y/10; with Y=1000 the bottom buttons at Y+bottemButtons rise from 1000
			// to 900.
			bottemButtons = Mathf.Lerp (bottemButtons, -Y/10, Time.deltaTime*8);
		}	
			
	}
	
	void submitScoreSucceeded (string leaderboardId)
	{
	
	}
	
	void submitScoreFailed (string leaderboardId, string error)
	{

	}
	
	
	/// <summary>
	/// StartCoroutine runs GrabPhoto up to its first yield before returning, so the camera is
	/// disabled again before the capture; GrabPhoto calls Render on the camera itself.
	/// </summary>
	void makeShareImg(){
		
		
		shareCam.enabled = true;
		StartCoroutine (GrabPhoto()); 
        shareCam.enabled = false;
	}
	
	/// <summary>
	/// Sets the bright half of the blink: the end panel's texts and buttons when af is set,
	/// otherwise the car button while at the menu; flashOff sets the other half.
	/// </summary>
	void flashOn(){
		if(af)
		{
			styleCoinsToGo.normal.textColor = Color.black;
			styleEarned.normal.textColor = Color.black;
			styleVideo.normal.background = orangeVideo;
			stylePrize.normal.background = orangePrize;
		}
		else if(!start)
		{
			styleCar.normal.background = blueCar;
		}
			
		
		Invoke ("flashOff", 0.5f);
	}
	
	void flashOff(){
		
		if(af)
		{
			styleCoinsToGo.normal.textColor = Color.yellow;
			styleEarned.normal.textColor = Color.yellow;
			styleVideo.normal.background = blueVideo;
			stylePrize.normal.background = bluePrize;
		}
		else if(!start)
		{
			styleCar.normal.background = orangeCar;
		}
		
	
		Invoke ("flashOn", 0.5f);
	}
	
	/// <summary>
	/// Puts target at -X, so one title box starts a screen-width to the left and the other a
	/// screen-width to the right, and Update then eases both to centre within the 3 s window.
	/// </summary>
	void moveIn(){
		moveDir = "in";
		moveGui = true;
		
		Invoke ("moveFalse", 3f);
		target = -X;	
	}
	
	/// <summary>
	/// Marks the run as started and lets Update ease the title boxes off-screen toward X for 3 s.
	/// </summary>
	public void moveOut(){
		start = true;
		moveDir = "out";
		moveGui = true;
		
		Invoke ("moveFalse", 3f);
	}
	
	void moveFalse(){
		moveGui = false;
	}
	
	/// <summary>
	/// Slides the titles in, starts the camera fade and reloads the current scene after the length
	/// of time BeginFade returns.
	/// </summary>
	IEnumerator RestartLevel () {
		moveIn();
		float fadeTime = camm.GetComponent<moveCam>().BeginFade(1) ;
		yield return new WaitForSeconds (fadeTime);
		Application.LoadLevel(Application.loadedLevel);
	}
	
	
	/// <summary>
	/// Copies the share camera's render texture into a new Texture2D kept in RenderResult.
	/// </summary>
	IEnumerator GrabPhoto()
    {
        // ReadPixels copies from the active render texture, and the code waits until the end of
        // the frame before the copy.
        yield return new WaitForEndOfFrame();
        RenderTexture currentRT = RenderTexture.active;
        RenderTexture.active = shareCam.targetTexture;
        // Render the camera's view.
   	 	shareCam.Render();
        Texture2D image = new Texture2D(shareCam.targetTexture.width, shareCam.targetTexture.height);
        image.ReadPixels(new Rect(0,0,shareCam.targetTexture.width, shareCam.targetTexture.height), 0,0);
        image.Apply();
        // The render texture that was active before is put back so other rendering is left as it
        // was.
        RenderTexture.active = currentRT;
		
	   RenderResult = image;
    }
	
	
	/// <summary>
	/// Runs on every GUI event, so it can run several times per frame; the flags alone decide which
	/// panels are drawn, and button presses flip those flags.
	/// </summary>
	void OnGUI () 
	{	
		
		
		
//score box/////////////////////////////////////////////////////////////////////////////
		
		if(!chooseCar && start && !hideScore)
		{
			if(!winPrice && !hideWinPriceButton && !af)
			{
				// The six copies offset by Y/200 in each direction, drawn before the main text,
				// give the score an outline.
				GUI.Box(new Rect(Y/100-Y/200, Y/100, X-X/50, Y/10), score.ToString(), styleScoreS);
				GUI.Box(new Rect(Y/100+Y/200, Y/100, X-X/50, Y/10), score.ToString(), styleScoreS);
				GUI.Box(new Rect(Y/100-Y/200, Y/100-Y/200, X-X/50, Y/10), score.ToString(), styleScoreS);
				GUI.Box(new Rect(Y/100+Y/200, Y/100-Y/200, X-X/50, Y/10), score.ToString(), styleScoreS);
				GUI.Box(new Rect(Y/100-Y/200, Y/100+Y/200, X-X/50, Y/10), score.ToString(), styleScoreS);
				GUI.Box(new Rect(Y/100+Y/200, Y/100+Y/200, X-X/50, Y/10), score.ToString(), styleScoreS);
				GUI.Box(new Rect(Y/100, Y/100, X-X/50, Y/10), score.ToString(), styleScore);
			}
			
			// The coin count at the top right gets the same six-copy outline.
			GUI.Box(new Rect(X-Y/11-Y/200, Y/100, Y/20, Y/10), money.ToString(), styleScoreS2);
			GUI.Box(new Rect(X-Y/11+Y/200, Y/100, Y/20, Y/10), money.ToString(), styleScoreS2);
			GUI.Box(new Rect(X-Y/11-Y/200, Y/100-Y/200, Y/20, Y/10), money.ToString(), styleScoreS2);
			GUI.Box(new Rect(X-Y/11+Y/200, Y/100-Y/200, Y/20, Y/10), money.ToString(), styleScoreS2);
			GUI.Box(new Rect(X-Y/11-Y/200, Y/100+Y/200, Y/20, Y/10), money.ToString(), styleScoreS2);
			GUI.Box(new Rect(X-Y/11+Y/200, Y/100+Y/200, Y/20, Y/10), money.ToString(), styleScoreS2);
			GUI.Box(new Rect(X-Y/11, Y/100, Y/20, Y/10), money.ToString(), styleScore2);
			GUI.Box(new Rect(X-Y/25, Y/45, Y/30, Y/30), "0", styleScore3);
			GUI.Box(new Rect(X-Y/26, Y/40, Y/40, Y/38), string.Empty, styleCoin);
		}
		
		
		
		
		// The pause box stays hidden while the quit prompt is open.
		if(pause && !sure)
		{
			GUI.Box(new Rect(0, Y/2.5f, X, Y/10), "game paused", styleAccelerate);
			
			
			if(
				GUI.Button(new Rect(X/2-Y/14, Y/2, Y/7, Y/12), string.Empty, styleRE)
			)
			{
				btnBeep.audio.Play();
				pause = false;
				Time.timeScale = 1;
			}
		}
		
		if(sure)
		{
			GUI.Box(new Rect(0, Y/2.5f, X, Y/10), "Are you sure \nyou want to quit", styleAccelerate);
			
			
			// Yes quits the app; No closes the prompt and sets timeScale back to 1 in case it was
			// paused.
			if(GUI.Button(new Rect(X/2-Y/14-X/3, Y/2, Y/7, Y/12), "Yes", styleShadowBtn))
			{
				Application.Quit();	
			}
			
			if(GUI.Button(new Rect(X/2-Y/14+X/3, Y/2, Y/7, Y/12), "No", styleShadowBtn))
			{
				sure = false;
				pause = false;
				Time.timeScale = 1;
			}
		}
		
		// The settings screen covers the whole screen with a grey box and holds the mute, shadow
		// and restore-purchase buttons.
		if(settings)
		{
			GUI.Box(new Rect(0, 0, X, Y), string.Empty, styleGrey);
			
			if(
				GUI.Button(new Rect(Y/100, Y/100, Y/10, Y/17), string.Empty, styleBack)
			)
			{
				settings = false;
			}
			
			
			
			GUI.Box(new Rect(0, Y/4f, X/2, Y/10), "mute", styleAccelerate);
			GUI.Box(new Rect(X/2, Y/4f, X/2, Y/10), "no shadows", styleAccelerate);

			if(
				GUI.Button(new Rect(X/4-X/10, Y/5f, X/5, Y/15), string.Empty,  styleMuteBtn)
			)
			{	
				mute = !mute;
				
				// The stored "mute" value, not the mute field, decides which way the toggle goes,
				// and the volume and button colour follow it.
				if(PlayerPrefs.GetInt ("mute") == 0) 
				{
					PlayerPrefs.SetInt ("mute", 1);
					styleMuteBtn.normal.background = orangeBtn;
					AudioListener.volume = 0;
				}
				else 
				{
					PlayerPrefs.SetInt ("mute", 0);
					styleMuteBtn.normal.background = blueBtn;
					AudioListener.volume = 1;
				}
			}
		
		
		
		
			if(
				GUI.Button(new Rect(X-X/4-X/10, Y/5f, X/5, Y/15), string.Empty, styleShadowBtn)
			)
			{
		 		quality = !quality;
				
				// As with mute, the stored "quality" value decides whether to step the quality
				// level up or down.
				if(PlayerPrefs.GetInt ("quality") == 0) 
				{
					PlayerPrefs.SetInt ("quality", 1);
					styleShadowBtn.normal.background = orangeBtn;
					QualitySettings.IncreaseLevel();
				}
				else 
				{
					PlayerPrefs.SetInt ("quality", 0);
					styleShadowBtn.normal.background = blueBtn;
					QualitySettings.DecreaseLevel();
				}
			}








															//restore purchases
		
			GUI.Box(new Rect(X/2-X/4, Y/2f, X/2, Y/10), "restore purchases", styleAccelerate);
			
			
			if(
				GUI.Button(new Rect(X/2-X/10, Y/2.2f, X/5, Y/15), string.Empty, styleEmpty)
			)
			{
				// Needs an object tagged "unibill" with an IAPscript component in the scene;
				// without it the lookup returns null.
				GameObject.FindGameObjectWithTag ("unibill").GetComponent<IAPscript>().restore ();
			}

		}
		
		
		// The two title boxes use +target and -target, so they slide in from opposite sides.
		if(!chooseCar && !settings && !sure)
		{
			GUI.Box(new Rect(X/2-Y/6+target, Y/2-Y/13, Y/3, Y/12), string.Empty, styleText1);
			GUI.Box(new Rect(X/2-Y/8-target, Y/2, Y/4, Y/12), string.Empty, styleText2);
		}
		
		if(!start && !chooseCar && !winPrice && !settings && !sure)
		{
			GUI.Box(new Rect(0, Y/1.55f, X, Y/10), "accelerate", styleAccelerate);
			
			if(
				GUI.Button(new Rect(Y/50, Y-Y/14-Y/50, Y/8, Y/14), string.Empty, styleCar)
			)
			{
				btnBeep.audio.Play();
				
				// The spawned manager has to provide an object tagged chooseCarCam; the main
				// camera and the car's movement are turned off while a car is chosen.
				Instantiate(chooseCarManager);
				chooseCar = true;
				chooseCarCam = GameObject.FindGameObjectWithTag ("chooseCarCam").transform;
				camm.gameObject.GetComponent<Camera>().enabled = false;
				mainCar.gameObject.GetComponent<moveCar>().canMove = false;
				
			}
			
			
			if(
				GUI.Button(new Rect(X-Y/8-Y/50, Y-Y/14-Y/50, Y/8, Y/14), string.Empty, styleSet)
			)
			{
				btnBeep.audio.Play();
				settings = true;
				pause = false;
				Time.timeScale = 1;
			}
		}
		
		if(winPrice && !hideWinPriceButton)
		{
			// A spin costs 200 coins, taken from both the field and the stored value; the machine
			// sound plays one second after the coin sound.
			if(
				GUI.Button(new Rect(X/2-Y/14, Y-Y/10, Y/7, Y/12), string.Empty, styleMoney)
			)
			{
				btnCoins.audio.Play();
	 			
	 			Invoke ("machine", 1f);
				
				winPriceObject.gameObject.GetComponent<moveRad>().startMove = false;
				hideWinPriceButton = true;
				money = money-200;
					
				PlayerPrefs.SetInt ("money", PlayerPrefs.GetInt ("money")-200);
			}
		}
		
		
		
	

		
		// During car choice the name of the shown car is drawn, and the button reloads the scene
		// with the score hidden.
		if(!start)
		{
			if(chooseCar)
			{
				GUI.Box(new Rect(X/2-X/4, Y/4.5f, X/2, Y/2), carName, styleCarName);
				
				if(!hideChooseCarButton)
				{
					if(
						GUI.Button(new Rect(X/2-Y/14, Y-Y/10, Y/7, Y/12), string.Empty, styleRE)
					)
					{
						btnBeep.audio.Play();
						chooseCar = false;
						af = false;
						start = true;
						hideScore = true;
						StartCoroutine(RestartLevel());
					}
					
				}
			}
		}
		
		
		
		
		
		if(af && !winPrice && !sure && !settings)
		{
			
			// The best score is saved from inside OnGUI, so it may be written more than once per
			// frame.
			if(score > bestScore)
			{
				bestScore = score;
				PlayerPrefs.SetInt ("best", score);
			}
			if(!hideWinPriceButton)
			{
				// The final score moves with bottemButtons: with Y=1000 its top goes from
				// 125-100=25 down to 125.
				GUI.Box(new Rect(X/2-Y/22+Y/50 -Y/100, Y/8-Y/10-bottemButtons, Y/11, Y/10), score.ToString(), styleScoreFinal);
				GUI.Box(new Rect(X/2-Y/22+Y/50 +Y/100, Y/8-Y/10-bottemButtons, Y/11, Y/10), score.ToString(), styleScoreFinal);
				GUI.Box(new Rect(X/2-Y/22+Y/50 -Y/100, Y/8-Y/100-Y/10-bottemButtons, Y/11, Y/10), score.ToString(), styleScoreFinal);
				GUI.Box(new Rect(X/2-Y/22+Y/50 +Y/100, Y/8-Y/100-Y/10-bottemButtons, Y/11, Y/10), score.ToString(), styleScoreFinal);
				GUI.Box(new Rect(X/2-Y/22+Y/50 -Y/100, Y/8+Y/100-Y/10-bottemButtons, Y/11, Y/10), score.ToString(), styleScoreFinal);
				GUI.Box(new Rect(X/2-Y/22+Y/50 +Y/100, Y/8+Y/100-Y/10-bottemButtons, Y/11, Y/10), score.ToString(), styleScoreFinal);
				GUI.Box(new Rect(X/2-Y/22+Y/50, Y/8f-Y/10-bottemButtons, Y/11, Y/10), score.ToString(), styleScoreFinal2);
				styleScore.fontSize = Y/25;
				styleScoreS.fontSize = Y/25;
				
				GUI.Box(new Rect(X/2-Y/10-Y/200, Y/3.8f-Y/10-bottemButtons, X-X/50, Y/10), "top# "+bestScore, styleScoreS);
				GUI.Box(new Rect(X/2-Y/10+Y/200, Y/3.8f-Y/10-bottemButtons, X-X/50, Y/10), "top# "+bestScore, styleScoreS);
				GUI.Box(new Rect(X/2-Y/10-Y/200, Y/3.8f-Y/200-Y/10-bottemButtons, X-X/50, Y/10), "top# "+bestScore, styleScoreS);
				GUI.Box(new Rect(X/2-Y/10+Y/200, Y/3.8f-Y/200-Y/10-bottemButtons, X-X/50, Y/10), "top# "+bestScore, styleScoreS);
				GUI.Box(new Rect(X/2-Y/10-Y/200, Y/3.8f+Y/200-Y/10-bottemButtons, X-X/50, Y/10), "top# "+bestScore, styleScoreS);
				GUI.Box(new Rect(X/2-Y/10+Y/200, Y/3.8f+Y/200-Y/10-bottemButtons, X-X/50, Y/10), "top# "+bestScore, styleScoreS);
				GUI.Box(new Rect(X/2-Y/10, Y/3.8f-Y/10-bottemButtons, X-X/50, Y/10), "top# "+bestScore, styleScore);
			}
				
			
			// nieuw and helaas are set from outside this script and add the car name with "new" or
			// "try again".
			if(nieuw)
			{
				GUI.Box(new Rect(X/2-X/4, Y/4.5f, X/2, Y/2), carName, styleCarName);
				GUI.Box(new Rect(X/2-X/4, Y-Y/6, X/2, Y/2), "new", styleCarName);
			}
			

			
			if(helaas)
			{
				GUI.Box(new Rect(X/2-X/4, Y/4.5f, X/2, Y/2), carName, styleCarName);
				GUI.Box(new Rect(X/2-X/4, Y-Y/6, X/2, Y/2), "try again", styleCarName);
			}
			
			
			
			
			
			
			if(
				GUI.Button(new Rect(X/2-Y/14, Y+bottemButtons, Y/7, Y/14), string.Empty, styleRE)
			)
			{
				btnBeep.audio.Play();
				// The replay button hides the score and the prize offer before the reload so they
				// are not drawn during the fade.
				StartCoroutine(RestartLevel());
				af = false;
				hideScore = true;
				hideWinPriceButton2 = true;
			}
			
			if(
				GUI.Button(new Rect(X/2-Y/14-Y/6, Y+bottemButtons, Y/7, Y/14), string.Empty, styleLEA)
			)
			{
				btnBeep.audio.Play();
				
				GPGSUnityPlugin.BeginUserInitiatedSignIn();
			
				GPGSUnityPlugin.ShowLeaderboard(leaderboardid);
			}
			
			
			if(
				GUI.Button(new Rect(X/2-Y/14+Y/6, Y+bottemButtons, Y/7, Y/14), string.Empty, styleSet)
			)
			{
				btnBeep.audio.Play();
				settings = true;
			}
			
			
			
			
			
			
			
			if(!hideWinPriceButton2)
			{
				// The prize offer needs at least 200 coins in the money field.
				if(money > 199)
				{
					if(!canShow)
						GUI.Box(new Rect(-Y-bottemButtons*10-X/100, Y/2.2f, X*1.05f, Y/10), hoeveelCoins+" coins earned", styleEarned);
						
					// These boxes start at x=-Y and slide to -X/100 as bottemButtons reaches
					// -Y/10; with Y=1000, -1000-(-100·10)=0.
					GUI.Box(new Rect(-Y-bottemButtons*10-X/100, Y/3, X*1.05f, Y/10), "   Win a new car", styleGreyBox);
					
					// The matching button starts Y pixels off the right edge and settles at X-Y/7.
					if(GUI.Button(new Rect(Y+bottemButtons*10+X-Y/7, Y/2.85f, Y/8, Y/14), string.Empty, stylePrize))
					{
						btnBeep.audio.Play();
						Instantiate(winPriceManager);
						winPrice = true;
						winPriceObject = GameObject.FindGameObjectWithTag ("winPrice").transform;
						camm.gameObject.GetComponent<Camera>().enabled = false;
						mainCar.gameObject.GetComponent<moveCar>().canMove = false;
						
						hideWinPriceButton2 = true;
					}
				}
				else
				{		
					if(!canShow)
						GUI.Box(new Rect(-Y-bottemButtons*10-X/100, Y/2.2f, X*1.05f, Y/10), hoeveelCoins+" coins earned", styleEarned);
					// Shows how many coins are missing; 150 coins gives "50 coins to go".
					GUI.Box(new Rect(-Y-bottemButtons*10-X/100, Y/3, X*1.05f, Y/10), (200-money).ToString("F0")+" coins to go", styleCoinsToGo);
				}
					
					
					
				
	
				// An AdColony video is offered first, then a Unity Ads video, and when neither is
				// ready the time left until the free coins is shown.
				if(!hideWinPriceButton2 && AdColony.IsVideoAvailable("YOUR_ADCOLONY_ZONE_ID") && canShow && !notShown)
				{
					
					GUI.Box(new Rect(-Y-bottemButtons*10-X/100, Y/2.2f, X*1.05f, Y/10), 
					"      Earn coins", styleGreyBox);
					
					if(GUI.Button(new Rect(Y+bottemButtons*10+X-Y/7, Y/2.13f, Y/8, Y/14), string.Empty, styleVideo))
					{
						btnBeep.audio.Play();
						ShowAd();
						notShown = true;
					}
				}
				else if(!hideWinPriceButton2 && Advertisement.isReady() && canShow && !notShown)
				{
					
					GUI.Box(new Rect(-Y-bottemButtons*10-X/100, Y/2.2f, X*1.05f, Y/10), 
					"      Earn coins", styleGreyBox);
						
					if(GUI.Button(new Rect(Y+bottemButtons*10+X-Y/7, Y/2.13f, Y/8, Y/14), string.Empty, styleVideo))
					{
						btnBeep.audio.Play();
						ShowRewardedAd();
						notShown = true;
					}
				}	
				else if(!hideWinPriceButton2 && canShow && !notShown)
				{
					GUI.Box(new Rect(-Y-bottemButtons*10-X/100, Y/2.2f, X*1.05f, Y/10), 
					"    free coins in "+timeleftHour+"#"+timeleftMin, styleGreyBox);
				}
			}
		
		}
		
		
		
		
		
		// The popup from minusScore, drawn with the same six-copy outline.
		if(showMinus && !af)
		{
			GUI.Box(new Rect(Y/100-Y/200, Y/20, X-X/50, Y/10), plusMin+" "+minder2, styleScoreS);
			GUI.Box(new Rect(Y/100+Y/200, Y/20, X-X/50, Y/10), plusMin+" "+minder2, styleScoreS);
			GUI.Box(new Rect(Y/100-Y/200, Y/20-Y/200, X-X/50, Y/10), plusMin+" "+minder2, styleScoreS);
			GUI.Box(new Rect(Y/100+Y/200, Y/20-Y/200, X-X/50, Y/10), plusMin+" "+minder2, styleScoreS);
			GUI.Box(new Rect(Y/100-Y/200, Y/20+Y/200, X-X/50, Y/10), plusMin+" "+minder2, styleScoreS);
			GUI.Box(new Rect(Y/100+Y/200, Y/20+Y/200, X-X/50, Y/10), plusMin+" "+minder2, styleScoreS);
			GUI.Box(new Rect(Y/100, Y/20, X-X/50, Y/10), plusMin+" "+minder2, styleMinus);
		}
		
		
		// A full-screen grey overlay; the large image and the yes button both open a store page
		// and close the overlay.
		if(promoAd)
		{
			GUI.Box(new Rect(0, 0, X, Y), string.Empty, styleTransGrey);
			
			if(
				GUI.Button(new Rect(X/10+X/10-X/13, Y-Y/10-X/10, X/13, X/13), string.Empty, styleNo)
			)
			{
				promoAd = false;
			}
			
			if(
				GUI.Button(new Rect(X/10, Y/10, X-X/5, Y-Y/5), string.Empty, stylePromoAd)
			)
			{
				Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.promogame");
				promoAd = false;
			}
			
			
			if(
				GUI.Button(new Rect(X-X/10-X/10, Y-Y/10-X/10, X/13, X/13), string.Empty, styleYes)
			)
			{
				Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.promogame");
				promoAd = false;
			}
			
			if(
				GUI.Button(new Rect(X/10+X/10-X/13, Y-Y/10-X/10, X/13, X/13), string.Empty, styleNo)
			)
			{
				promoAd = false;
			}
		}
	}
	
	/// <summary>
	/// Invoked one second after a spin is bought.
	/// </summary>
	void machine(){
		machineSound.audio.Play();
	}
	
	/// <summary>
	/// Adds one coin to the field and plays a sound every 0.05 s until counter reaches 0; 50 coins
	/// take about 2.5 s.
	/// </summary>
	void adCoin(){

		
		
		if(counter>0)
		{
			money = money+1;
			counter = counter-1;
			
			adCoinSound.audio.Play();
			
			Invoke ("adCoin", 0.05f);
		}
	}
	
	/// <summary>
	/// Saves the whole money field, not a delta, so the stored total becomes whatever the field
	/// holds.
	/// </summary>
	public void addMunt(){
		money = money+1;
		
		PlayerPrefs.SetInt ("money", money);
	}

	/// <summary>
	/// Adds minder to the score and shows it for one second, green with "+" when positive and red
	/// with "-" otherwise; -5 shows as "- 5". Calls made while af is set are ignored.
	/// </summary>
	public void minusScore(int minder){
	if(!af)
	{

			score = score+minder;
			minder2 = Mathf.Abs (minder);
			
			showMinus = true;
			
			if(minder>0)
			{
				plusMin = "+";
				styleMinus.normal.textColor = Color.green;
			}
			else
			{
				plusMin = "-";
				styleMinus.normal.textColor = Color.red;
			}
			
			Invoke("minusFalse", 1f);
		}
	}
	
	void minusFalse(){
		showMinus = false;
	}

	/// <summary>
	/// Hooks the AdColony callbacks before showing the video so the start and finish handlers run.
	/// </summary>
	void ShowAd()
	{
		AdColony.OnVideoStarted = OnVideoStarted;
		AdColony.OnVideoFinished = OnVideoFinished;
		AdColony.ShowVideoAd();
	}
	
	 void OnVideoStarted()
	{
		Debug.Log("Ad playing.");
		// The sound is muted while the video plays, and OnVideoFinished turns it back on.
		AudioListener.volume = 0;
	}
	
     void OnVideoFinished (bool ad_shown)
	{
		Debug.Log("Ad finished.");
		
		// The 50 coins are granted only when the video was shown.
		if(ad_shown)
		{
			canShow = false;
			
			counter = 50;
			
			hoeveelCoins = 50;
			
			adCoin();
			
			// The reward is stored all at once, while the on-screen money field counts up through
			// adCoin; the prize button therefore takes its 200 from the stored total, not the field.
			PlayerPrefs.SetInt ("money", PlayerPrefs.GetInt ("money")+50);
		}
		
		// The sound comes back after the video unless it is muted in settings.
		if(PlayerPrefs.GetInt ("mute") == 0) AudioListener.volume = 1;
	}
	
	/// <summary>
	/// Shows a Unity Ads video in the named zone, with HandleShowResult called when it ends.
	/// </summary>
	public void ShowRewardedAd()
	{
		string zone = "rewardedVideoZone";
	    if (string.IsNullOrEmpty(zone)) {
	        zone = null; // if  zoneId == null  it will be using a default zone
	    }
 
	    ShowOptions options = new ShowOptions();
	    options.pause = true;
	    options.resultCallback = HandleShowResult;
	    Advertisement.Show(zone, options);
	}
 
 
	/// <summary>
	/// A finished video pays 30 coins and a skipped one 15; each counts up through adCoin and is
	/// added to the stored total in one step.
	/// </summary>
	public void HandleShowResult(ShowResult result)
	{
	    switch (result) 
	    {
	    	
	    	
	    		case ShowResult.Finished:
	    			
	    			canShow = false;
       
					Debug.Log("Ad finished.");
				
					counter = 30;
					
					hoeveelCoins = 30;
					
					adCoin();
					
					PlayerPrefs.SetInt ("money", PlayerPrefs.GetInt ("money")+30);
					
					if(PlayerPrefs.GetInt ("mute") == 0) AudioListener.volume = 1;
	        
	       		break;
	    
	    	
	        case ShowResult.Skipped: 
	        	
	        	canShow = false;
       
				Debug.Log("Ad finished.");
				
				counter = 15;
				
				hoeveelCoins = 15;
				
				adCoin();
				
				PlayerPrefs.SetInt ("money", PlayerPrefs.GetInt ("money")+15);
				
				if(PlayerPrefs.GetInt ("mute") == 0) AudioListener.volume = 1;
	                
	       		break;
	        
	        
	
	        // A failed video grants nothing and leaves the volume as it is.
	        case ShowResult.Failed:
	            Debug.LogError("The ad failed to be shown.");
	            break;
	    }
	}
}
