// Stand-in for the game engine (namespaces UnityEngine and UnityEngine.UI): only the members src/
// calls, plus the engine's frame loop (Engine). No renderer, physics or scene files.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool gone, kept;
		internal virtual bool Alive => !gone;
		public static implicit operator bool(Object o) => o != null && o.Alive;

		/// <summary>
		/// In this stub, Instantiate makes an empty object named with '(Clone)'; Unity copies the
		/// original's components and children.
		/// </summary>
		public static GameObject Instantiate(GameObject original) => new GameObject(original.name + "(Clone)");
		/// <summary>
		/// In this stub, Destroy marks the object gone at once; Unity destroys it after the current
		/// frame's update.
		/// </summary>
		public static void Destroy(Object o) => o.gone = true;
		public static void DestroyObject(Object o) => Destroy(o);
		public static void DontDestroyOnLoad(Object o) => o.kept = true;
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public bool activeSelf = true;
		public Transform transform;
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}
		public void SetActive(bool value) => activeSelf = value;
		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public void SendMessage(string method, object value = null)
		{
			foreach (var b in components.OfType<MonoBehaviour>().ToList()) b.Call(method, value);
		}
		public string Path => transform.parent ? transform.parent.gameObject.Path + "/" + name : name;
		static IEnumerable<GameObject> Live => Engine.objects.Where(o => o);
		/// <summary>
		/// This stub finds inactive objects too; Unity's Find returns only active ones.
		/// </summary>
		public static GameObject Find(string path) => Live.FirstOrDefault(o => o.Path == path);
		public static GameObject FindWithTag(string tag) => Live.FirstOrDefault(o => o.tag == tag);
		public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal override bool Alive => gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component { public bool enabled = true; }

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		public void Invoke(string method, float seconds) => Engine.invokes.Add((this, method, Engine.time + seconds));
		public void CancelInvoke(string method) => Engine.invokes.RemoveAll(i => i.script == this && i.method == method);
		internal void Call(string method, object value = null) =>
			GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				?.Invoke(this, value == null ? null : new[] { value });
	}

	public class Transform : Component
	{
		public Vector3 position, eulerAngles;
		public Transform parent;
		public Transform root => parent ? parent.root : this;
		/// <summary>
		/// This stub adds raw angles, so they can go negative or past 360; Unity rotates by
		/// quaternion and reports eulerAngles between 0 and 360.
		/// </summary>
		public void Rotate(float x, float y, float z) => eulerAngles = new Vector3(eulerAngles.x + x, eulerAngles.y + y, eulerAngles.z + z);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		public override string ToString() => $"({x}, {y}, {z})";
	}

	public class Rigidbody : Component { public bool isKinematic; public Vector3 velocity; }
	public class Collider : Component { }
	public class Collision { public Collider collider; }

	public static class Time { public static float timeScale = 1, deltaTime; }
	public static class Screen { public static int width = 800, height = 480; }
	public enum KeyCode { Escape }
	public static class Input
	{
		public static HashSet<KeyCode> down = new HashSet<KeyCode>();
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
	}
	public static class Application
	{
		public static int loadedLevel;
		public static void LoadLevel(int scene) => Engine.Load(scene);
	}
	public static class PlayerPrefs
	{
		static Dictionary<string, int> ints = new Dictionary<string, int>();
		public static void SetInt(string key, int value) => ints[key] = value;
		public static int GetInt(string key) => ints.TryGetValue(key, out var v) ? v : 0;
	}
	public static class AudioListener { public static float volume = 1; }
	public static class Debug { public static void Log(object message) => Console.WriteLine(message); }

	/// <summary>The engine's part: the objects of the scene, the frame step and scene loading.</summary>
	public static class Engine
	{
		public static List<GameObject> objects = new List<GameObject>();
		internal static List<(MonoBehaviour script, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
		internal static float time;
		/// <summary>Builds scene n's objects, as the engine would read the scene's file.</summary>
		public static Action<int> SceneBuilder;

		static List<MonoBehaviour> Scripts() => objects.Where(o => o && o.activeSelf)
			.SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();

		public static void Frame(float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			time += Time.deltaTime;
			List<MonoBehaviour> fresh;
			while ((fresh = Scripts().Where(b => !b.started).ToList()).Count > 0)
			{
				foreach (var b in fresh) b.Call("Awake");
				foreach (var b in fresh.Where(b => b)) { b.started = true; b.Call("Start"); }
			}
			foreach (var b in Scripts()) if (b) b.Call("Update");
			foreach (var i in invokes.Where(i => i.due <= time).ToList())
			{
				invokes.Remove(i);
				if (i.script) i.script.Call(i.method);
			}
			Input.down.Clear();
		}

		public static void Load(int scene)
		{
			Application.loadedLevel = scene;
			objects.Where(o => !o.kept).ToList().ForEach(o => o.gone = true);
			objects.RemoveAll(o => o.gone);
			invokes.Clear();
			SceneBuilder?.Invoke(scene);
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component { public string text; }
}
