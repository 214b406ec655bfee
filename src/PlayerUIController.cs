/*
 * Runs the in-level UI through three static flags: started, paused and over, which other scripts
 * read and which are mirrored into PlayerPrefs. Update counts a 150-second timer down into the
 * energy bar. The level fails when the bar reaches zero, or when the plane drops below y -10. The
 * pause, fail and success dialogs act only while play is running. They slide in with iTween and
 * freeze time one second later through an Invoke, and the buttons cancel that Invoke and restore
 * time.
 */
using UnityEngine;
using UnityEngine.UI;


public class PlayerUIController : MonoBehaviour

{

	/// <summary>
	/// These flags are static, so they keep their values across scene loads, and Start resets them.
	/// </summary>
	public static bool isGameStarted=false;
	public bool isPlaneScene;
	public GameObject bgImage;
			
	public GameObject mobilePlaneUI;
	private GameObject myPlaneUI;
		
	public static bool isGamePaused;	
	public static bool isGameOvered;


	public GameObject firstVehicle;
	public GameObject planeObject;

	public GameObject dia_paused;
	public GameObject dia_failed;
	public GameObject dia_success;
	public GameObject dia_help;
	private float  diaInitialPos ;


	public GameObject[] hideInPaused;
	public GameObject[] hideInHelp;
	
	public GameObject timeBar;	
	private EnergyBar energyBar;
	private GameObject parentAll;
	
	private float[] givenTime;
	private float levelTime;
	private float timeLeft;
	public GameObject helpText;
	private bool isCalled;

	/// <summary>
	/// This is not reset in Start, so only the first pause press in the app session shows the
	/// Chartboost ad, and later presses show the Admob ad.
	/// </summary>
	private static bool isPausedClicked;

	// Use this for initialization
	void Start () 
	{

		AudioListener.volume=1;
		PlayerPrefs.SetInt("RateUs",1);
		
		AdsTest.LoadChartboostGameOver();
		Time.timeScale=1;
		// When a first vehicle is set, play waits for ButtonOK on the help dialog. Otherwise play
		// starts at once.
		if(firstVehicle)
		{
			isGameStarted=false;	
			helpText=GameObject.Find("UIGamePlayCanvas/Dialog_Help/Text (1)");
			helpText.GetComponent<Text>().text="Drive Tank to Airport. Follow Arrow Direction to Find Destination.";
		}
		else
		{
			isGameStarted=true;			
		}
		isGamePaused=false;
		isGameOvered=false;

		PlayerPrefs.SetInt("isGameStarted",1);
		PlayerPrefs.SetInt("isGamePaused",0);
		PlayerPrefs.SetInt("isGameOvered",0);
		isCalled=false;

		if(!isPlaneScene)
		{
		// With istime true, time freezes once the help dialog arrives, and stays frozen until
		// ButtonOK sets timeScale back to 1.
		DialogTween(dia_help,Screen.width/2,true);
		}
		else
		{
			Instantiate(mobilePlaneUI);
		}
			
		energyBar=timeBar.GetComponent<EnergyBar>();
		levelTime=150;
		timeLeft=levelTime;
		diaInitialPos=dia_paused.transform.position.x-2;
		parentAll=GameObject.FindGameObjectWithTag("PlayerUI");


	
	}
	
	// Update is called once per frame
	void Update () 
	{

		if(isGameStarted&&!isGamePaused && !isGameOvered)
		{

			// The percent is taken before the decrement. For example, timeLeft 75 of 150 gives 50.
			// Once timeLeft drops below 1.5, the percent is under 1 and truncates to 0, and the
			// next frame fails the level.
			if(energyBar.valueCurrent!=0)
			{
				float percent=timeLeft/levelTime*100;
				timeLeft-= Time.deltaTime;
				energyBar.valueCurrent=(int)percent;
			}
			else
			{
				DialogFailed();
			}
		}

		if (Input.GetKeyDown(KeyCode.Escape)) 
		{
		Application.LoadLevel(Application.loadedLevel);
		}

		if(isGameStarted&&!isGamePaused && !isGameOvered)
		{
			if(planeObject)
			{
				// isCalled stops the failure from being recorded more than once, even though
				// DialogFailed already sets isGameOvered.
				if(planeObject.transform.position.y<-10f && !isCalled)
				{
					DialogFailed();
					isCalled=true;
					PlayerPrefs.SetInt("isGameOvered",1);
				}
			}
		}

	}


	public void DialogPaused()
	{
		if(isGameStarted && !isGamePaused && !isGameOvered)
		{	
			isGamePaused=true;
			// 1 - volume flips between 1 and 0. Start sets it to 1, so the pause, fail and success
			// dialogs mute, and resume restores.
			AudioListener.volume=1-AudioListener.volume;
			PlayerPrefs.SetInt("isGamePaused",1);
			if(isPlaneScene)
				{
					// Plane scenes freeze at once. Other scenes freeze after the tween, through
					// CallWhenItweenFinish.
					Time.timeScale=0;
				}

			HideInPaused(false);		
			DialogTween(dia_paused,Screen.width/2,true);



		}
	
	}

	public  void DialogFailed()
	{
		if(isGameStarted && !isGamePaused && !isGameOvered)
		{
			AudioListener.volume=1-AudioListener.volume;
			AdsTest._ShowAdmobIntertitial();
			isGameOvered=true;
			HideInPaused(false);
			if(isPlaneScene)
			{
				Time.timeScale=0;
			}
			if(!isPlaneScene)
			{
				DialogTween(dia_failed,Screen.width/2,true);

			}
			else
			{
				dia_failed.SetActive(true);
			}
		}
	}

	public void DialogSuccess()
	{

		if(isGameStarted && !isGamePaused && !isGameOvered)
		{
			AdsTest._ShowAdmobIntertitial();

			AudioListener.volume=1-AudioListener.volume;
			// The stored value is the scene index minus one, so scene 4 stores 3. The value is
			// only ever raised.
			if(PlayerPrefs.GetInt("unlockedLevels")<Application.loadedLevel-1)
			{
				PlayerPrefs.SetInt("unlockedLevels",Application.loadedLevel-1);

			}
			isGameOvered=true;
			HideInPaused(false);
			if(isPlaneScene)
			{
				Time.timeScale=0;
			}	
			if(!isPlaneScene)
			{
				DialogTween(dia_success,Screen.width/2,true);	
			}
			else
			{
				dia_success.SetActive(true);
			}
		}
	}





	public void ButtonOK()
	{
		// Cancelling the pending freeze here stops a freeze queued by an opening dialog from
		// stopping play after the dialog is dismissed.
		Time.timeScale=1;
		CancelInvoke("CallWhenItweenFinish");
		// getX(-300) places the dialog left of the screen edge.
		DialogTween(dia_help,Utils.getX(-300),false);

		foreach(GameObject g in hideInHelp)
		{
			g.SetActive(true);
		}
		if(firstVehicle)
		{
			
			// Control passes to the first vehicle by enabling its controller and making its
			// rigidbody dynamic.
			firstVehicle.GetComponent<RCCCarControllerV2>().enabled=true;
			firstVehicle.GetComponent<Rigidbody>().isKinematic=false;
		}
		isGameStarted=true;
		PlayerPrefs.SetInt("isGameStarted",1);

	}


	public void ButtonExit()
	{
		Application.LoadLevel(1);
	}


	public void ButtonResume()
	{

		Time.timeScale=1;
		CancelInvoke("CallWhenItweenFinish");

		isGamePaused=false;
		AudioListener.volume=1-AudioListener.volume;
		PlayerPrefs.SetInt("isGamePaused",0);
		HideInPaused(true);
		if(!isPlaneScene)
		{
			DialogTween(dia_paused,Utils.getX(-300),false);
		}
		else
		{
			dia_paused.SetActive(false);
		}
	}


	public void ButtonRestart()
	{
		
		Application.LoadLevel(Application.loadedLevel);
	}

	public void ButtonNext()
	{

		// Scene indices below 9 advance by one. From index 9 on, the game returns to scene 1.
		if(Application.loadedLevel<9)
		{
			Application.LoadLevel(Application.loadedLevel+1);
		}
		else
		{
			Application.LoadLevel(1);
		}
	}

	public void ButtonLevel()
	{
		
		Application.LoadLevel(1);

	}

	public void ButtonPaused()
	{
		Time.timeScale=1;

		if(!isPausedClicked)
		{
			AdsTest._ShowChartboostIntertitial();
			isPausedClicked=true;
		}
		else
		{
			AdsTest._ShowAdmobIntertitial();
		}
		DialogPaused();
	}




	/// <summary>
	/// Only non-plane scenes freeze here, because plane scenes already froze inside the dialog
	/// methods.
	/// </summary>
	void CallWhenItweenFinish()
	{
		if(!isPlaneScene)
		{
			Time.timeScale=0;
		}
	}

	/// <summary>
	/// The one-second Invoke matches the tween's time of 1, so the freeze lands as the slide ends.
	/// </summary>
	void DialogTween(GameObject obj,float pos,bool istime)
	{
		obj.SetActive(true);
		iTween.MoveTo(obj,iTween.Hash("x",pos,"easeType",iTween.EaseType.easeInQuad,"loopType",iTween.LoopType.none,"time",1));
		if(istime)
		{
			Invoke("CallWhenItweenFinish",1);
		}

	}






	/// <summary>
	/// show true re-enables the gameplay objects. In plane scenes, the background image takes the
	/// opposite state.
	/// </summary>
	public void HideInPaused(bool show)
	{	
		if(isPlaneScene)
		{
			bgImage.SetActive(!show);
		}

		foreach(GameObject g in hideInPaused)
		{
		g.SetActive(show);
		}
	}
}
