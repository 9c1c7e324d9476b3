// Stand-in for the Unity engine, which can't run here: only the members that the project's scripts
// call, plus Engine, which does what Unity does between them (scene loads, frames, Invoke,
// coroutines, clicks and keys) and records what each frame draws, so that host/ can drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Only a null reference gives false here, while in Unity a destroyed object also tests false.
	/// </summary>
	public class Object
	{
		public string name;

		public static implicit operator bool(Object o)
		{
			return !ReferenceEquals(o, null);
		}
	}

	public class Texture2D : Object
	{
		public Texture2D(string name)
		{
			this.name = name;
		}
	}

	public class GameObject : Object
	{
		public string tag;
		public bool activeSelf = true;
		public List<Component> components = new List<Component>();

		public GameObject(string name, string tag = "Untagged")
		{
			this.name = name;
			this.tag = tag;
			Engine.objects.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			// Unity runs Awake and OnEnable as soon as AddComponent puts a component on an active
			// object; here a new component gets them only when Engine.load walks the scene after
			// the builder.
			T c = new T();
			c.gameObject = this;
			c.name = name;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public void SetActive(bool value)
		{
			// Only the flag changes: OnEnable and OnDisable are not called, and Engine.frame still
			// runs Update and OnGUI on an inactive object, unlike Unity, which skips them.
			activeSelf = value;
		}

		// Calls the method of that name, of any access, on each component; one that returns
		// IEnumerator is started as a coroutine.
		public void SendMessage(string method, object value = null)
		{
			bool received = false;
			foreach(Component c in components.ToList())
			{
				MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if(m == null)
				{
					continue;
				}
				received = true;
				object result = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
				if(result is IEnumerator routine)
				{
					((MonoBehaviour)c).StartCoroutine(routine);
				}
			}
			if(!received)
			{
				Engine.log.Add("SendMessage " + method + " has no receiver!");
			}
		}

		public static GameObject Find(string name)
		{
			// Inactive objects are found too, while Unity's Find returns only active ones.
			return Engine.objects.Find(o => o.name == name);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Engine.objects.Find(o => o.tag == tag);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public void SendMessage(string method, object value = null)
		{
			gameObject.SendMessage(method, value);
		}
	}

	public class MonoBehaviour : Component
	{
		public void Invoke(string method, float time)
		{
			Engine.invokes.Add(new Engine.Pending { owner = this, method = method, due = Engine.time + time });
		}

		// Runs to the first yield at once, as Unity does.
		public void StartCoroutine(IEnumerator routine)
		{
			Engine.step(new Engine.Pending { owner = this, routine = routine });
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	public class Camera : Component
	{
		public static Camera main
		{
			get
			{
				GameObject o = GameObject.FindGameObjectWithTag("MainCamera");
				return o == null ? null : o.GetComponent<Camera>();
			}
		}
	}

	public class AudioSource : Component
	{
		public bool mute;

		public void Play()
		{
			// A muted source logs nothing here, while in Unity a muted source still plays, only
			// silently.
			if(!mute)
			{
				Engine.log.Add("sound: " + name);
			}
		}
	}

	public class HideInInspector : Attribute
	{
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public struct Vector3
	{
		public static Vector3 zero;

		/// <summary>
		/// The arguments are dropped, unlike Unity, which keeps the three coordinates.
		/// </summary>
		public Vector3(float x, float y, float z)
		{
		}
	}

	public struct Quaternion
	{
		public static Quaternion identity;
	}

	// Drawing is not done here, so the matrix holds nothing.
	public struct Matrix4x4
	{
		public static Matrix4x4 identity;

		public static Matrix4x4 TRS(Vector3 position, Quaternion rotation, Vector3 scale)
		{
			return identity;
		}
	}

	public class GUIStyleState
	{
		public Texture2D background;
	}

	public class GUIStyle
	{
		public string name;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState active = new GUIStyleState();
		public GUIStyleState focused = new GUIStyleState();
	}

	public class GUISkin : Object
	{
		public GUIStyle[] customStyles;
	}

	// Records one line for each thing drawn; a button returns true once for the click that names it.
	public static class GUI
	{
		public static Matrix4x4 matrix;

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			string look = style.normal.background == null ? "" : " (" + style.normal.background.name + ")";
			Engine.screen.Add("button " + style.name + look);
			return style.name == Engine.click_style && ++Engine.click_seen == Engine.click_index;
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			Engine.screen.Add("label " + text.Replace("\n", "\\n"));
		}

		public static void DrawTexture(Rect position, Texture2D image)
		{
			Engine.screen.Add("texture " + image.name);
		}
	}

	public enum KeyCode
	{
		None,
		Escape
	}

	public static class Input
	{
		public static bool GetKeyUp(KeyCode key)
		{
			return key == Engine.key;
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed sizes, where Unity reports the real screen.
		/// </summary>
		public static int width = 1280;
		public static int height = 800;
		public static int sleepTimeout;
	}

	public static class Time
	{
		public static float timeScale = 1;
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Engine.log.Add(message.ToString());
		}
	}

	public static class Random
	{
		static System.Random generator = new System.Random();

		public static int Range(int min, int max)
		{
			return generator.Next(min, max);
		}
	}

	public class YieldInstruction
	{
	}

	public class WaitForSeconds : YieldInstruction
	{
		public float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone;
	}

	public static class Application
	{
		public static string bundleIdentifier = "com.example.game";

		public static int loadedLevel
		{
			get { return Array.IndexOf(Engine.scene_names, Engine.scene); }
		}

		public static void OpenURL(string url)
		{
			Engine.log.Add("open " + url);
		}

		public static void Quit()
		{
			Engine.quit = true;
		}

		public static void LoadLevel(string name)
		{
			Engine.next_scene = name;
			Engine.load_frame = Engine.frame_count;
		}

		public static void LoadLevel(int index)
		{
			LoadLevel(Engine.scene_names[index]);
		}

		// The scene is replaced at the end of the next frame, so the screen that asked draws once
		// more.
		public static AsyncOperation LoadLevelAsync(string name)
		{
			LoadLevel(name);
			Engine.load_frame++;
			return Engine.loading = new AsyncOperation();
		}
	}

	// In memory; save and load keep them in a plain file, one "key<TAB>type<TAB>value" a line.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();

		public static bool HasKey(string key)
		{
			return values.ContainsKey(key);
		}

		public static int GetInt(string key, int default_value = 0)
		{
			return values.TryGetValue(key, out object v) && v is int i ? i : default_value;
		}

		public static string GetString(string key)
		{
			return values.TryGetValue(key, out object v) && v is string s ? s : "";
		}

		public static void SetInt(string key, int value)
		{
			values[key] = value;
		}

		public static void SetString(string key, string value)
		{
			values[key] = value;
		}

		public static void DeleteAll()
		{
			values.Clear();
		}

		public static void save(string path)
		{
			File.WriteAllLines(path, values.Select(p => p.Key + "\t" + (p.Value is int ? "int" : "string") + "\t" + p.Value));
		}

		public static void load(string path)
		{
			if(!File.Exists(path))
			{
				return;
			}
			foreach(string[] p in File.ReadAllLines(path).Select(l => l.Split('\t')).Where(p => p.Length == 3))
			{
				values[p[0]] = p[1] == "int" ? int.Parse(p[2]) : p[2];
			}
		}
	}

	// What Unity does between the scripts: scenes, frames, Invoke, coroutines, input.
	public static class Engine
	{
		public class Pending
		{
			public MonoBehaviour owner;
			public string method;
			public IEnumerator routine;
			public float due;
			public int frame;
			public AsyncOperation operation;
		}

		public const float frame_time = 0.1f;
		public static string[] scene_names = { "main_menu", "1" };
		public static Action<string> build;

		public static string scene;
		public static int loads;
		public static string next_scene;
		public static int load_frame;
		public static AsyncOperation loading;
		public static bool quit;
		public static int frame_count;
		public static float time;

		public static List<GameObject> objects = new List<GameObject>();
		public static List<Pending> invokes = new List<Pending>();
		public static List<Pending> routines = new List<Pending>();
		static HashSet<Component> started = new HashSet<Component>();

		public static List<string> log = new List<string>();
		public static List<string> screen = new List<string>();

		public static string click_style;
		public static int click_index;
		public static int click_seen;
		public static KeyCode key;

		static List<Component> components
		{
			get { return objects.SelectMany(o => o.components).ToList(); }
		}

		static void call(Component c, string method)
		{
			MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			if(m != null)
			{
				m.Invoke(c, null);
			}
		}

		// Replaces the scene: the builder makes its objects and inspector values, then each
		// component gets Awake and OnEnable.
		public static void load(string name)
		{
			objects.Clear();
			invokes.Clear();
			routines.Clear();
			started.Clear();
			next_scene = null;
			if(loading != null)
			{
				loading.isDone = true;
			}
			loading = null;
			scene = name;
			loads++;
			build(name);
			foreach(Component c in components)
			{
				call(c, "Awake");
				call(c, "OnEnable");
			}
		}

		// Runs a coroutine to its next yield and decides when it goes on.
		public static void step(Pending p)
		{
			if(!p.routine.MoveNext())
			{
				return;
			}
			p.frame = frame_count;
			p.due = time + (p.routine.Current is WaitForSeconds w ? w.seconds : 0);
			p.operation = p.routine.Current as AsyncOperation;
			routines.Add(p);
		}

		static bool ready(Pending p)
		{
			return p.operation != null ? p.operation.isDone : p.frame < frame_count && p.due <= time + 0.0001f;
		}

		public static void frame()
		{
			frame_count++;
			time += frame_time * Time.timeScale;
			screen.Clear();
			click_seen = 0;
			foreach(Component c in components.Where(c => started.Add(c)))
			{
				call(c, "Start");
			}
			foreach(Pending p in invokes.Where(p => p.due <= time + 0.0001f).ToList())
			{
				invokes.Remove(p);
				call(p.owner, p.method);
			}
			foreach(Pending p in routines.Where(ready).ToList())
			{
				routines.Remove(p);
				step(p);
			}
			foreach(Component c in components)
			{
				call(c, "Update");
			}
			foreach(Component c in components)
			{
				GUI.matrix = Matrix4x4.identity;
				// OnGUI runs once per component a frame, while Unity calls it for each GUI event,
				// such as layout and repaint.
				call(c, "OnGUI");
			}
			click_style = null;
			key = KeyCode.None;
			if(next_scene != null && frame_count >= load_frame)
			{
				load(next_scene);
			}
		}
	}
}
