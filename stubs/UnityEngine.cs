// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement): a plain host that runs the
// game's scripts as the engine would (objects, components, lifecycle, coroutines, simulated frames and
// scene loading), with only the members that the scripts, the stubs and the example call. It draws,
// plays and captures nothing: a sound is a printed line, a camera picture a named texture.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine {
	// What the host calls: scene builders by name, and the frames that drive the game.
	public static class Engine {
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static string pendingScene;
		internal static int frame;
		static bool loading;

		public static IEnumerable<GameObject> Objects => GameObject.all.ToArray();

		public static void Frame() {
			frame++;
			Time.unscaledDeltaTime = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
			Time.realtimeSinceStartup += Time.unscaledDeltaTime;
			Time.deltaTime = Time.unscaledDeltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (Component c in Live().Where(c => !c.started)) {
				c.started = true;
				if (Call(c, "Start") is IEnumerator routine) ((MonoBehaviour)c).StartCoroutine(routine);
			}
			foreach (Component c in Live()) Call(c, "Update");
			foreach (Coroutine c in coroutines.ToArray()) c.Resume();
			coroutines.RemoveAll(c => c.done);
			if (pendingScene != null) Load();
		}

		public static void Run(float seconds) {
			for (float end = Time.realtimeSinceStartup + seconds; Time.realtimeSinceStartup < end - 0.0001f; ) Frame();
		}

		static void Load() {
			string name = pendingScene;
			pendingScene = null;
			foreach (Component c in GameObject.all.ToArray().SelectMany(g => g.components.ToArray())) {
				if (c.enabledCalled) Call(c, "OnDisable");
				if (c.awoken) Call(c, "OnDestroy");
			}
			GameObject.all.Clear();
			coroutines.Clear();
			Application.loadedLevelName = name;
			loading = true;
			try { scenes[name](); } finally { loading = false; }
			Sync();
		}

		static List<Component> Live() {
			return GameObject.all.ToArray().SelectMany(g => g.components.ToArray()).Where(c => c.Live).ToList();
		}

		// Calls Awake once an object is active, and OnEnable or OnDisable when a component comes alive or
		// stops; a scene's objects are woken together once its builder has set them up.
		internal static void Sync() {
			if (loading) return;
			foreach (GameObject g in GameObject.all.ToArray()) foreach (Component c in g.components.ToArray()) {
				if (!c.awoken && g.activeInHierarchy) {
					c.awoken = true;
					Call(c, "Awake");
				}
				if (c.awoken && c.Live != c.enabledCalled) {
					c.enabledCalled = !c.enabledCalled;
					Call(c, c.enabledCalled ? "OnEnable" : "OnDisable");
				}
			}
		}

		internal static object Call(Component c, string method, params object[] args) {
			MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try {
				return m?.Invoke(c, args);
			} catch (TargetInvocationException e) {
				Debug.Log(e.InnerException);
				return null;
			}
		}
	}

	public class Object {
		public virtual string name { get; set; }
		static int lastId;
		readonly int id = ++lastId;

		public int GetInstanceID() => id;

		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
			GameObject copy = original.Copy(null);
			// The copy is shallow: fields pointing at other objects, and lists such as an
			// Animation's states, still point at the original's, whereas Unity's Instantiate gives
			// the copy its own lists and redirects references inside the copied hierarchy to the
			// copies.
			copy.name += "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.Sync();
			return copy;
		}

		/// <summary>
		/// Unity's Object.ToString also appends the type in brackets; here only the name is given,
		/// or the type name when there is no name.
		/// </summary>
		public override string ToString() => name ?? GetType().Name;
	}

	public class GameObject : Object {
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public Transform transform;

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			all.Add(this);
		}

		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value) {
			activeSelf = value;
			Engine.Sync();
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T { gameObject = this };
			components.Add(c);
			Engine.Sync();
			return c;
		}

		public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);
		public T GetComponent<T>() where T : class => GetComponent(typeof(T)) as T;
		public T[] GetComponents<T>() where T : class => components.OfType<T>().ToArray();

		/// <summary>
		/// A plain name only; Unity's Find also accepts a path with slashes.
		/// </summary>
		public static GameObject Find(string name) => all.Find(g => g.name == name && g.activeInHierarchy);
		/// <summary>
		/// A tag that is not defined gives null here, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => all.Find(g => g.tag == tag && g.activeInHierarchy);

		// Calls the method of that name, private ones too, on each of the object's components.
		public void SendMessage(string methodName) {
			// A message that no component handles passes silently, whereas Unity's SendMessage by
			// default logs an error when no receiver has the method.
			foreach (Component c in components.ToArray()) Engine.Call(c, methodName);
		}

		internal GameObject Copy(Transform parent) {
			GameObject copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			foreach (Component c in components.Where(c => !(c is Transform))) copy.components.Add(c.Copy(copy));
			foreach (Transform child in transform) child.gameObject.Copy(copy.transform);
			return copy;
		}
	}

	public class Component : Object {
		internal bool awoken, enabledCalled, started;
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		internal virtual bool Live => gameObject.activeInHierarchy;

		public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
		public bool CompareTag(string tag) => gameObject.tag == tag;

		internal Component Copy(GameObject owner) {
			Component c = (Component)MemberwiseClone();
			c.gameObject = owner;
			c.awoken = c.enabledCalled = c.started = false;
			return c;
		}
	}

	public class Behaviour : Component {
		bool isEnabled = true;
		public bool enabled { get => isEnabled; set { isEnabled = value; Engine.Sync(); } }
		internal override bool Live => isEnabled && base.Live;
	}

	public class MonoBehaviour : Behaviour {
		public static void print(object message) => Debug.Log(message);

		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine c = new Coroutine { owner = this, routine = routine };
			Engine.coroutines.Add(c);
			c.Step();
			return c;
		}

		public Coroutine StartCoroutine(string methodName, object value) => StartCoroutine((IEnumerator)Engine.Call(this, methodName, value));
	}

	public sealed class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		int frame;

		internal void Step() {
			frame = Engine.frame;
			try {
				done = !routine.MoveNext();
			} catch (Exception e) {
				Debug.Log(e);
				done = true;
			}
		}

		// Resumes once a frame has passed, the wait is over or the awaited coroutine has ended; a
		// coroutine stops with its object.
		internal void Resume() {
			if (done || frame == Engine.frame) return;
			done = !owner.gameObject.activeInHierarchy;
			if (done || routine.Current is WaitForSeconds w && Time.time < w.until || routine.Current is Coroutine c && !c.done) return;
			Step();
		}
	}

	public class WaitForSeconds {
		internal readonly float until;
		/// <summary>
		/// The wait is counted from construction, whereas Unity counts it from when the coroutine
		/// yields it; the two agree when it is created in the yield statement.
		/// </summary>
		public WaitForSeconds(float seconds) { until = Time.time + seconds; }
	}

	public class Transform : Component, IEnumerable {
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform>();
		internal Vector3 localPosition;
		internal Quaternion localRotation = Quaternion.identity;

		// A new parent keeps the world position and rotation.
		public Transform parent {
			get => parentTransform;
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = p;
				rotation = r;
				Engine.Sync();
			}
		}

		public Vector3 position {
			get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
			set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
		}

		public Quaternion rotation {
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
		}

		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		internal Vector3(N.Vector3 v) : this(v.X, v.Y, v.Z) { }
		internal N.Vector3 Numerics => new N.Vector3(x, y, z);

		public float magnitude => Numerics.Length();
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
		public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		/// <summary>
		/// Exact comparison, whereas Unity's == treats vectors that are very close as equal.
		/// </summary>
		public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
		public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
	}

	// Rotations, in the engine's order (z, then x, then y) and its left-handed axes.
	public struct Quaternion {
		const float Deg = MathF.PI / 180;
		public float x, y, z, w;
		Quaternion(N.Quaternion q) { x = q.X; y = q.Y; z = q.Z; w = q.W; }
		N.Quaternion Numerics => new N.Quaternion(x, y, z, w);

		public static Quaternion identity => new Quaternion(N.Quaternion.Identity);
		public static Quaternion Euler(Vector3 e) => new Quaternion(N.Quaternion.CreateFromYawPitchRoll(e.y * Deg, e.x * Deg, e.z * Deg));
		public static Quaternion AngleAxis(float angle, Vector3 axis) => new Quaternion(N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(axis.Numerics), angle * Deg));
		public static Quaternion Inverse(Quaternion q) => new Quaternion(N.Quaternion.Inverse(q.Numerics));

		public static Quaternion LookRotation(Vector3 forward) {
			N.Vector3 f = N.Vector3.Normalize(forward.Numerics), right = N.Vector3.Normalize(N.Vector3.Cross(N.Vector3.UnitY, f)), up = N.Vector3.Cross(f, right);
			return new Quaternion(N.Quaternion.CreateFromRotationMatrix(new N.Matrix4x4(right.X, right.Y, right.Z, 0, up.X, up.Y, up.Z, 0, f.X, f.Y, f.Z, 0, 0, 0, 0, 1)));
		}

		public Vector3 eulerAngles => new Vector3(
			Degrees(MathF.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1))),
			Degrees(MathF.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y))),
			Degrees(MathF.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));
		static float Degrees(float radians) => (radians / Deg + 360) % 360;

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.Numerics * b.Numerics);
		public static Vector3 operator *(Quaternion q, Vector3 v) => new Vector3(N.Vector3.Transform(v.Numerics, q.Numerics));
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color black => new Color(0, 0, 0, 1);
		public override string ToString() => $"RGBA({r:0.##}, {g:0.##}, {b:0.##}, {a:0.##})";
	}

	public struct RaycastHit { }

	public static class Random {
		static readonly System.Random random = new System.Random();
		/// <summary>
		/// max is excluded here; Unity's float Range can return max itself.
		/// </summary>
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
		public static int Range(int min, int max) => random.Next(min, max);
	}

	// Simulated time: a frame lasts 1/Application.targetFrameRate seconds, whatever the wall clock says.
	public static class Time {
		public static float time, deltaTime, unscaledDeltaTime, realtimeSinceStartup, timeScale = 1;
	}

	public static class Application {
		public static int targetFrameRate = -1;
		public static bool isEditor, runInBackground;
		public static string persistentDataPath = "", loadedLevelName = "";

		// Takes effect at the end of the frame.
		public static void LoadLevel(string name) {
			if (name != null && Engine.scenes.ContainsKey(name)) Engine.pendingScene = name;
			else Debug.Log("Error: scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
		}
	}

	public static class Debug {
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Values live only in memory for this run, unlike Unity, which keeps them on disk between
		/// runs.
		/// </summary>
		static readonly Dictionary<string, int> values = new Dictionary<string, int>();
		public static void SetInt(string key, int value) => values[key] = value;
		public static bool HasKey(string key) => values.ContainsKey(key);
		public static void DeleteKey(string key) => values.Remove(key);
	}

	public struct Resolution { public int width; }

	public static class Screen {
		public static int width = 1280, height = 800;
		public static Resolution currentResolution => new Resolution { width = width };
	}

	public static class SystemInfo {
		public static int systemMemorySize = (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20);
	}

	public static class Resources {
		// Art ships as Resources/NAME.png beside the program.
		public static T Load<T>(string path) where T : Object, new() =>
			File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png")) ? new T { name = path } : null;
	}

	public class Sprite : Object { }
	public class AudioClip : Object { }
	public class Texture : Object { }

	public class RenderTexture : Texture {
		public int width, height, depth;
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
		public override string ToString() => $"RenderTexture {width}x{height}";
	}

	public struct WebCamDevice { public string name; }

	public class WebCamTexture : Texture {
		public static WebCamDevice[] devices = new WebCamDevice[0];
		public string deviceName;
		public bool isPlaying;
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		public override string ToString() => $"WebCamTexture {deviceName}" + (isPlaying ? " playing" : "");
	}

	public class Material : Object {
		public Texture mainTexture;
		public override string ToString() => "Material (" + (mainTexture?.ToString() ?? "no texture") + ")";
	}

	public class Camera : Behaviour {
		public float orthographicSize = 5;
		public RenderTexture targetTexture;
		public static Camera main => GameObject.all.Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.Live);
	}

	public class Renderer : Component {
		public Material[] materials;
		/// <summary>
		/// Returns the shared first material, whereas Unity's renderer.material makes and returns a
		/// copy for this renderer.
		/// </summary>
		public Material material => materials[0];
	}

	public class Collider : Behaviour { }
	public class Light : Behaviour { public float intensity = 1; }
	public class ParticleSystem : Component { public float emissionRate; }

	public class AnimationState {
		public string name;
		public float speed = 1;
		public override string ToString() => $"{name} at speed {speed:0.##}";
	}

	// Records the clip it plays; nothing is sampled, so there is no time to rewind.
	public class Animation : Behaviour, IEnumerable {
		public List<AnimationState> states = new List<AnimationState>();
		public string playing;
		public void Play(string animation) => playing = animation;
		public void Rewind() { }
		public IEnumerator GetEnumerator() => states.GetEnumerator();
	}

	public class AudioSource : Behaviour {
		public float volume = 1;
		public void PlayOneShot(AudioClip clip) => Debug.Log("Sound: " + clip);
	}

	public class CanvasRenderer {
		internal float alpha = 1;
		public void SetAlpha(float alpha) => this.alpha = alpha;
		public override string ToString() => "alpha " + alpha.ToString("0.##");
	}
}

namespace UnityEngine.SceneManagement {
	public struct Scene { public string name; }

	public static class SceneManager {
		public static Scene GetActiveScene() => new Scene { name = Application.loadedLevelName };
	}
}
