/*
 * Runs the game scripts inside the stub engine and checks what a player would see. Dialogs are
 * checked by their x position, time by Time.timeScale, sound by AudioListener.volume, and the rest
 * by the PlayerUIController flags and the ad lines written to the log. Load builds a scene and
 * runs its first frame, Frames moves game time on, and Send calls a script method on every script
 * of an object, as a UI button would. Statics outlive scene loads, so tests that depend on one
 * (the pause flag, saved levels, screen size) set it themselves first.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One class, so the tests run one at a time: the scripts and the engine's stand-in share statics.
public class JobTests
{
	/// <summary>
	/// xUnit makes a new instance for each test, so each test gets an empty log and Logged counts
	/// only that test's output.
	/// </summary>
	StringWriter log = new StringWriter();

	/// <summary>
	/// The console is redirected before the scene is built, so lines logged by Awake and Start in
	/// the first frame are caught.
	/// </summary>
	void Load(int scene) { Console.SetOut(log); Program.Start(scene); Engine.Frame(0.1f); }
	/// <summary>
	/// With the help dialog up, eleven 0.1 s frames bring it fully in (x 400) and stop time, and
	/// ButtonOK then dismisses it and starts the drive.
	/// </summary>
	void Drive() { Load(2); Frames(11); Send("ButtonOK"); }
	static void Frames(int n, float seconds = 0.1f) { for (int i = 0; i < n; i++) Engine.Frame(seconds); }
	static GameObject Find(string path) => GameObject.Find(path);
	static T Get<T>(string path) => Find(path).GetComponent<T>();
	static void Send(string method, string target = "PlayerUI") => Find(target).SendMessage(method);
	static float X(string dialog) => Find("UIGamePlayCanvas/" + dialog).transform.position.x;
	static bool Open(string path) => Find(path).activeSelf;
	/// <summary>
	/// Counts matching lines, not matches, so one line naming an ad twice still counts once.
	/// </summary>
	int Logged(string text) => log.ToString().Split('\n').Count(l => l.Contains(text));

	[Fact]
	public void DrivingLevelOpensWithHelpThenStopsTime()
	{
		Load(2);
		Assert.Equal("Drive Tank to Airport. Follow Arrow Direction to Find Destination.", Get<Text>("UIGamePlayCanvas/Dialog_Help/Text (1)").text);
		Frames(4);
		// -125 is 175 of the 700 units between -300 and 400, a quarter of the way. Under the
		// stub's easeInQuad, where x grows with p squared, that means half the slide's time has
		// passed.
		Assert.Equal(-125, X("Dialog_Help"), 2);
		Frames(7);
		Assert.Equal(400, X("Dialog_Help"), 3);
		// Once time stops, Frame gives deltaTime 0, so tweens and Invoke calls freeze until
		// something sets timeScale back.
		Assert.Equal(0, Time.timeScale);
		Assert.False(PlayerUIController.isGameStarted);
		Assert.Equal(1, AudioListener.volume);
		// Starting the level preloads the game-over ad once.
		Assert.Equal(1, Logged("Chartboost game over loaded"));
	}

	[Fact]
	public void HelpDismissedHandsOverTheFirstVehicle()
	{
		Drive();
		Assert.True(Open("UIGamePlayCanvas/Controls") && Get<RCCCarControllerV2>("Tank").enabled && PlayerUIController.isGameStarted);
		Assert.False(Get<Rigidbody>("Tank").isKinematic);
		Frames(10);
		// After dismissal the help dialog slides back out to its parked x.
		Assert.Equal(-300, X("Dialog_Help"), 3);
		Load(2);
		// Dismissing help while it is still sliding in must not be undone later by the time stop
		// that ends the slide.
		Send("ButtonOK");
		Frames(12);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void TimerRunsDownAndFailsOnce()
	{
		Drive();
		// Two 75-second frames are 150 game seconds at timeScale 1, which halves the bar.
		Frames(2, 75);
		Assert.Equal(50, Get<EnergyBar>("UIGamePlayCanvas/TimeBar").valueCurrent);
		Frames(1);
		Assert.False(PlayerUIController.isGameOvered);
		// The level is not failed one frame later, but it is failed within five more frames. It
		// fails only once, so AdMob is logged a single time.
		Frames(5);
		Assert.True(PlayerUIController.isGameOvered);
		Assert.Equal(1, Logged("AdMob"));
	}

	[Fact]
	public void PauseAsksChartboostFirstThenAdMob()
	{
		// The private static flag that alternates the pause ads survives earlier tests, so it is
		// cleared to make the first pause show Chartboost.
		typeof(PlayerUIController).GetField("isPausedClicked", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		Drive();
		Send("ButtonPaused");
		Assert.Equal(1, Logged("Chartboost interstitial"));
		Assert.Equal(0, AudioListener.volume);
		Assert.False(Open("UIGamePlayCanvas/Controls"));
		// Time keeps running while the pause dialog slides in; it stops only once the dialog is
		// fully in, eleven frames after the pause.
		Frames(5);
		Assert.Equal(1, Time.timeScale);
		Frames(6);
		Assert.Equal(400, X("Dialog_Paused"), 3);
		Assert.Equal(0, Time.timeScale);
		Send("ButtonResume");
		// The second pause shows the other ad, AdMob.
		Send("ButtonPaused");
		Assert.Equal(1, Logged("AdMob"));
		Load(3);
		// In the flying scene a pause stops time at once.
		Send("ButtonPaused");
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void DialogPausedIgnoredBeforeStartWhilePausedAndAfterEnd()
	{
		Load(2);
		// Ignored while help is still up, because the game has not started.
		Send("DialogPaused");
		Assert.False(PlayerUIController.isGamePaused);
		Send("ButtonOK");
		Send("DialogPaused");
		// A second pause while already paused leaves things paused and muted.
		Send("DialogPaused");
		Assert.Equal(0, AudioListener.volume);
		Send("ButtonResume");
		Send("DialogFailed");
		// After a failure, pausing does nothing.
		Send("DialogPaused");
		Assert.False(PlayerUIController.isGamePaused);
	}

	[Fact]
	public void ResumeRestoresPlay()
	{
		Drive();
		Send("ButtonPaused");
		// Twelve frames let the pause dialog slide fully in and stop time.
		Frames(12);
		Send("ButtonResume");
		Assert.True(Time.timeScale == 1 && AudioListener.volume == 1 && Open("UIGamePlayCanvas/Controls"));
		Frames(10);
		Assert.Equal(-300, X("Dialog_Paused"), 3);
		Send("ButtonPaused");
		Frames(3);
		// Resuming while the dialog is still sliding in keeps time running after the slide ends.
		Send("ButtonResume");
		Frames(12);
		Assert.Equal(1, Time.timeScale);
		Load(3);
		Send("ButtonPaused");
		Send("ButtonResume");
		// In the flying scene, resuming closes the pause dialog at once.
		Assert.False(Open("UIGamePlayCanvas/Dialog_Paused"));
	}

	[Fact]
	public void FailedEndsTheLevelOnce()
	{
		Drive();
		Send("DialogFailed");
		// A second failure is ignored, so only one AdMob ad is logged.
		Send("DialogFailed");
		Assert.Equal(1, Logged("AdMob"));
		Assert.True(AudioListener.volume == 0 && PlayerUIController.isGameOvered && !Open("UIGamePlayCanvas/Controls"));
		Frames(12);
		Assert.Equal(400, X("Dialog_Failed"), 3);
		Load(3);
		Send("DialogFailed");
		// In the flying scene, failing stops time at once and opens the dialog over its
		// background.
		Assert.True(Time.timeScale == 0 && Open("UIGamePlayCanvas/Dialog_Failed") && Open("UIGamePlayCanvas/BgImage"));
	}

	[Fact]
	public void SuccessRaisesUnlockedLevelsOnly()
	{
		// PlayerPrefs is static and outlives tests, so the saved level count is reset first.
		PlayerPrefs.SetInt("unlockedLevels", 0);
		Load(5);
		Send("DialogSuccess");
		Assert.Equal(4, PlayerPrefs.GetInt("unlockedLevels"));
		Assert.True(Open("UIGamePlayCanvas/Dialog_Success"));
		Load(3);
		Send("DialogSuccess");
		// Winning an earlier level keeps the higher count.
		Assert.Equal(4, PlayerPrefs.GetInt("unlockedLevels"));
	}

	[Fact]
	public void NavigationLoadsScenes()
	{
		Load(2);
		Send("ButtonNext");
		// Next from scene 2 loads scene 3, which holds the plane.
		Assert.True(Find("Plane"));
		foreach (var (scene, button) in new[] { (9, "ButtonNext"), (4, "ButtonExit"), (4, "ButtonLevel") })
		{
			Load(scene);
			Send(button);
			// Each of these buttons leads to scene 1, which Build leaves empty.
			Assert.Equal(1, Application.loadedLevel);
		}
		Load(4);
		var ui = Find("PlayerUI");
		Send("ButtonRestart");
		// The old PlayerUI object is destroyed by the reload.
		Assert.False(ui);
		ui = Find("PlayerUI");
		Input.down.Add(KeyCode.Escape);
		Engine.Frame(0.1f);
		// Escape destroys this PlayerUI too and leaves scene 4 loaded.
		Assert.False(ui);
		Assert.Equal(4, Application.loadedLevel);
	}

	[Fact]
	public void PlaneLevelStartsAtOnceAndCrashFailsOnce()
	{
		Load(3);
		// Flying levels show no help dialog; they start at once and open a clone of the mobile
		// plane UI.
		Assert.True(Open("MobilePlaneUI(Clone)") && PlayerUIController.isGameStarted);
		Assert.False(Open("UIGamePlayCanvas/Dialog_Help"));
		// Dropping the plane to y -11 ends the level within three frames, and it fails only once.
		Find("Plane").transform.position = new Vector3(0, -11, 0);
		Frames(3);
		Assert.True(PlayerUIController.isGameOvered);
		Assert.Equal(1, Logged("AdMob"));
	}

	[Fact]
	public void LandingWinsAndHittingFails()
	{
		Load(3);
		Find("Plane").SendMessage("OnTriggerEnter", Get<Collider>("Tower"));
		// Touching the tower as a trigger and hitting the runway as a collision both leave the
		// game going.
		Find("Plane").SendMessage("OnCollisionEnter", new Collision { collider = Get<Collider>("Runway") });
		Assert.False(PlayerUIController.isGameOvered);
		Find("Plane").SendMessage("OnTriggerEnter", Get<Collider>("Runway"));
		Assert.True(Open("UIGamePlayCanvas/Dialog_Success"));
		Load(3);
		Find("Plane").SendMessage("OnCollisionEnter", new Collision { collider = Get<Collider>("Tower") });
		Assert.True(Open("UIGamePlayCanvas/Dialog_Failed"));
	}

	[Fact]
	public void VehicleSwitchHandsOverThenWins()
	{
		Drive();
		Send("ButtonPaused");
		// VehicleSwitch sits on the camera object. While paused the switch is ignored, so the tank
		// keeps its controller.
		Send("SwitchVehicleMethod", "MainCamera");
		Assert.True(Get<RCCCarControllerV2>("Tank").enabled);
		Send("ButtonResume");
		Send("SwitchVehicleMethod", "MainCamera");
		Assert.False(Get<RCCCarControllerV2>("Tank").enabled || Open("Parking1") || Get<Rigidbody>("Truck").isKinematic);
		Assert.True(Open("Parking2") && Get<RCCCarControllerV2>("Truck").enabled);
		Assert.Equal("Truck", Get<RCCCarCamera>("MainCamera").playerCar.gameObject.name);
		// A switch from the last vehicle, the truck, wins the level.
		Send("SwitchVehicleMethod", "MainCamera");
		Assert.True(Open("UIGamePlayCanvas/Dialog_Success"));
	}

	[Fact]
	public void SoundFollowsCameraAndPersistentInstanceIsKept()
	{
		Load(2);
		var first = SoundManager.instance;
		Load(4);
		// Scene 4 builds another SoundManager, but the kept first instance stays in use and only
		// one stays live.
		Assert.Same(first, SoundManager.instance);
		Assert.Single(Engine.objects, o => o && o.name == "SoundManager");
		Find("MainCamera").transform.position = new Vector3(1, 2, 3);
		Engine.Frame(0.1f);
		// After a frame the sound manager has moved to the camera's position.
		Assert.Equal(2, first.transform.position.y);
	}

	[Fact]
	public void WheelsTurnTenDegreesAFrame()
	{
		Load(3);
		Frames(2);
		// Three frames (Load's and two more) at 10 degrees each give 30.
		Assert.Equal(30, Find("Plane/Propeller").transform.eulerAngles.x);
		Get<Rigidbody>("Plane").velocity = new Vector3(0.5f, 0, 0);
		Frames(2);
		// At speed 0.5 the tyre does not turn.
		Assert.Equal(0, Find("Plane/Tyre").transform.eulerAngles.x);
		Get<Rigidbody>("Plane").velocity = new Vector3(1, 0, 0);
		Frames(2);
		// At speed 1 it turns -10 degrees a frame.
		Assert.Equal(-20, Find("Plane/Tyre").transform.eulerAngles.x);
	}

	[Fact]
	public void UtilsScaleFromLayoutAndReadBackKey()
	{
		// Screen is static; it is set before Load so Utils.getX scales the parked dialogs (-300
		// becomes -600), then restored for later tests.
		Screen.width = 1600;
		Screen.height = 960;
		Load(2);
		Assert.Equal(-600, X("Dialog_Paused"));
		Assert.Equal(480, Utils.getY(240));
		Screen.width = 800;
		Screen.height = 480;
		Input.down.Add(KeyCode.Escape);
		Assert.True(new Utils().isBackKeyPressed());
		// The frame clears Input.down, so the key reads as not pressed afterwards.
		Engine.Frame(0.1f);
		Assert.False(new Utils().isBackKeyPressed());
	}
}
