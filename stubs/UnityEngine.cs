// A plain stand-in for the Unity engine, which no registry here serves: the members the game's scripts
// call, plus loading scenes and a frame loop for the start. No physics, no rendering: its screen is the
// console.
using System;
using System.Collections.Generic;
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
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
	}

	public struct Quaternion {
		public static Quaternion identity;
	}

	public struct JointMotor2D {
		public float motorSpeed;
	}

	public class Object {
		public string name;
		internal bool dead;

		public static implicit operator bool(Object o) { return o != null && !o.dead; }

		public static Object Instantiate(Object original) {
			return Instantiate(original, Of(original).transform.localPosition, Quaternion.identity);
		}

		// Clones the whole GameObject; a field that points inside it is pointed at the clone's counterpart.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject source = Of(original);
			var map = new Dictionary<Object, Object>();
			foreach (GameObject g in source.Tree())
				foreach (Object o in g.comps.Prepend<Object>(g))
					map[o] = (Object)o.MemberwiseClone();
			foreach (Object o in map.Values)
				for (Type t = o.GetType(); t != null; t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(o, Remap(f.GetValue(o), map));
			GameObject copy = (GameObject)map[source];
			copy.transform.localPosition = position;
			Console.WriteLine("instantiated " + copy.name);
			Application.Add(copy);
			return map[original];
		}

		static object Remap(object value, Dictionary<Object, Object> map) {
			Object o = value as Object;
			if (o != null && map.ContainsKey(o))
				return map[o];
			Object[] a = value as Object[];
			if (a == null)
				return value;
			a = (Object[])a.Clone();
			for (int i = 0; i < a.Length; i++)
				a[i] = (Object)Remap(a[i], map);
			return a;
		}

		static GameObject Of(Object o) {
			return o as GameObject ?? ((Component)o).gameObject;
		}

		/// <summary>
		/// Destroy acts at once here, taking the object and its whole subtree out of the scene and
		/// marking them dead; Unity delays actual destruction until after the current Update loop.
		/// </summary>
		public static void Destroy(GameObject obj) {
			foreach (GameObject g in obj.Tree().ToArray()) {
				Application.scene.Remove(g);
				foreach (Object o in g.comps.Prepend<Object>(g))
					o.dead = true;
			}
		}

		public static void DontDestroyOnLoad(GameObject target) {
			target.kept = true;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform;
		public bool activeSelf { get; private set; }
		internal Component[] comps;
		internal bool kept;

		public GameObject(string name, params Type[] components) {
			this.name = name;
			activeSelf = true;
			transform = new Transform();
			comps = components.Select(t => (Component)Activator.CreateInstance(t)).Prepend(transform).ToArray();
			foreach (Component c in comps)
				c.gameObject = this;
		}

		internal bool On {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.On); }
		}

		internal IEnumerable<GameObject> Tree() {
			return new[] { this }.Concat(transform.children.SelectMany(t => t.gameObject.Tree()));
		}

		public void SetActive(bool value) {
			if (activeSelf == value)
				return;
			bool was = On;
			activeSelf = value;
			if (!Application.scene.Contains(this))
				return;
			Console.WriteLine(name + (value ? " on" : " off"));
			if (was != On)
				Enable(value);
		}

		// Awake comes once, before the first OnEnable.
		internal void Enable(bool on) {
			foreach (MonoBehaviour m in comps.OfType<MonoBehaviour>()) {
				if (on && !m.awake) {
					m.awake = true;
					m.Send("Awake");
				}
				m.Send(on ? "OnEnable" : "OnDisable");
			}
			foreach (Transform t in transform.children)
				if (t.gameObject.activeSelf)
					t.gameObject.Enable(on);
		}

		public T GetComponent<T>() {
			return comps.OfType<T>().FirstOrDefault();
		}

		public static GameObject Find(string name) {
			return Application.scene.FirstOrDefault(g => g.On && g.name == name);
		}

		public static GameObject FindGameObjectWithTag(string tag) {
			return Application.scene.FirstOrDefault(g => g.On && g.tag == tag);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}

		internal void Send(string method, params object[] args) {
			MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null)
				m.Invoke(this, args);
		}
	}

	public class Transform : Component {
		public Vector3 localPosition;
		public Transform parent { get; private set; }
		internal Transform[] children = new Transform[0];

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + localPosition; }
		}

		public int childCount { get { return children.Length; } }

		public Transform GetChild(int index) {
			return children[index];
		}

		public Transform FindChild(string name) {
			return children.FirstOrDefault(t => t.gameObject.name == name);
		}

		/// <summary>
		/// Unlike Unity, the transform stays listed among an earlier parent's children, and a null
		/// parent throws instead of making the object a root.
		/// </summary>
		public void SetParent(Transform p) {
			parent = p;
			p.children = p.children.Append(this).ToArray();
		}
	}

	public class MonoBehaviour : Component {
		internal bool awake, started;

		public void Invoke(string methodName, float time) {
			Application.invokes.Add((this, methodName, Time.time + time));
		}
	}

	public class Rigidbody2D : Component {
		public Vector2 centerOfMass;
	}

	public class WheelJoint2D : Component {
		public JointMotor2D motor;
	}

	public class ParticleSystem : Component {
	}

	public class AudioSource : Component {
		public bool isPlaying { get; private set; }

		public void Play() { Set(true, "played"); }
		public void Pause() { Set(false, "paused"); }
		public void UnPause() { Set(true, "resumed"); }

		void Set(bool playing, string what) {
			isPlaying = playing;
			Console.WriteLine(gameObject.name + " sound " + what);
		}
	}

	public static class Time {
		public static float deltaTime;
		public static float timeScale = 1;
		internal static float time;
	}

	public static class Random {
		static System.Random random = new System.Random();

		public static void InitState(int seed) {
			random = new System.Random(seed);
		}

		public static int Range(int min, int max) {
			return random.Next(min, max);
		}
	}

	public static class PlayerPrefs {
		static Dictionary<string, int> ints = new Dictionary<string, int>();

		/// <summary>
		/// Values live only in memory for the process, unlike Unity, which keeps player prefs
		/// between runs; a missing key gives 0 in both.
		/// </summary>
		public static int GetInt(string key) {
			int value;
			ints.TryGetValue(key, out value);
			return value;
		}

		public static void SetInt(string key, int value) {
			ints[key] = value;
		}
	}

	public static class Application {
		public static int loadedLevel;
		internal static Func<GameObject[]>[] scenes;
		internal static List<GameObject> scene = new List<GameObject>();
		internal static List<(MonoBehaviour script, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
		internal static bool quit;
		// A power of two, so that steps of game time add up exactly.
		const float step = 1 / 64f;

		/// <summary>
		/// The new scene is built at once, in the middle of the caller's code; Unity finishes a
		/// scene load in the next frame.
		/// </summary>
		public static void LoadLevel(int level) {
			Load(level);
			foreach (MonoBehaviour m in Scripts())
				m.Send("OnLevelWasLoaded", level);
		}

		// Builds a scene from what the start registered; the first one gets no OnLevelWasLoaded.
		internal static void Load(int level) {
			foreach (GameObject g in scene.ToArray())
				if (!g.kept && g.transform.parent == null)
					Object.Destroy(g);
			loadedLevel = level;
			Console.WriteLine("scene " + level + " loaded");
			foreach (GameObject g in scenes[level]())
				Add(g);
		}

		internal static void Add(GameObject root) {
			scene.AddRange(root.Tree());
			if (root.activeSelf)
				root.Enable(true);
		}

		static MonoBehaviour[] Scripts() {
			return scene.Where(g => g.On).SelectMany(g => g.comps.OfType<MonoBehaviour>()).ToArray();
		}

		internal static void Run(float seconds) {
			for (int n = (int)Math.Round(seconds / step); n > 0 && !quit; n--) {
				Time.deltaTime = step * Time.timeScale;
				Time.time += Time.deltaTime;
				foreach (MonoBehaviour m in Scripts()) {
					if (m.dead)
						continue;
					if (!m.started) {
						m.started = true;
						m.Send("Start");
					}
					m.Send("Update");
					// FixedUpdate comes once per frame step right after Update, with the same
					// deltaTime, whereas Unity calls it on its own fixed timestep.
					m.Send("FixedUpdate");
				}
				foreach (var i in invokes.ToArray())
					if (i.due <= Time.time) {
						invokes.Remove(i);
						if (!i.script.dead)
							i.script.Send(i.method);
					}
			}
		}

		public static void Quit() {
			quit = true;
			Console.WriteLine("quit");
		}
	}
}
