// Stand-in for the Unity engine (UnityEngine), which hosts these scripts and can't run here: only the
// members that src/ uses, and Host, the player's part (a level's objects, its frames and its streaming).
// No rendering and no sound.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {

public class Object {
	public string name;
	internal bool destroyed;

	internal virtual bool Dead { get { return destroyed; } }

	static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.Dead; }
	public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
	public static bool operator !=(Object a, Object b) { return !(a == b); }
	public static implicit operator bool(Object o) { return !IsNull(o); }
	public override bool Equals(object o) { return base.Equals(o); }
	public override int GetHashCode() { return base.GetHashCode(); }

	/// <summary>
	/// Copies a GameObject with all its components; fields that point at the original's own parts
	/// point at the copy's.
	/// </summary>
	public static Object Instantiate(Object original) {
		// This stub copies only a GameObject, and MemberwiseClone is shallow, so lists and other
		// fields that are not Objects are shared with the original; Unity also accepts a component
		// and copies its whole GameObject.
		GameObject src = (GameObject)original;
		GameObject copy = (GameObject)src.MemberwiseClone();
		copy.name = src.name + "(Clone)";
		copy.prefab = copy.kept = false;
		copy.components = new List<Component>();
		Dictionary<Object, Object> map = new Dictionary<Object, Object>();
		map[src] = copy;
		foreach (Component c in src.components) {
			Component k = (Component)c.MemberwiseClone();
			k.gameObject = copy;
			map[c] = k;
			copy.components.Add(k);
		}
		copy.transform = (Transform)map[src.transform];
		foreach (Component k in copy.components) {
			for (Type t = k.GetType(); t != typeof(Object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					Object v = f.GetValue(k) as Object;
					if (!ReferenceEquals(v, null) && map.ContainsKey(v))
						f.SetValue(k, map[v]);
				}
			}
		}
		Host.scene.Add(copy);
		Host.Wake(copy);
		return copy;
	}

	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
		// Here Awake has already run, at the original's position, before the position and rotation
		// are set; Unity places the copy before its Awake runs.
		GameObject copy = (GameObject)Instantiate(original);
		copy.transform.position = position;
		copy.transform.eulerAngles = rotation.euler;
		return copy;
	}

	public static void Destroy(Object obj) {
		// Destruction takes effect at once in this stub: the object is null and out of the scene
		// immediately, whereas Unity destroys it at the end of the frame.
		obj.destroyed = true;
		if (obj is GameObject)
			Host.scene.Remove((GameObject)obj);
		else if (obj is Component)
			((Component)obj).gameObject.components.Remove((Component)obj);
	}

	/// <summary>
	/// Only a GameObject is accepted here; Unity also takes a component and keeps that component's
	/// GameObject.
	/// </summary>
	public static void DontDestroyOnLoad(Object target) {
		((GameObject)target).kept = true;
	}
}

public sealed class GameObject : Object {
	internal List<Component> components = new List<Component>();
	internal bool prefab, kept;
	bool isActive = true;
	public int layer;
	public Transform transform;

	public GameObject(string name) {
		this.name = name;
		Host.scene.Add(this);
		transform = AddComponent<Transform>();
	}

	/// <summary>
	/// An object first made active wakes the components that it did not wake yet.
	/// </summary>
	public bool active {
		get { return isActive; }
		set { isActive = value; Host.Wake(this); }
	}

	public static GameObject Find(string name) {
		return Host.scene.Find(go => go.name == name && go.active);
	}

	public T AddComponent<T>() where T : Component, new() {
		T c = new T();
		c.gameObject = this;
		components.Add(c);
		Host.Wake(this);
		return c;
	}

	public T GetComponent<T>() where T : Component {
		return components.Find(c => c is T) as T;
	}
}

public class Component : Object {
	public GameObject gameObject;

	internal override bool Dead { get { return destroyed || !gameObject; } }
	public Transform transform { get { return gameObject.transform; } }
	public AudioSource audio { get { return gameObject.GetComponent<AudioSource>(); } }
	public Animation animation { get { return gameObject.GetComponent<Animation>(); } }
}

public class Behaviour : Component {
}

public class MonoBehaviour : Behaviour {
	public void Invoke(string methodName, float time) {
		Host.invokes.Add(new Host.Call(this, methodName, Time.time + time, -1));
	}

	public void InvokeRepeating(string methodName, float time, float repeatRate) {
		Host.invokes.Add(new Host.Call(this, methodName, Time.time + time, repeatRate));
	}

	public void CancelInvoke(string methodName) {
		Host.invokes.RemoveAll(c => c.target == this && c.method == methodName);
	}
}

/// <summary>
/// The player's part, not Unity's API: what a loaded level holds, its frames and how far each level
/// has streamed.
/// </summary>
public static class Host {
	internal class Call {
		public MonoBehaviour target;
		public string method;
		public float at, rate;
		public Call(MonoBehaviour target, string method, float at, float rate) {
			this.target = target; this.method = method; this.at = at; this.rate = rate;
		}
	}

	public static List<GameObject> scene = new List<GameObject>();
	internal static List<Call> invokes = new List<Call>();
	static HashSet<Component> awake = new HashSet<Component>(), started = new HashSet<Component>();
	static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();
	public static Dictionary<int, float> streamed = new Dictionary<int, float>();

	/// <summary>
	/// An object outside the scene, as a prefab is: it gets no messages and Find does not see it.
	/// </summary>
	public static GameObject Prefab(string name) {
		GameObject go = new GameObject(name);
		go.prefab = true;
		scene.Remove(go);
		return go;
	}

	/// <summary>
	/// One frame of dt seconds: Start, Update, the invokes that fall due, OnTriggerEnter, LateUpdate.
	/// </summary>
	public static void Frame(float dt) {
		Time.deltaTime = dt;
		Time.time += dt;
		foreach (Component c in Live<Component>())
			if (started.Add(c))
				Send(c, "Start");
		List<Component> running = Live<Component>().FindAll(started.Contains);
		foreach (Component c in running)
			Send(c, "Update");
		foreach (Call call in invokes.ToArray()) {
			while (invokes.Contains(call) && call.at <= Time.time) {
				if (call.rate < 0)
					invokes.Remove(call);
				call.at += call.rate;
				Send(call.target, call.method);
			}
		}
		List<Collider> colliders = Live<Collider>();
		HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
		for (int i = 0; i < colliders.Count; i++) {
			for (int j = i + 1; j < colliders.Count; j++) {
				Collider a = colliders[i], b = colliders[j];
				// Unity sends trigger messages only when one of the pair has a Rigidbody, and it
				// sends them in its physics step before Update; here any touching pair with a
				// trigger counts, the message comes after Update and the invokes, and there is no
				// OnTriggerStay or OnTriggerExit.
				if ((a.isTrigger || b.isTrigger) && Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius) {
					Tuple<Collider, Collider> pair = Tuple.Create(a, b);
					now.Add(pair);
					if (!touching.Contains(pair)) {
						SendAll(a.gameObject, "OnTriggerEnter", b);
						SendAll(b.gameObject, "OnTriggerEnter", a);
					}
				}
			}
		}
		touching = now;
		foreach (Component c in running)
			Send(c, "LateUpdate");
	}

	/// <summary>
	/// Empties the scene and resets the engine's state, between tests.
	/// </summary>
	public static void Clear() {
		foreach (GameObject go in scene.ToArray())
			Object.Destroy(go);
		invokes.Clear();
		touching.Clear();
		streamed.Clear();
		PlayerPrefs.values.Clear();
		Time.time = 0;
		Application.loadedLevel = 0;
		AudioListener.volume = 1;
	}

	internal static void Wake(GameObject go) {
		foreach (Component c in go.components.ToArray())
			if (go.active && !go.prefab && awake.Add(c))
				Send(c, "Awake");
	}

	internal static List<T> Live<T>() where T : Component {
		List<T> all = new List<T>();
		foreach (GameObject go in scene)
			if (go.active)
				foreach (Component c in go.components)
					if (c is T)
						all.Add((T)c);
		return all;
	}

	internal static void SendAll(GameObject go, string message, params object[] args) {
		foreach (Component c in go.components.ToArray())
			Send(c, message, args);
	}

	/// <summary>
	/// Calls a message method found by name, private or public, on a live and active component.
	/// </summary>
	static void Send(Component c, string message, params object[] args) {
		MethodInfo m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if (!c || !c.gameObject.active || c.gameObject.prefab || m == null || m.GetParameters().Length != args.Length)
			return;
		try {
			m.Invoke(c, args);
		} catch (TargetInvocationException e) {
			ExceptionDispatchInfo.Capture(e.InnerException).Throw();
		}
	}
}

public static class Application {
	public static int loadedLevel;

	public static void LoadLevel(int index) {
		// The new level's objects are not made here; the caller builds them afterwards, so only
		// kept objects receive OnLevelWasLoaded.
		loadedLevel = index;
		foreach (GameObject go in Host.scene.ToArray())
			if (!go.kept)
				Object.Destroy(go);
		foreach (GameObject go in Host.scene.ToArray())
			Host.SendAll(go, "OnLevelWasLoaded", index);
	}

	public static float GetStreamProgressForLevel(int levelIndex) {
		float progress;
		return Host.streamed.TryGetValue(levelIndex, out progress) ? progress : 1f;
	}

	public static bool CanStreamedLevelBeLoaded(int levelIndex) {
		return GetStreamProgressForLevel(levelIndex) >= 1f;
	}
}

public class Transform : Component {
	public Vector3 position;
	public Vector3 eulerAngles;

	/// <summary>
	/// Turns the forward axis to the target, rolled so that the up axis comes nearest worldUp.
	/// </summary>
	public void LookAt(Vector3 worldPosition, Vector3 worldUp) {
		Vector3 d = (worldPosition - position).normalized;
		float x = Mathf.Atan2(-d.y, (float)Math.Sqrt(d.x * d.x + d.z * d.z)) * Mathf.Rad2Deg;
		float y = Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg;
		Quaternion q = Quaternion.Euler(x, y, 0);
		float z = Mathf.Atan2(-Vector3.Dot(worldUp, q * Vector3.right), Vector3.Dot(worldUp, q * Vector3.up)) * Mathf.Rad2Deg;
		eulerAngles = new Vector3((x + 360) % 360, (y + 360) % 360, (z + 360) % 360);
	}
}

public struct Vector3 {
	public float x, y, z;
	public static readonly Vector3 up = new Vector3(0, 1, 0), right = new Vector3(1, 0, 0), forward = new Vector3(0, 0, 1);

	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

	public float magnitude { get { return (float)Math.Sqrt(Dot(this, this)); } }
	/// <summary>
	/// Unity returns the zero vector for any magnitude up to 1e-5; here only an exact zero gives
	/// it.
	/// </summary>
	public Vector3 normalized { get { float m = magnitude; return m > 0 ? this * (1 / m) : new Vector3(); } }
	public void Normalize() { this = normalized; }

	public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
	public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
	public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
	public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
	public override string ToString() { return "(" + x.ToString("0.0") + ", " + y.ToString("0.0") + ", " + z.ToString("0.0") + ")"; }
}

/// <summary>
/// A rotation kept as the Euler angles that made it, applied as Unity does: z, then x, then y.
/// </summary>
public struct Quaternion {
	internal Vector3 euler;
	/// <summary>
	/// Here the default value is the identity, while Unity's default Quaternion has all four
	/// components at zero.
	/// </summary>
	public static readonly Quaternion identity = new Quaternion();

	public static Quaternion Euler(float x, float y, float z) {
		Quaternion q = new Quaternion();
		q.euler = new Vector3(x, y, z);
		return q;
	}

	public static Vector3 operator *(Quaternion q, Vector3 v) {
		float s = Mathf.Sin(q.euler.z * Mathf.Deg2Rad), c = Mathf.Cos(q.euler.z * Mathf.Deg2Rad);
		v = new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
		s = Mathf.Sin(q.euler.x * Mathf.Deg2Rad); c = Mathf.Cos(q.euler.x * Mathf.Deg2Rad);
		v = new Vector3(v.x, v.y * c - v.z * s, v.y * s + v.z * c);
		s = Mathf.Sin(q.euler.y * Mathf.Deg2Rad); c = Mathf.Cos(q.euler.y * Mathf.Deg2Rad);
		return new Vector3(v.x * c + v.z * s, v.y, v.z * c - v.x * s);
	}
}

public struct Ray {
	public Vector3 origin;
	Vector3 dir;

	public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; dir = direction.normalized; }

	public Vector3 direction { get { return dir; } set { dir = value.normalized; } }
}

public struct RaycastHit {
	public Collider collider;
	public Vector3 point;
	public float distance;

	public Transform transform { get { return collider ? collider.transform : null; } }
}

public struct LayerMask {
	public int value;

	public static implicit operator int(LayerMask mask) { return mask.value; }
	public static implicit operator LayerMask(int value) { LayerMask m; m.value = value; return m; }
}

/// <summary>
/// A sphere of radius around its transform.
/// </summary>
public class Collider : Component {
	public float radius = 0.5f;
	public bool isTrigger;
}

public static class Physics {
	/// <summary>
	/// The nearest collider in front of the ray within maxDistance on a layer in layerMask.
	/// </summary>
	public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) {
		hitInfo = new RaycastHit();
		foreach (Collider col in Host.Live<Collider>()) {
			if ((layerMask & (1 << col.gameObject.layer)) == 0)
				continue;
			Vector3 toCentre = col.transform.position - ray.origin;
			float along = Vector3.Dot(toCentre, ray.direction);
			float offSquared = Vector3.Dot(toCentre, toCentre) - along * along;
			if (offSquared > col.radius * col.radius)
				continue;
			float distance = along - (float)Math.Sqrt(col.radius * col.radius - offSquared);
			if (distance >= 0 && distance <= maxDistance && (!hitInfo.collider || distance < hitInfo.distance)) {
				hitInfo.collider = col;
				hitInfo.distance = distance;
				hitInfo.point = ray.origin + ray.direction * distance;
			}
		}
		return hitInfo.collider;
	}
}

public static class Mathf {
	public const float Deg2Rad = (float)(Math.PI / 180), Rad2Deg = (float)(180 / Math.PI);

	public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
	public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
	public static float Sin(float f) { return (float)Math.Sin(f); }
	public static float Cos(float f) { return (float)Math.Cos(f); }
	public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
}

public static class Random {
	static System.Random random = new System.Random();

	public static float value { get { return (float)random.NextDouble(); } }

	/// <summary>
	/// max is excluded.
	/// </summary>
	public static int Range(int min, int max) { return random.Next(min, max); }

	public static Vector3 insideUnitSphere {
		get {
			Vector3 v;
			do {
				v = new Vector3(value * 2 - 1, value * 2 - 1, value * 2 - 1);
			} while (v.magnitude > 1);
			return v;
		}
	}
}

public static class Time {
	public static float time { get; internal set; }
	public static float deltaTime { get; internal set; }
}

public static class Screen {
	/// <summary>
	/// These sizes are fixed and settable in this stub; Unity reports the real screen and does not
	/// let them be set.
	/// </summary>
	public static int width = 640, height = 480;
	public static bool showCursor = true;
}

public static class Input {
	public static Vector3 mousePosition;
}

public class Camera : Behaviour {
	public float fieldOfView = 60;

	public static Camera main {
		get {
			// Unity's Camera.main is the first enabled camera tagged MainCamera; here it is the
			// first live camera, and tags are not used.
			List<Camera> cameras = Host.Live<Camera>();
			return cameras.Count > 0 ? cameras[0] : null;
		}
	}
}

public struct Color {
	public float r, g, b, a;

	public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
}

public static class PlayerPrefs {
	/// <summary>
	/// The values are held in memory only and emptied by Host.Clear; Unity's PlayerPrefs keeps them
	/// between runs.
	/// </summary>
	internal static Dictionary<string, float> values = new Dictionary<string, float>();

	public static float GetFloat(string key, float defaultValue) {
		float v;
		return values.TryGetValue(key, out v) ? v : defaultValue;
	}

	public static void SetFloat(string key, float value) { values[key] = value; }
}

public class AudioClip : Object {
}

public class AudioSource : Behaviour {
	public AudioClip clip;
	public float volume = 1, pitch = 1;
	public bool ignoreListenerVolume;

	/// <summary>
	/// Both methods do nothing here, while Unity plays the sound.
	/// </summary>
	public void Play() { }
	public void PlayOneShot(AudioClip clip) { }
}

public static class AudioListener {
	public static float volume = 1;
}

public class AnimationClip : Object {
}

public class Animation : Behaviour {
	public void Play(string animation) { }
}

}
