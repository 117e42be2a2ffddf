// Stand-in for the Unity engine (UnityEngine, Unity 4 API): only the members that the game's scripts
// call, and Engine, the player loop that a host drives one frame at a time. Nothing is drawn and no
// sound is played: GUI keeps what each frame draws, physics is velocity, gravity and box overlaps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		// A critically damped spring towards target, solved exactly over one frame.
		public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 velocity, float smoothTime) {
			return new Vector3(Damp(current.x, target.x, ref velocity.x, smoothTime),
			                   Damp(current.y, target.y, ref velocity.y, smoothTime),
			                   Damp(current.z, target.z, ref velocity.z, smoothTime));
		}

		static float Damp(float current, float target, ref float velocity, float smoothTime) {
			float w = 2f / smoothTime, t = Time.deltaTime, e = (float)Math.Exp(-w * t);
			float c = current - target, k = velocity + w * c;
			velocity = (velocity - w * k * t) * e;
			return target + (c + k * t) * e;
		}
	}

	public struct Quaternion {
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains(Vector2 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color black { get { return new Color(0, 0, 0, 1); } }
		public static Color red { get { return new Color(1, 0, 0, 1); } }
		public static Color green { get { return new Color(0, 1, 0, 1); } }
		public static Color yellow { get { return new Color(1, 0.92f, 0.016f, 1); } }
	}

	public enum KeyCode { None, Escape }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum RigidbodyConstraints { None }

	public struct Touch {
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Mathf {
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
		public static float Clamp01(float value) { return value < 0 ? 0 : value > 1 ? 1 : value; }
		public static int Abs(int value) { return Math.Abs(value); }
		public static float Abs(float value) { return Math.Abs(value); }
	}

	public static class Random {
		/// <summary>
		/// Seeded with 1, and again at each Engine.Launch, so runs repeat; Unity seeds its
		/// generator differently on each start.
		/// </summary>
		static System.Random generator = new System.Random(1);
		public static int seed { set { generator = new System.Random(value); } }
		public static int Range(int min, int max) { return generator.Next(min, max); }
	}

	public static class Time {
		/// <summary>
		/// Engine.Frame sets deltaTime to a fixed 1/60 s times timeScale, where Unity measures the
		/// real length of each frame.
		/// </summary>
		public static float time, deltaTime, timeScale = 1;
	}

	public static class Screen {
		public static int width = 1080, height = 1920;
	}

	/// <summary>The phone's input for one frame, handed in by the host.</summary>
	public static class Input {
		public static Touch? touch;
		public static KeyCode key;
		public static int touchCount { get { return touch.HasValue ? 1 : 0; } }
		/// <summary>
		/// The index is ignored and the frame's one touch is returned, and Value throws when there
		/// is none; Unity returns the touch at that index.
		/// </summary>
		public static Touch GetTouch(int index) { return touch.Value; }
		public static bool GetKeyDown(KeyCode k) { return k == key; }
	}

	public static class Application {
		public static int targetFrameRate;
		public static int loadedLevel;
		public static void LoadLevel(int level) { Engine.levelToLoad = level; }
		public static void Quit() { Engine.quit = true; }
		/// <summary>
		/// Only logs the address, where Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class QualitySettings {
		static int level = 3;
		public static void IncreaseLevel() { if (level < 5) level++; }
		public static void DecreaseLevel() { if (level > 0) level--; }
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	/// <summary>Kept in a plain text file, one key=value a line, or in memory when no file is named.</summary>
	public static class PlayerPrefs {
		static Dictionary<string, string> prefs = new Dictionary<string, string>();
		static string file;

		public static void Load(string path) {
			file = path;
			prefs = new Dictionary<string, string>();
			if (path != null && File.Exists(path))
				foreach (string line in File.ReadAllLines(path))
					if (line.IndexOf('=') > 0) prefs[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
		}

		public static int GetInt(string key) { int v; return int.TryParse(GetString(key), out v) ? v : 0; }
		public static string GetString(string key) { string v; return prefs.TryGetValue(key, out v) ? v : ""; }
		public static void SetInt(string key, int value) { SetString(key, value.ToString()); }

		public static void SetString(string key, string value) {
			if (GetString(key) == value && prefs.ContainsKey(key)) return;
			prefs[key] = value;
			// Writes the whole file at each changed value; Unity keeps changes in memory until
			// PlayerPrefs.Save or quitting.
			if (file != null) File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Resources {
		public static Object Load(string path) {
			// The path is used as given, extension included, and any file found becomes a
			// TextAsset; Unity's path leaves the extension out.
			string f = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			return File.Exists(f) ? new TextAsset { name = path, text = File.ReadAllText(f) } : null;
		}
	}

	public class Object {
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object o) { return o != null; }
		public static bool operator ==(Object a, Object b) {
			bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
			return an || bn ? an && bn : (object)a == (object)b;
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return base.Equals(o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		static GameObject Root(Object o) { return o as GameObject ?? ((Component)o).gameObject; }

		public static Object Instantiate(Object original) {
			return Instantiate(original, Root(original).transform.position, Quaternion.identity);
		}

		/// <summary>Copies the object, its children and its components' fields into the scene, then wakes them.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject source = Root(original);
			// Components are copied field by field, so a field that points inside the prefab still
			// points at the prefab, not the copy; Unity remaps such references to the copy. The
			// rotation argument is ignored.
			GameObject copy = source.Copy(null, position - source.transform.position);
			copy.name = source.name + "(Clone)";
			foreach (GameObject g in copy.Tree())
				foreach (Component c in g.components) Engine.Wake(c);
			return original is GameObject ? copy : copy.components[source.components.IndexOf((Component)original)];
		}

		/// <summary>
		/// Destruction happens at once, where Unity defers Destroy to the end of the frame.
		/// </summary>
		public static void Destroy(Object obj) {
			GameObject root = obj as GameObject;
			// A destroyed component stays in its object's list and GetComponent still returns it;
			// Unity removes it.
			if (root == null) { obj.destroyed = true; return; }
			root.transform.parent = null;
			foreach (GameObject g in root.Tree()) {
				foreach (Component c in g.components) {
					if (g.inScene) Engine.Send(c, "OnDestroy");
					c.destroyed = true;
				}
				g.destroyed = true;
				Engine.objects.Remove(g);
			}
		}

		public static void DontDestroyOnLoad(Object target) { Root(target).keep = true; }
	}

	public class TextAsset : Object {
		public string text;
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform;
		internal bool active = true, inScene = true, keep;
		internal List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			Engine.objects.Add(this);
			transform = AddComponent<Transform>();
		}

		public void SetActive(bool value) { active = value; }
		internal bool live { get { return inScene && !destroyed && active && (transform.parent == null || transform.parent.gameObject.live); } }

		/// <summary>Each public GUIStyle field left null gets a new style named after the field, as Unity's serializer fills them.</summary>
		public T AddComponent<T>() where T : Component, new() {
			// Awake waits for the next Engine.Frame, where Unity calls it during AddComponent on
			// an active object.
			T c = new T();
			foreach (FieldInfo f in typeof(T).GetFields())
				if (f.FieldType == typeof(GUIStyle) && f.GetValue(c) == null) f.SetValue(c, new GUIStyle { name = f.Name });
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component {
			foreach (Component c in components) if (c is T) return (T)c;
			return null;
		}

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(g => g.live && g.name == name); }
		public static GameObject FindGameObjectWithTag(string tag) { return Engine.objects.FirstOrDefault(g => g.live && g.tag == tag); }

		internal List<GameObject> Tree() {
			List<GameObject> all = new List<GameObject> { this };
			foreach (Transform child in transform.children.ToArray()) all.AddRange(child.gameObject.Tree());
			return all;
		}

		internal GameObject Copy(Transform parent, Vector3 shift) {
			GameObject g = new GameObject(name) { tag = tag, active = active };
			g.transform.position = transform.position + shift;
			g.transform.eulerAngles = transform.eulerAngles;
			g.transform.parent = parent;
			foreach (Component c in components) {
				if (c is Transform) continue;
				Component k = c.Clone();
				k.gameObject = g;
				g.components.Add(k);
			}
			foreach (Transform child in transform.children.ToArray()) child.gameObject.Copy(g.transform, shift);
			return g;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public AudioSource audio { get { return gameObject.audio; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		internal Component Clone() { return (Component)MemberwiseClone(); }
	}

	public class Transform : Component {
		/// <summary>
		/// A plain world position: moving a parent does not move its children here, as it would in
		/// Unity.
		/// </summary>
		public Vector3 position;
		Vector3 euler;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Vector3 eulerAngles {
			get { return new Vector3(Angle(euler.x), Angle(euler.y), Angle(euler.z)); }
			set { euler = value; }
		}
		static float Angle(float a) { return (a % 360 + 360) % 360; }
		public void Rotate(Vector3 eulers) { euler = euler + eulers; }

		public Transform parent {
			get { return parentTransform; }
			set {
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
			}
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awake, started;
		public void Invoke(string methodName, float time) { Engine.invokes.Add(Tuple.Create(this, methodName, Time.time + time)); }
		public Coroutine StartCoroutine(IEnumerator routine) { Engine.Step(this, routine); return new Coroutine(); }
		public static void print(object message) { Debug.Log(message); }
	}

	public class Coroutine { }
	public class YieldInstruction { }
	public class WaitForEndOfFrame : YieldInstruction { }
	public class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		/// <summary>
		/// useGravity defaults to false here, where Unity's default is true, so only bodies that
		/// set it fall.
		/// </summary>
		public bool useGravity;
		public RigidbodyConstraints constraints;
		public void AddForce(Vector3 force) { velocity = velocity + force * Engine.step; }
	}

	public class Collider : Component { }
	public class BoxCollider : Collider {
		public Vector3 size = new Vector3(1, 1, 1);
	}
	public class Collision {
		public GameObject gameObject;
	}

	public class AudioSource : Behaviour {
		public float pitch = 1, volume = 1;
		public void Play() { }
		public void Stop() { }
	}

	public class ParticleSystem : Component {
		public void Play() { }
		public void Stop() { }
	}

	public class Material : Object {
		public Texture mainTexture;
	}
	public class Renderer : Component {
		public Material material = new Material();
	}

	public class Texture : Object {
		public int width, height;
	}
	public class Texture2D : Texture {
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
	}
	public class RenderTexture : Texture {
		public static RenderTexture active;
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
	}
	public class Camera : Behaviour {
		public RenderTexture targetTexture;
		public void Render() { }
	}

	public class GUIStyleState {
		public Texture2D background;
		public Color textColor;
	}
	public class GUIStyle {
		public string name = "";
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	public enum EventType { Repaint }
	/// <summary>The one OnGUI call of a frame here is the repaint.</summary>
	public class Event {
		public static Event current = new Event();
		public EventType type = EventType.Repaint;
	}

	/// <summary>Keeps the controls drawn in a frame; a click handed in for a frame presses the first button drawn under it.</summary>
	public static class GUI {
		public static List<(Rect rect, string text, string style, bool button)> drawn = new List<(Rect, string, string, bool)>();
		public static Vector2? click;
		public static Color color = Color.white;
		public static int depth;

		public static void Box(Rect position, string text, GUIStyle style) { drawn.Add((position, text, style.name, false)); }
		public static void DrawTexture(Rect position, Texture image) { }

		public static bool Button(Rect position, string text, GUIStyle style) {
			drawn.Add((position, text, style.name, true));
			if (click == null || !position.Contains(click.Value)) return false;
			click = null;
			return true;
		}
	}

	/// <summary>
	/// The player loop that Unity runs on the phone: a host builds the scene, hands in input and calls
	/// Frame sixty times a game second.
	/// </summary>
	public static class Engine {
		public const float step = 1f / 60;
		public static List<GameObject> objects = new List<GameObject>();
		public static bool quit;
		internal static int levelToLoad = -1;
		internal static List<Tuple<MonoBehaviour, string, float>> invokes = new List<Tuple<MonoBehaviour, string, float>>();
		static List<Tuple<MonoBehaviour, IEnumerator, float>> routines = new List<Tuple<MonoBehaviour, IEnumerator, float>>();
		static HashSet<(BoxCollider, BoxCollider)> contacts = new HashSet<(BoxCollider, BoxCollider)>();
		static Action level;

		/// <summary>A fresh start of the game: level 0 is built by scene, now and at each LoadLevel.</summary>
		public static void Launch(Action scene, string prefsFile) {
			objects = new List<GameObject>();
			invokes.Clear(); routines.Clear(); contacts.Clear(); GUI.drawn.Clear();
			Time.time = 0; Time.timeScale = 1; AudioListener.volume = 1; Random.seed = 1;
			quit = false; levelToLoad = -1; Application.loadedLevel = 0;
			PlayerPrefs.Load(prefsFile);
			level = scene;
			scene();
		}

		/// <summary>Takes a built object and its children out of the scene, as a prefab to instantiate.</summary>
		public static Transform Prefab(GameObject g) {
			foreach (GameObject o in g.Tree()) { o.inScene = false; objects.Remove(o); }
			return g.transform;
		}

		public static void Frame() {
			Time.deltaTime = step * Time.timeScale;
			Time.time += Time.deltaTime;
			List<MonoBehaviour> scripts = Scripts();
			foreach (MonoBehaviour b in scripts) if (Live(b)) Wake(b);
			foreach (MonoBehaviour b in scripts) if (Live(b) && !b.started) { b.started = true; Send(b, "Start"); }
			foreach (MonoBehaviour b in scripts) if (Live(b) && b.started) Send(b, "Update");
			foreach (var i in invokes.Where(i => i.Item3 <= Time.time).ToList()) {
				invokes.Remove(i);
				if (i.Item1) Send(i.Item1, i.Item2);
			}
			Resume(false);
			// Physics runs after Update and the invokes here, where Unity steps physics before
			// Update.
			Physics();
			GUI.drawn.Clear();
			foreach (MonoBehaviour b in Scripts()) if (Live(b)) Send(b, "OnGUI");
			GUI.click = null;
			Resume(true);
			Input.touch = null;
			Input.key = KeyCode.None;
			if (levelToLoad >= 0) Load();
		}

		static List<MonoBehaviour> Scripts() { return objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList(); }
		static bool Live(Behaviour b) { return b && b.enabled && b.gameObject.live; }

		internal static void Wake(Component c) {
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && !b.awake) { b.awake = true; Send(b, "Awake"); }
		}

		internal static void Send(Component c, string method, params object[] args) {
			MethodInfo m = c is MonoBehaviour ? c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) : null;
			// An exception from a script passes straight to the host and stops the frame; Unity
			// logs it and carries on.
			if (m != null) m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
		}

		/// <summary>Runs a coroutine to its next yield; WaitForSeconds counts scaled time, anything else waits a frame.</summary>
		internal static void Step(MonoBehaviour owner, IEnumerator routine) {
			if (!routine.MoveNext()) return;
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			float at = routine.Current is WaitForEndOfFrame ? -1 : Time.time + (wait != null ? wait.seconds : 0);
			routines.Add(Tuple.Create(owner, routine, at));
		}

		static void Resume(bool endOfFrame) {
			foreach (var r in routines.Where(r => endOfFrame ? r.Item3 < 0 : r.Item3 >= 0 && r.Item3 <= Time.time).ToList()) {
				routines.Remove(r);
				if (r.Item1) Step(r.Item1, r.Item2);
			}
		}

		static void Physics() {
			foreach (GameObject g in objects.ToList()) {
				Rigidbody body = g.GetComponent<Rigidbody>();
				if (body == null || !g.live) continue;
				if (body.useGravity) body.velocity.y -= 9.81f * Time.deltaTime;
				g.transform.position = g.transform.position + body.velocity * Time.deltaTime;
			}
			List<BoxCollider> boxes = objects.Where(g => g.live).Select(g => g.GetComponent<BoxCollider>()).Where(b => b != null).ToList();
			for (int i = 0; i < boxes.Count; i++)
				for (int j = i + 1; j < boxes.Count; j++) {
					BoxCollider a = boxes[i], b = boxes[j];
					Vector3 d = a.transform.position - b.transform.position, s = (a.size + b.size) * 0.5f;
					bool touching = Math.Abs(d.x) < s.x && Math.Abs(d.y) < s.y && Math.Abs(d.z) < s.z;
					if (!touching) contacts.Remove((a, b));
					else if (contacts.Add((a, b))) {
						// Any two overlapping boxes get OnCollisionEnter, with or without a
						// Rigidbody, and no OnCollisionExit follows; Unity needs a Rigidbody on
						// one of them.
						foreach (Component c in a.gameObject.components.ToList()) Send(c, "OnCollisionEnter", new Collision { gameObject = b.gameObject });
						foreach (Component c in b.gameObject.components.ToList()) Send(c, "OnCollisionEnter", new Collision { gameObject = a.gameObject });
					}
				}
		}

		/// <summary>Application.LoadLevel, at the end of the frame: all but the kept objects go, the level is built again.</summary>
		static void Load() {
			Application.loadedLevel = levelToLoad;
			levelToLoad = -1;
			foreach (GameObject g in objects.ToList()) if (g && !g.keep && g.transform.parent == null) Object.Destroy(g);
			level();
			foreach (GameObject g in objects.ToList())
				foreach (Component c in g.components.ToList()) if (g.live) Send(c, "OnLevelWasLoaded", Application.loadedLevel);
		}
	}
}
