// The start: does the engine's part. It builds each level's objects with the scripts wired as the
// scene holds them, loads a scene (argument, default 2), runs frames and reads typed commands.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static void Main(string[] args)
	{
		// With no argument the level is scene 2, a driving level. An argument that is not a number
		// makes int.Parse throw before anything is built.
		Start(args.Length > 0 ? int.Parse(args[0]) : 2);
		// One frame runs Awake and Start of the scripts Build added, so the first status line
		// already shows their set-up.
		Engine.Frame(0.1f);
		Console.WriteLine(Status());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (line.Trim() == "") continue;
			// Scripts run through reflection, which wraps what they throw in a
			// TargetInvocationException, so the inner message is printed. A bad command only
			// prints an error and the loop goes on.
			try { Console.WriteLine(Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries))); }
			catch (Exception e) { Console.WriteLine("error: " + (e.InnerException ?? e).Message); }
		}
	}

	public static void Start(int scene)
	{
		// SceneBuilder must be set before LoadLevel, because Engine.Load calls it to build the
		// scene's objects.
		Engine.SceneBuilder = Build;
		Application.LoadLevel(scene);
	}

	/// <summary>
	/// Paths run from the top object down, joined by '/', as in 'UIGamePlayCanvas/TimeBar'. A
	/// missing object throws, so the loop prints 'error: no object' with the path.
	/// </summary>
	static GameObject Get(string path) => GameObject.Find(path) ?? throw new ArgumentException("no object " + path);

	static string Run(string[] w)
	{
		// Every known command except show falls through to print Status. Missing words throw
		// IndexOutOfRangeException, which the loop reports.
		switch (w[0])
		{
			case "frames":
				// 'frames 5 0.5' runs five half-second frames; with no length given, each frame is
				// 0.1 s.
				for (int i = 0; i < int.Parse(w[1]); i++) Engine.Frame(w.Length > 2 ? float.Parse(w[2]) : 0.1f);
				break;
			case "send": Get(w[1]).SendMessage(w[2]); break;
			case "trigger": Get(w[1]).SendMessage("OnTriggerEnter", Get(w[2]).GetComponent<Collider>()); break;
			case "collide": Get(w[1]).SendMessage("OnCollisionEnter", new Collision { collider = Get(w[2]).GetComponent<Collider>() }); break;
			case "move": Get(w[1]).transform.position = new Vector3(float.Parse(w[2]), float.Parse(w[3]), float.Parse(w[4])); break;
			case "speed": Get(w[1]).GetComponent<Rigidbody>().velocity = new Vector3(float.Parse(w[2]), 0, 0); break;
			// Input.down is cleared at the end of each frame, so the key counts as pressed for
			// just the one frame run here.
			case "key": Input.down.Add(Enum.Parse<KeyCode>(w[1])); Engine.Frame(0.1f); break;
			case "load": Application.LoadLevel(int.Parse(w[1])); break;
			case "show":
				// The remaining words are joined again, because names such as 'Text (1)' contain a
				// space.
				var o = Get(string.Join(" ", w.Skip(1)));
				var car = o.GetComponent<RCCCarControllerV2>();
				var body = o.GetComponent<Rigidbody>();
				// A missing component is null and tests false, so its part of the line is left
				// out.
				return $"{o.Path}: open {o.activeSelf}, position {o.transform.position}, rotation {o.transform.eulerAngles}"
					+ (car ? $", controller enabled {car.enabled}" : "") + (body ? $", kinematic {body.isKinematic}" : "");
			default: return "unknown command " + w[0];
		}
		return Status();
	}

	public static string Status()
	{
		// Scenes outside 2 to 9 have no time bar or player camera, and those show as '-'.
		var bar = GameObject.Find("UIGamePlayCanvas/TimeBar")?.GetComponent<EnergyBar>();
		// Each open dialog is listed with its x, which tells whether it has slid in.
		var dialogs = Engine.objects.Where(o => o && o.activeSelf && o.name.StartsWith("Dialog_"))
			.Select(o => $" {o.name} x {o.transform.position.x}");
		var car = GameObject.FindWithTag("MainCamera")?.GetComponent<RCCCarCamera>().playerCar;
		return $"scene {Application.loadedLevel} | timeScale {Time.timeScale} | volume {AudioListener.volume}"
			+ $" | started {PlayerUIController.isGameStarted} paused {PlayerUIController.isGamePaused} over {PlayerUIController.isGameOvered}"
			+ $" | bar {(bar ? bar.valueCurrent.ToString() : "-")} |{string.Concat(dialogs)} | camera {(car ? car.gameObject.name : "-")}"
			+ $" | unlockedLevels {PlayerPrefs.GetInt("unlockedLevels")}";
	}

	/// <summary>
	/// A null parent leaves the object at the top; open false builds it inactive.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, bool open = true, string tag = "Untagged")
	{
		var o = new GameObject(name) { tag = tag };
		o.transform.parent = parent?.transform;
		o.SetActive(open);
		return o;
	}

	/// <summary>What level scenes 2 to 9 hold: even ones drive, odd ones fly. Others hold nothing.</summary>
	public static void Build(int scene)
	{
		// Other scenes get no objects, so loading one leaves only the objects kept from earlier
		// scenes.
		if (scene < 2 || scene > 9) return;
		var canvas = Make("UIGamePlayCanvas");
		GameObject Dialog(string name)
		{
			// Dialogs start closed and parked at Utils.getX(-300), which is -300 on the default
			// 800-wide screen and -600 at 1600, as the tests check.
			var d = Make(name, canvas, false);
			d.transform.position = new Vector3(Utils.getX(-300), 0, 0);
			return d;
		}
		var ui = Make("PlayerUI", tag: "PlayerUI").AddComponent<PlayerUIController>();
		ui.dia_help = Dialog("Dialog_Help");
		// The help dialog's text lives on this child.
		Make("Text (1)", ui.dia_help).AddComponent<Text>();
		ui.dia_paused = Dialog("Dialog_Paused");
		ui.dia_failed = Dialog("Dialog_Failed");
		ui.dia_success = Dialog("Dialog_Success");
		ui.timeBar = Make("TimeBar", canvas);
		ui.timeBar.AddComponent<EnergyBar>();
		var controls = Make("Controls", canvas);
		// One array serves both lists, so pause and help hide the same controls.
		ui.hideInPaused = ui.hideInHelp = new[] { controls };
		ui.bgImage = Make("BgImage", canvas, false);
		ui.mobilePlaneUI = Make("MobilePlaneUI", open: false);
		var camera = Make("MainCamera", tag: "MainCamera").AddComponent<RCCCarCamera>();
		// Marked to persist, so the SoundManager kept from an earlier scene stays the one in use,
		// as the tests check.
		Make("SoundManager").AddComponent<SoundManager>().isPersistant = true;
		// Even scenes 2, 4, 6 and 8 are driving levels; odd scenes 3, 5, 7 and 9 are flying
		// levels.
		if (scene % 2 == 0)
		{
			GameObject Vehicle(string name)
			{
				var v = Make(name);
				// Each vehicle starts kinematic with its controller off, until it is handed to the
				// player.
				v.AddComponent<Rigidbody>().isKinematic = true;
				v.AddComponent<RCCCarControllerV2>().enabled = false;
				Make("Tyre", v).AddComponent<tyrePlayer>();
				return v;
			}
			var vehicleSwitch = camera.gameObject.AddComponent<VehicleSwitch>();
			vehicleSwitch.vehicles = new[] { Vehicle("Tank"), Vehicle("Truck") };
			// Parking2 starts closed; switching vehicles opens it.
			vehicleSwitch.parkings = new[] { Make("Parking1"), Make("Parking2", open: false) };
			vehicleSwitch.playerUI = ui;
			ui.firstVehicle = vehicleSwitch.vehicles[0];
			// The camera starts on the first vehicle, the tank.
			camera.playerCar = ui.firstVehicle.transform;
			// The controls stay hidden until help is dismissed.
			controls.SetActive(false);
		}
		else
		{
			ui.isPlaneScene = true;
			ui.planeObject = Make("Plane");
			ui.planeObject.AddComponent<Rigidbody>();
			ui.planeObject.AddComponent<playerDetectionAeroPlane>();
			Make("Propeller", ui.planeObject).AddComponent<TyreRot>();
			Make("Tyre", ui.planeObject).AddComponent<tyrePlayer>();
			camera.playerCar = ui.planeObject.transform;
			// The runway and the tower are told apart only by their tags, Landing and GameOver.
			Make("Runway", tag: "Landing").AddComponent<Collider>();
			Make("Tower", tag: "GameOver").AddComponent<Collider>();
		}
	}
}
