// A stand-in for the Unity engine, not the engine: only the members that src/ calls, with Unity's
// names, and a player loop that a host drives one frame at a time. No physics, rendering or sound.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>
		/// Unlike Unity, which copies the object with all its components, this stub makes a new
		/// object with only a Transform and copies just the name (with "(Clone)" added), the tag,
		/// the position and the rotation.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = new GameObject(original.name + "(Clone)");
			copy.tag = ((GameObject) original).tag;
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		public static void DontDestroyOnLoad(Object target) {((GameObject) target).keep = true;}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		internal bool keep;
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			PlayerLoop.scene.Add(this);
			transform = AddComponent<Transform>();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			PlayerLoop.Call(component, "Awake");
			return component;
		}

		public Component GetComponent(Type type) {return components.Find(type.IsInstanceOfType);}

		public void SendMessage(string methodName, object value)
		{
			foreach (Component component in components.ToArray())
				PlayerLoop.Call(component, methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform {get {return gameObject.transform;}}
		public AudioSource audio {get {return (AudioSource) GetComponent(typeof(AudioSource));}}
		public Light light {get {return (Light) GetComponent(typeof(Light));}}

		public Component GetComponent(Type type) {return gameObject.GetComponent(type);}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void StartCoroutine(IEnumerator routine) {PlayerLoop.Resume(routine);}
	}

	// The scene and the player loop: a host builds objects, then calls Frame once a frame.
	public static class PlayerLoop
	{
		public static readonly List<GameObject> scene = new List<GameObject>();
		static List<(float at, IEnumerator routine)> waiting = new List<(float, IEnumerator)>();

		public static void Frame()
		{
			foreach (MonoBehaviour behaviour in Behaviours(false)) {behaviour.started = true; Call(behaviour, "Start");}
			// Disabled behaviours still get Update and LateUpdate here, because enabled is never
			// checked; Unity skips them.
			foreach (MonoBehaviour behaviour in Behaviours(true)) Call(behaviour, "Update");
			foreach (MonoBehaviour behaviour in Behaviours(true)) Call(behaviour, "LateUpdate");
			Time.time += Time.deltaTime;
			foreach (var due in waiting.FindAll(w => w.at <= Time.time))
			{
				waiting.Remove(due);
				Resume(due.routine);
			}
			Input.keysDown.Clear();
			Input.buttonsUp.Clear();
			Input.axes.Clear();
		}

		// The behaviours started or not yet, of the objects still in the scene.
		static IEnumerable<MonoBehaviour> Behaviours(bool started)
		{
			foreach (GameObject gameObject in scene.ToArray())
				foreach (Component component in gameObject.components.ToArray())
					if (component is MonoBehaviour behaviour && behaviour.started == started && scene.Contains(gameObject)) yield return behaviour;
		}

		internal static void Call(Component component, string method, params object[] args)
		{
			// GetMethod finds only public methods, so a private Start, Update or message handler
			// is never called here, while Unity calls private ones too.
			var found = component.GetType().GetMethod(method);
			if (found != null) found.Invoke(component, args);
		}

		internal static void Resume(IEnumerator routine)
		{
			if (routine.MoveNext()) waiting.Add((Time.time + ((WaitForSeconds) routine.Current).seconds, routine));
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds) {this.seconds = seconds;}
	}

	public class RequireComponent : Attribute
	{
		/// <summary>
		/// The required type is ignored here; Unity adds the required component when this one is
		/// added.
		/// </summary>
		public RequireComponent(Type requiredComponent) {}
	}

	public static class Application
	{
		// The build list, one scene builder a level, set by the host.
		public static Action[] levels;
		public static bool hasQuit;

		public static void LoadLevel(int index)
		{
			PlayerLoop.scene.RemoveAll(gameObject => !gameObject.keep);
			levels[index]();
		}

		public static void Quit() {hasQuit = true;}
	}

	public enum KeyCode {Escape = 27, Delete = 127}

	// The host sets the keys pressed, buttons released and axes of a frame; Frame clears them.
	public static class Input
	{
		public static readonly HashSet<string> keysDown = new HashSet<string>(), buttonsUp = new HashSet<string>();
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static bool GetKeyDown(string name) {return keysDown.Contains(name);}
		public static bool GetKeyDown(KeyCode key) {return GetKeyDown(key.ToString().ToLower());}
		public static bool GetButtonUp(string buttonName) {return buttonsUp.Contains(buttonName);}

		public static float GetAxis(string axisName)
		{
			axes.TryGetValue(axisName, out float value);
			return value;
		}
	}

	public static class Screen
	{
		public static bool showCursor = true;
	}

	public static class Time
	{
		/// <summary>
		/// Each frame is a fixed 1/60 s here, while Unity's frame time varies from frame to frame.
		/// </summary>
		public static readonly float deltaTime = 1f / 60;
		public static float time;
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		public static int Range(int min, int max) {return random.Next(min, max);}
	}

	public static class Mathf
	{
		public static float Min(float a, float b) {return Math.Min(a, b);}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) {this.x = x; this.y = y; this.z = z;}

		public float magnitude {get {return (float) Math.Sqrt(x * x + y * y + z * z);}}

		public static Vector3 operator +(Vector3 a, Vector3 b) {return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);}
		public static Vector3 operator -(Vector3 a, Vector3 b) {return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);}
		public static Vector3 operator *(Vector3 a, float d) {return new Vector3(a.x * d, a.y * d, a.z * d);}

		public static Vector3 Cross(Vector3 a, Vector3 b)
		{
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public override string ToString()
		{
			return $"({x:F2}, {y:F2}, {z:F2})";
		}
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) {this.x = x; this.y = y; this.z = z; this.w = w;}

		public static Quaternion identity {get {return new Quaternion(0, 0, 0, 1);}}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion rotation, Vector3 point)
		{
			Vector3 axis = new Vector3(rotation.x, rotation.y, rotation.z), twice = Vector3.Cross(axis, point) * 2;
			return point + twice * rotation.w + Vector3.Cross(axis, twice);
		}

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			double half = angle * Math.PI / 360;
			float sin = (float) Math.Sin(half);
			return new Quaternion(axis.x * sin, axis.y * sin, axis.z * sin, (float) Math.Cos(half));
		}

		// Turns z degrees about Z, then x about X, then y about Y.
		public static Quaternion Euler(float x, float y, float z)
		{
			return AngleAxis(y, new Vector3(0, 1, 0)) * AngleAxis(x, new Vector3(1, 0, 0)) * AngleAxis(z, new Vector3(0, 0, 1));
		}

		// Faces forward with Y up: a turn about Y after a pitch about X.
		public static Quaternion LookRotation(Vector3 forward)
		{
			double degrees = 180 / Math.PI;
			return Euler((float) (-Math.Asin(forward.y / forward.magnitude) * degrees), (float) (Math.Atan2(forward.x, forward.z) * degrees), 0);
		}

		public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
		{
			t = Math.Clamp(t, 0, 1);
			Quaternion q = new Quaternion(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t);
			float length = (float) Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length);
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;

		public Vector3 forward {get {return rotation * new Vector3(0, 0, 1);}}

		public void Translate(float x, float y, float z) {position += rotation * new Vector3(x, y, z);}
		public void Rotate(float xAngle, float yAngle, float zAngle) {rotation = rotation * Quaternion.Euler(xAngle, yAngle, zAngle);}
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		float end;

		public bool isPlaying {get {return Time.time < end;}}

		public void Play() {end = Time.time + clip.length;}
		public void Pause() {end = 0;}
	}

	public class Light : Behaviour {}

	public class Collider : Component
	{
		public Rigidbody attachedRigidbody {get {return (Rigidbody) GetComponent(typeof(Rigidbody));}}
	}

	public class CharacterController : Collider
	{
		public bool isGrounded;
		public Vector3 velocity;
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public Vector3 force; // the total of the forces added, which the host reads

		/// <summary>
		/// The position is ignored and nothing moves; Unity also turns the body by the torque from
		/// the offset and moves it by the force.
		/// </summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position) {this.force += force;}
	}

	public class ControllerColliderHit
	{
		public CharacterController controller;
		public Collider collider;
		public Vector3 point, moveDirection;

		public GameObject gameObject {get {return collider.gameObject;}}
	}
}
