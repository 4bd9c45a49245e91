// A stand-in for the Unity engine, not the engine: only the members that src/ and the start call,
// each in plain form, and a frame loop (Application.Frame) that the start drives.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;

		/// <summary>
		/// Only fields that hold the original GameObject itself are pointed at the copy, and
		/// children are not copied; Unity's Instantiate also remaps references to the original's
		/// components and copies its child objects.
		/// </summary>
		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation) {
			var copy = new GameObject (original.name) { tag = original.tag };
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.transform.localScale = original.transform.localScale;
			foreach (var component in original.components) {
				var clone = (Component) component.MemberwiseClone ();
				// Fields that point at the original object, gameObject among them, point at the copy.
				foreach (var field in clone.GetType ().GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (field.GetValue (clone) == original)
						field.SetValue (clone, copy);
				if (clone is Renderer renderer)
					renderer.material = new Material { color = renderer.material.color };
				copy.components.Add (clone);
			}
			return copy;
		}

		public static void Destroy (GameObject obj, float t = 0f) {
			Application.Schedule (Application.destroys, t, obj, () => Application.objects.Remove (obj));
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform = new Transform ();
		internal List<Component> components = new List<Component> ();

		public GameObject gameObject { get { return this; } }

		// A new object joins the running scene.
		public GameObject (string name) {
			this.name = name;
			Application.objects.Add (this);
		}

		public T GetComponent<T> () where T : class {
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T AddComponent<T> () where T : Component, new() {
			var component = new T { gameObject = this };
			components.Add (component);
			return component;
		}

		public static GameObject FindGameObjectWithTag (string tag) {
			return Application.objects.Find (o => o.tag == tag);
		}

		public static GameObject[] FindGameObjectsWithTag (string tag) {
			return Application.objects.FindAll (o => o.tag == tag).ToArray ();
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T> () where T : class {
			return gameObject.GetComponent<T> ();
		}
	}

	public class MonoBehaviour : Component {
		internal bool started;

		internal object Call (string methodName, params object[] args) {
			var method = GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return method?.Invoke (this, args);
		}

		public void Invoke (string methodName, float time) {
			Application.Schedule (Application.timers, time, gameObject, () => Call (methodName));
		}

		public void StartCoroutine (string methodName) {
			Step ((IEnumerator) Call (methodName));
		}

		void Step (IEnumerator routine) {
			if (routine.MoveNext ())
				Application.Schedule (Application.timers, (routine.Current as WaitForSeconds)?.seconds ?? 0, gameObject, () => Step (routine));
		}
	}

	public class WaitForSeconds {
		public float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	public class Transform {
		public Vector3 position;
		public Quaternion rotation;
		public Vector3 localScale = new Vector3 (1, 1, 1);
		public Transform parent;

		/// <summary>
		/// Always world right, whatever the rotation, while Unity's Transform.right turns with the
		/// object.
		/// </summary>
		public Vector3 right { get { return Vector3.right; } }

		public void Translate (Vector3 translation) {
			position = position + translation;
		}

		public void Rotate (Vector3 eulers) {
			rotation = Quaternion.Euler (rotation.eulerAngles + eulers);
		}

		public void SetParent (Transform p) {
			parent = p;
		}
	}

	public struct Vector2 {
		public float x, y;
	}

	public struct Vector3 {
		public float x, y, z;

		public static readonly Vector3 zero = new Vector3 (0, 0), forward = new Vector3 (0, 0, 1), right = new Vector3 (1, 0), up = new Vector3 (0, 1);

		public Vector3 (float x, float y, float z = 0f) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator * (float d, Vector3 a) { return a * d; }
		public static Vector3 operator - (Vector3 a) { return a * -1; }
	}

	// Keeps Euler angles only.
	public struct Quaternion {
		public Vector3 eulerAngles;

		public static readonly Quaternion identity = new Quaternion ();

		public static Quaternion Euler (Vector3 euler) {
			return new Quaternion { eulerAngles = euler };
		}

		/// <summary>
		/// Blends the stored Euler angles linearly, where Unity interpolates the quaternions
		/// themselves.
		/// </summary>
		public static Quaternion Lerp (Quaternion a, Quaternion b, float t) {
			t = System.Math.Clamp (t, 0, 1);
			return Euler (a.eulerAngles * (1 - t) + b.eulerAngles * t);
		}
	}

	public struct Color {
		public float r, g, b, a;

		public static readonly Color black = new Color (0, 0, 0, 1), white = new Color (1, 1, 1, 1), red = new Color (1, 0, 0, 1);

		public Color (float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	// Blank art: a name only.
	public class Texture : Object {
	}

	public class GUIStyle {
		public int fontSize;
	}

	public class GUISkin {
		public GUIStyle label = new GUIStyle ();
	}

	public static class Mathf {
		public static float Pow (float f, float p) {
			return (float) System.Math.Pow (f, p);
		}
	}

	public static class Screen {
		public static int width = 800, height = 600;
	}

	public static class Time {
		public static float deltaTime;
	}

	public static class Random {
		static System.Random random = new System.Random ();

		public static int Range (int min, int max) {
			return random.Next (min, max);
		}
	}

	public struct Touch {
		public Vector2 position;
	}

	// State that the start, or a test, sets each frame.
	public static class Input {
		public static bool anyKey, anyKeyDown;
		public static float horizontal;
		public static Touch touch;

		public static float GetAxis (string axisName) {
			return axisName == "Horizontal" ? horizontal : 0;
		}

		/// <summary>
		/// The index is ignored, unlike Unity, which throws for an index past the touch count.
		/// </summary>
		public static Touch GetTouch (int index) {
			return touch;
		}
	}

	// Keeps what each frame draws: labels as their text, textures as [name].
	public static class GUI {
		public static GUISkin skin;
		public static Color color;
		public static List<string> drawn = new List<string> ();

		public static void Label (Rect position, string text) {
			drawn.Add (text);
		}

		public static void DrawTexture (Rect position, Texture image) {
			drawn.Add ("[" + image.name + "]");
		}
	}

	public class Rigidbody : Component {
		public Vector3 velocity;

		/// <summary>
		/// The force becomes velocity at once, as if mass were 1 over a 0.02-second step, while
		/// Unity divides by the body's mass and applies it in the next physics step.
		/// </summary>
		public void AddForce (Vector3 force) {
			velocity = velocity + force * 0.02f;
		}
	}

	public class Collider : Component {
		public bool enabled = true;
	}

	public class BoxCollider : Collider {
	}

	public class SphereCollider : Collider {
	}

	public class Material {
		public Color color = Color.white;
	}

	public class Renderer : Component {
		public Material material = new Material ();
	}

	public class Animator : Component {
		public Dictionary<string, bool> parameters = new Dictionary<string, bool> ();

		public void SetBool (string name, bool value) {
			parameters[name] = value;
		}
	}

	public static class Application {
		public static Dictionary<string, System.Action> scenes = new Dictionary<string, System.Action> ();
		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<(double due, GameObject owner, System.Action run)> timers = new (), destroys = new ();
		static HashSet<(GameObject, GameObject)> touching = new HashSet<(GameObject, GameObject)> ();
		static double now;
		static string pending;

		public static void LoadLevel (string name) {
			pending = name;
		}

		internal static void Schedule (List<(double due, GameObject owner, System.Action run)> list, float delay, GameObject owner, System.Action run) {
			list.Add ((now + delay, owner, run));
		}

		public static void Frame (float deltaTime) {
			Time.deltaTime = deltaTime;
			now += deltaTime;
			foreach (var behaviour in objects.ToArray ().SelectMany (o => o.components).OfType<MonoBehaviour> ())
				if (!behaviour.started) {
					behaviour.started = true;
					behaviour.Call ("Start");
				}
			foreach (var body in objects.ToArray ()) {
				var rb = body.GetComponent<Rigidbody> ();
				if (rb == null)
					continue;
				body.transform.position = body.transform.position + rb.velocity * deltaTime;
				foreach (var other in objects.ToArray ()) {
					var coll = other.GetComponent<Collider> ();
					// Sends OnTriggerEnter only to the moving body and for any enabled collider,
					// whereas Unity needs a trigger collider and notifies both objects.
					if (other != body && coll != null && coll.enabled && Overlap (body.transform, other.transform)) {
						if (touching.Add ((body, other)))
							Send (new[] { body }, "OnTriggerEnter", coll);
					} else {
						touching.Remove ((body, other));
					}
				}
			}
			Send (objects, "Update");
			RunDue (timers);
			GUI.drawn.Clear ();
			Send (objects, "OnGUI");
			RunDue (destroys);
			if (pending != null) {
				var scene = pending;
				pending = null;
				objects.Clear ();
				timers.Clear ();
				destroys.Clear ();
				touching.Clear ();
				scenes[scene] ();
			}
		}

		static void Send (IEnumerable<GameObject> targets, string methodName, params object[] args) {
			foreach (var behaviour in targets.ToArray ().SelectMany (o => o.components).OfType<MonoBehaviour> ().ToArray ())
				if (behaviour.started)
					behaviour.Call (methodName, args);
		}

		static void RunDue (List<(double due, GameObject owner, System.Action run)> list) {
			foreach (var timer in list.ToArray ())
				if (timer.due <= now + 1e-6) {
					list.Remove (timer);
					if (objects.Contains (timer.owner))
						timer.run ();
				}
		}

		// Boxes of position ± localScale/2.
		static bool Overlap (Transform a, Transform b) {
			return System.Math.Abs (a.position.x - b.position.x) * 2 < a.localScale.x + b.localScale.x
				&& System.Math.Abs (a.position.y - b.position.y) * 2 < a.localScale.y + b.localScale.y
				&& System.Math.Abs (a.position.z - b.position.z) * 2 < a.localScale.z + b.localScale.z;
		}
	}
}
