// Stand-in for the Unity engine, in memory: what the scripts and the example use. The host calls Engine.Frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name { get; set; }
		internal bool destroyed;

		public static implicit operator bool(Object o) => o != null && !o.destroyed;

		/// <summary>
		/// Acts at once and takes only GameObjects; passing a component throws InvalidCastException
		/// here, while Unity destroys just that component, after the current Update loop.
		/// </summary>
		public static void Destroy(Object o) {
			var g = (GameObject)o;
			GameObject.scene.Remove(g);
			g.destroyed = true;
			g.components.ForEach(c => c.destroyed = true);
		}

		public static void DestroyObject(Object o) { Destroy(o); }

		// Its components are new, with the original's public fields.
		public static Object Instantiate(Object original) {
			var g = (GameObject)original;
			// The copy keeps the original's name, where Unity appends "(Clone)".
			var copy = new GameObject(g.name);
			foreach (var c in g.components) {
				var d = c is Transform ? copy.transform : copy.AddComponent(c.GetType());
				foreach (var field in c.GetType().GetFields()) { field.SetValue(d, field.GetValue(c)); }
			}
			return copy;
		}
	}

	public class GameObject : Object {
		// The live objects of the loaded level.
		public static List<GameObject> scene = new();
		internal List<Component> components = new();
		public string tag;
		public Transform transform;

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			scene.Add(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type) {
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();
		public static GameObject Find(string name) => scene.Find(g => g.name == name);
		public static GameObject[] FindGameObjectsWithTag(string tag) => scene.FindAll(g => g.tag == tag).ToArray();
		internal static T[] All<T>() => scene.SelectMany(g => g.GetComponents<T>()).ToArray();
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public bool enabled = true;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public GUITexture guiTexture => GetComponent<GUITexture>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Renderer renderer => GetComponent<Renderer>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
	}

	public class MonoBehaviour : Component {
		internal bool started;
	}

	public class Transform : Component {
		public Transform parent;
		public Vector3 localPosition, localEulerAngles, localScale = new Vector3(1, 1, 1);

		// A child follows its parent; its offset is not turned, as it lies on the y axis here.
		public Vector3 position {
			get => parent ? parent.position + localPosition : localPosition;
			set => localPosition = parent ? value - parent.position : value;
		}

		public Quaternion rotation {
			get => new Quaternion(parent ? parent.rotation.eulerAngles + localEulerAngles : localEulerAngles);
			set => localEulerAngles = parent ? value.eulerAngles - parent.rotation.eulerAngles : value.eulerAngles;
		}

		public Vector3 forward => TransformDirection(Vector3.forward);
		public void Rotate(float x, float y, float z) { localEulerAngles += new Vector3(x, y, z); }
		public void Translate(float x, float y, float z) { position += TransformDirection(new Vector3(x, y, z)); }

		public void LookAt(Vector3 target) {
			var d = target - position;
			var angles = new Vector3(-(float)Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)), (float)Math.Atan2(d.x, d.z), 0);
			rotation = new Quaternion(angles * (float)(180 / Math.PI));
		}

		// Turned by the Euler angles x (down), then y (right); z is 0 here.
		public Vector3 TransformDirection(Vector3 v) {
			double a = rotation.eulerAngles.x * Math.PI / 180, b = rotation.eulerAngles.y * Math.PI / 180;
			double y = v.y * Math.Cos(a) - v.z * Math.Sin(a), z = v.y * Math.Sin(a) + v.z * Math.Cos(a);
			return new Vector3((float)(v.x * Math.Cos(b) + z * Math.Sin(b)), (float)y, (float)(z * Math.Cos(b) - v.x * Math.Sin(b)));
		}
	}

	public class Camera : Component {
		public float fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000;
		public static Camera main => GameObject.All<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera");
	}

	public class Renderer : Component {
		public Bounds bounds => new Bounds(transform.position, transform.localScale);
	}

	public class MeshRenderer : Renderer {
	}

	public class Collider : Component {
		public bool isTrigger;
		public Bounds bounds => new Bounds(transform.position, transform.localScale);
	}

	public class CharacterController : Collider {
		public void Move(Vector3 motion) { transform.position += motion; }
	}

	public class Rigidbody : Component {
		public bool freezeRotation;
	}

	public class GUITexture : Component {
		public Color color;
		// Its rect on the screen, in pixels from the bottom left.
		public Rect pixelInset;
		public bool HitTest(Vector2 screenPosition) => pixelInset.Contains(screenPosition);
	}

	public class GUIText : Component {
		public string text;
	}

	public class AudioClip : Object {
	}

	// A played clip's name is printed.
	public class AudioSource : Component {
		public bool isPlaying;
		public void PlayOneShot(AudioClip clip) {
			Console.WriteLine("sound: " + clip.name);
			isPlaying = true;
		}
		public void Stop() { isPlaying = false; }
	}

	public class AddComponentMenu : Attribute {
		public AddComponentMenu(string menuName) { }
	}

	public record struct Vector2(float x, float y);

	public record struct Vector3(float x, float y, float z) {
		public static Vector3 forward => new Vector3(0, 0, 1);
		internal float this[int i] => i == 0 ? x : i == 1 ? y : z;
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
		public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
		internal static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public static float Distance(Vector3 a, Vector3 b) => (float)Math.Sqrt(Dot(a - b, a - b));
		/// <summary>
		/// A zero vector turns into NaN components here, while Unity leaves it zero.
		/// </summary>
		public void Normalize() { this = this * (1 / Distance(this, new Vector3())); }
	}

	// Holds Euler angles in degrees.
	public record struct Quaternion(Vector3 eulerAngles);

	public record struct Color(float a);

	public record struct Rect(float x, float y, float width, float height) {
		internal bool Contains(Vector2 p) => p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;
	}

	public struct Bounds {
		public Vector3 center, extents;
		public Bounds(Vector3 center, Vector3 size) {
			this.center = center;
			extents = new Vector3(Math.Abs(size.x), Math.Abs(size.y), Math.Abs(size.z)) * 0.5f;
		}
		internal bool Intersects(Bounds b) {
			for (int i = 0; i < 3; i++) {
				if (Math.Abs(center[i] - b.center[i]) > extents[i] + b.extents[i]) { return false; }
			}
			return true;
		}
	}

	public struct Plane {
		internal Vector3 normal;
		internal float distance;
		internal Plane(Vector3 normal, Vector3 point) { this.normal = normal; distance = -Vector3.Dot(normal, point); }
	}

	public struct RaycastHit {
	}

	public static class Mathf {
		public static float Abs(float f) => Math.Abs(f);
		public static float Clamp(float value, float min, float max) => Math.Min(Math.Max(value, min), max);
		public static float Ceil(float f) => (float)Math.Ceiling(f);
	}

	public static class GeometryUtility {
		public static Plane[] CalculateFrustumPlanes(Camera camera) {
			var t = camera.transform;
			Vector3 p = t.position, f = t.forward, r = t.TransformDirection(new Vector3(1, 0, 0)), u = t.TransformDirection(new Vector3(0, 1, 0));
			float h = (float)Math.Tan(camera.fieldOfView * Math.PI / 360), w = h * Screen.width / Screen.height;
			return new[] { new Plane(f * w + r, p), new Plane(f * w - r, p), new Plane(f * h + u, p), new Plane(f * h - u, p),
				new Plane(f, p + f * camera.nearClipPlane), new Plane(f * -1, p + f * camera.farClipPlane) };
		}

		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds) {
			foreach (var plane in planes) {
				Vector3 n = plane.normal, e = bounds.extents;
				if (Vector3.Dot(n, bounds.center) + Math.Abs(n.x) * e.x + Math.Abs(n.y) * e.y + Math.Abs(n.z) * e.z + plane.distance < 0) { return false; }
			}
			return true;
		}
	}

	public static class Physics {
		// A ray that starts inside a collider's box does not hit it.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) {
			// hitInfo is always left empty here, while Unity fills it with the hit.
			hitInfo = new RaycastHit();
			foreach (var collider in GameObject.All<Collider>()) {
				var b = collider.bounds;
				float near = float.MinValue, far = maxDistance;
				for (int i = 0; i < 3; i++) {
					float a = (b.center[i] - b.extents[i] - origin[i]) / direction[i], c = (b.center[i] + b.extents[i] - origin[i]) / direction[i];
					near = Math.Max(near, Math.Min(a, c));
					far = Math.Min(far, Math.Max(a, c));
				}
				if (collider.enabled && near >= 0 && near <= far) { return true; }
			}
			return false;
		}
	}

	public enum KeyCode { None, Escape }

	public enum TouchPhase { Began, Moved }

	public struct Touch {
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	// What the host sets for this frame; the frame clears it.
	public static class Input {
		public static Touch[] touches = new Touch[0];
		public static KeyCode keyDown;
		public static Vector2? mouseUp;
		public static Dictionary<string, float> axes = new();
		public static int touchCount => touches.Length;
		public static Touch GetTouch(int index) => touches[index];
		/// <summary>
		/// Only one key can be down per frame here, unlike Unity.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) => key == keyDown;
		public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
	}

	public static class Screen {
		public static int width = 1024, height = 768;
		public static bool lockCursor;
	}

	public static class Time {
		/// <summary>
		/// Fixed at 0.02 s whatever real time passes, unlike Unity's measured frame time.
		/// </summary>
		public static float deltaTime = 0.02f;
	}

	public static class Random {
		static System.Random random = new();
		/// <summary>
		/// Never reaches 1 here, while Unity's range includes 1.
		/// </summary>
		public static float value => (float)random.NextDouble();
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class PlayerPrefs {
		static Dictionary<string, int> ints = new();
		public static int GetInt(string key) => ints.GetValueOrDefault(key);
		/// <summary>
		/// Kept in memory only and lost when the process ends, while Unity stores it on disk.
		/// </summary>
		public static void SetInt(string key, int value) { ints[key] = value; }
	}

	public static class Resources {
		public static Dictionary<string, Object> assets = new();
		/// <summary>
		/// An unknown path throws KeyNotFoundException here, while Unity returns null.
		/// </summary>
		public static Object Load(string path) => assets[path];
	}

	public static class GUI {
		// This frame's mouse release in the rect, which is from the top left.
		public static bool Button(Rect position, string text) => Input.mouseUp is Vector2 p && position.Contains(new Vector2(p.x, Screen.height - p.y));
	}

	public static class Application {
		// The host's layout of each level.
		public static Dictionary<string, Action> levels = new();
		public static string loadedLevelName;
		public static bool quit;
		internal static string pending;
		public static void LoadLevel(string name) { pending = name; }
		public static void Quit() { quit = true; }
	}

	public static class Engine {
		static HashSet<(Collider, Collider)> overlaps = new();

		// Start, OnTriggerEnter, OnMouseUp, Update, OnGUI, then the level asked for.
		public static void Frame() {
			var behaviours = GameObject.All<MonoBehaviour>();
			foreach (var b in behaviours.Where(b => b.enabled && !b.started)) {
				b.started = true;
				Call(b, "Start");
			}
			var colliders = GameObject.All<Collider>().Where(c => c.enabled).ToArray();
			foreach (var trigger in colliders.Where(c => c.isTrigger)) {
				foreach (var other in colliders) {
					if (!trigger || other == trigger || !trigger.bounds.Intersects(other.bounds)) {
						overlaps.Remove((trigger, other));
					} else if (overlaps.Add((trigger, other))) {
						Send(trigger, "OnTriggerEnter", other);
					}
				}
			}
			foreach (var texture in GameObject.All<GUITexture>()) {
				if (Input.mouseUp is Vector2 p && texture.enabled && texture.HitTest(p)) { Send(texture, "OnMouseUp"); }
			}
			foreach (var message in new[] { "Update", "OnGUI" }) {
				foreach (var b in behaviours.Where(b => b && b.enabled)) { Call(b, message); }
			}
			Input.touches = new Touch[0];
			Input.keyDown = KeyCode.None;
			Input.mouseUp = null;
			Input.axes.Clear();
			if (Application.pending != null) {
				GameObject.scene.ToList().ForEach(Object.Destroy);
				Application.loadedLevelName = Application.pending;
				Application.pending = null;
				Application.levels[Application.loadedLevelName]();
			}
		}

		static void Send(Component c, string message, params object[] args) {
			foreach (var b in c.gameObject.GetComponents<MonoBehaviour>()) { Call(b, message, args); }
		}

		static void Call(MonoBehaviour b, string message, params object[] args) {
			b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, args);
		}
	}
}
