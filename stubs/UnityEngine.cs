// Stand-in for the Unity engine (namespace UnityEngine): only the members that the game's scripts
// call, and Engine, a small frame loop that the start drives. It renders nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ChartboostSDK;
using UnityEngine.Advertisements;

namespace UnityEngine {

/// <summary>
/// The frame loop: the start registers a builder per scene name, loads the first scene, hands in
/// the player's key and axes and runs frames.
/// </summary>
public static class Engine {
	public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
	public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
	public static KeyCode? keyUp;
	public static string scene;
	public static bool quit;

	internal static readonly List<GameObject> objects = new List<GameObject>();
	internal static readonly List<Routine> routines = new List<Routine>();
	internal static readonly List<Routine> invokes = new List<Routine>();
	internal static string loading;
	static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();
	static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
	static int frame;

	/// <summary>Destroys every object and clears the engine's and the ad stand-ins' state.</summary>
	public static void Reset() {
		foreach(GameObject g in objects.ToList())
			Destroy(g);
		PlayerPrefs.ints.Clear();
		axes.Clear();
		touching.Clear();
		Time.time = Time.deltaTime = 0;
		Time.timeScale = 1;
		AudioListener.pause = quit = false;
		keyUp = null;
		loading = scene = null;
		AdColony.zones.Clear();
		Advertisement.gameId = null;
		Chartboost.interstitialsFail = false;
	}

	/// <summary>Destroys the scene's objects, all but those kept by DontDestroyOnLoad, and builds the named one.</summary>
	public static void Load(string name) {
		loading = null;
		foreach(GameObject g in objects.Where(g => g.transform.parent == null && !g.kept).ToList())
			Destroy(g);
		scene = name;
		scenes[name]();
	}

	public static void Frame(float seconds) {
		frame++;
		Time.deltaTime = seconds * Time.timeScale;
		Time.time += Time.deltaTime;
		List<MonoBehaviour> scripts = objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
		foreach(MonoBehaviour mb in scripts) {
			if(!mb.awake && mb.gameObject.activeInHierarchy) {
				mb.awake = true;
				Call(mb, "Awake");
			}
			bool on = Live(mb);
			if(on != mb.onEnabled) {
				mb.onEnabled = on;
				Call(mb, on ? "OnEnable" : "OnDisable");
			}
		}
		foreach(MonoBehaviour mb in scripts.Where(mb => !mb.started && Live(mb))) {
			mb.started = true;
			Call(mb, "Start");
		}
		foreach(MonoBehaviour mb in scripts.Where(mb => mb.started && Live(mb)))
			Call(mb, "FixedUpdate");
		Triggers();
		foreach(MonoBehaviour mb in scripts.Where(mb => mb.started && Live(mb)))
			Call(mb, "Update");
		foreach(Routine r in invokes.Where(r => r.time <= Time.time).ToList())
			if(invokes.Remove(r))
				Call(r.owner, r.method);
		foreach(Routine r in routines.ToList())
			if(routines.Contains(r) && r.frame <= frame && r.time <= Time.time)
				Step(r);
		keyUp = null;
		if(loading != null)
			Load(loading);
	}

	static bool Live(MonoBehaviour mb) {
		return mb.enabled && mb.gameObject.activeInHierarchy;
	}

	/// <summary>Calls the named method, private ones too; one that returns IEnumerator runs as a coroutine.</summary>
	internal static bool Call(MonoBehaviour mb, string name, params object[] args) {
		if(!methods.TryGetValue((mb.GetType(), name), out MethodInfo[] found))
			methods[(mb.GetType(), name)] = found = mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(m => m.Name == name).ToArray();
		MethodInfo method = found.FirstOrDefault(m => m.GetParameters().Length == args.Length && (args.Length == 0 || m.GetParameters()[0].ParameterType.IsInstanceOfType(args[0])));
		if(method == null)
			return false;
		if(method.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null) is IEnumerator body)
			Step(new Routine { owner = mb, body = body });
		return true;
	}

	static void Step(Routine r) {
		routines.Remove(r);
		if(!r.body.MoveNext())
			return;
		r.time = Time.time + ((r.body.Current as WaitForSeconds)?.seconds ?? 0);
		r.frame = frame + 1;
		routines.Add(r);
	}

	/// <summary>Sends OnTriggerEnter and OnTriggerExit to triggers that a solid box starts or stops overlapping.</summary>
	static void Triggers() {
		List<BoxCollider> boxes = Object.FindObjectsOfType<BoxCollider>().Where(b => b.enabled).ToList();
		// Unlike Unity, no Rigidbody is needed here. Only the trigger's object gets the messages,
		// whereas Unity sends them to the other collider's object too.
		var now = new HashSet<(BoxCollider, BoxCollider)>(from t in boxes where t.isTrigger from o in boxes where !o.isTrigger && Overlap(t, o) select (t, o));
		foreach(var (trigger, other) in now.Except(touching))
			trigger.gameObject.Broadcast("OnTriggerEnter", other);
		foreach(var (trigger, other) in touching.Except(now).Where(p => boxes.Contains(p.Item1) && boxes.Contains(p.Item2)))
			trigger.gameObject.Broadcast("OnTriggerExit", other);
		touching = now;
	}

	static bool Overlap(BoxCollider a, BoxCollider b) {
		Vector3 d = a.transform.position - b.transform.position, s = (a.size + b.size) * 0.5f;
		return Math.Abs(d.x) < s.x && Math.Abs(d.y) < s.y && Math.Abs(d.z) < s.z;
	}

	internal static void Destroy(GameObject g) {
		foreach(Transform child in g.transform)
			Destroy(child.gameObject);
		foreach(MonoBehaviour mb in g.components.OfType<MonoBehaviour>().Where(mb => mb.onEnabled)) {
			mb.onEnabled = false;
			Call(mb, "OnDisable");
		}
		foreach(Component c in g.components)
			c.destroyed = true;
		g.destroyed = true;
		objects.Remove(g);
		invokes.RemoveAll(r => r.owner.gameObject == g);
		routines.RemoveAll(r => r.owner.gameObject == g);
	}
}

/// <summary>A pending Invoke or coroutine step.</summary>
class Routine {
	public MonoBehaviour owner;
	public string method;
	public IEnumerator body;
	public float time;
	public int frame;
}

public class Object {
	/// <summary>
	/// Components get no name here, so a component's name is null. In Unity, a component's name is
	/// its object's name.
	/// </summary>
	public string name;
	internal bool destroyed;

	/// <summary>False for null and for destroyed objects.</summary>
	public static implicit operator bool(Object o) {
		return !ReferenceEquals(o, null) && !o.destroyed;
	}

	public static void DestroyImmediate(Object obj) {
		// A component passed here throws InvalidCastException, unlike Unity, which also destroys
		// single components and assets.
		Engine.Destroy((GameObject)obj);
	}

	/// <summary>
	/// A component passed here throws InvalidCastException, unlike Unity, which accepts a component
	/// and keeps its object.
	/// </summary>
	public static void DontDestroyOnLoad(Object target) {
		((GameObject)target).kept = true;
	}

	/// <summary>Components of active objects, in creation order.</summary>
	public static T[] FindObjectsOfType<T>() where T : Component {
		return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
	}

	public static T FindObjectOfType<T>() where T : Component {
		return FindObjectsOfType<T>().FirstOrDefault();
	}
}

public class GameObject : Object {
	/// <summary>
	/// Any string can be set as the tag here, whereas Unity throws when a tag is not defined in the
	/// project.
	/// </summary>
	public string tag = "Untagged";
	public Transform transform;
	internal readonly List<Component> components = new List<Component>();
	internal bool activeSelf = true, kept;

	public GameObject(string name) {
		this.name = name;
		AddComponent<Transform>();
		Engine.objects.Add(this);
	}

	public GameObject gameObject { get { return this; } }

	public bool activeInHierarchy { get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

	/// <summary>Deactivating stops the coroutines of every object that it leaves inactive.</summary>
	public void SetActive(bool value) {
		// In this stub, OnDisable is not called here but on the next Engine.Frame, and OnEnable
		// likewise after reactivating. Unity calls both inside SetActive.
		activeSelf = value;
		if(!value)
			Engine.routines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy);
	}

	/// <summary>A Transform added (a RectTransform) takes the place of the object's transform.</summary>
	public T AddComponent<T>() where T : Component, new() {
		// Awake, OnEnable and Start wait for the next Engine.Frame. In Unity, Awake and OnEnable
		// run inside AddComponent on an active object.
		T c = new T { gameObject = this };
		if(c is Transform t) {
			components.Remove(transform);
			transform = t;
		}
		components.Add(c);
		return c;
	}

	public T GetComponent<T>() {
		return components.OfType<T>().FirstOrDefault();
	}

	/// <summary>Active objects only, this one included.</summary>
	public T[] GetComponentsInChildren<T>() {
		if(!activeInHierarchy)
			return new T[0];
		return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
	}

	public T GetComponentInChildren<T>() {
		return GetComponentsInChildren<T>().FirstOrDefault();
	}

	public void SendMessage(string methodName) {
		if(activeInHierarchy && !Broadcast(methodName))
			Debug.LogError("SendMessage " + methodName + " has no receiver!");
	}

	public void SendMessage(string methodName, object value) {
		if(activeInHierarchy && !Broadcast(methodName, value))
			Debug.LogError("SendMessage " + methodName + " has no receiver!");
	}

	internal bool Broadcast(string methodName, params object[] args) {
		bool received = false;
		foreach(MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList())
			if(activeInHierarchy)
				received |= Engine.Call(mb, methodName, args);
		return received;
	}

	/// <summary>The first active object with the tag, or null.</summary>
	public static GameObject FindGameObjectWithTag(string tag) {
		return Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
	}

	/// <summary>The first active object with the name, or null.</summary>
	public static GameObject Find(string name) {
		return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
	}
}

public class Component : Object {
	public GameObject gameObject { get; internal set; }

	public Transform transform { get { return gameObject.transform; } }

	public T GetComponent<T>() {
		return gameObject.GetComponent<T>();
	}

	public T[] GetComponentsInChildren<T>() {
		return gameObject.GetComponentsInChildren<T>();
	}

	public void SendMessage(string methodName) {
		gameObject.SendMessage(methodName);
	}
}

public class Behaviour : Component {
	public bool enabled = true;
}

public class MonoBehaviour : Behaviour {
	internal bool awake, started, onEnabled;

	public void Invoke(string methodName, float time) {
		Engine.invokes.Add(new Routine { owner = this, method = methodName, time = Time.time + time });
	}

	public void CancelInvoke(string methodName) {
		Engine.invokes.RemoveAll(r => r.owner == this && r.method == methodName);
	}

	public void StartCoroutine(string methodName) {
		Engine.Call(this, methodName);
	}
}

/// <summary>Position and rotation follow the parent's; scale stays local.</summary>
public class Transform : Component, IEnumerable {
	public Vector3 localPosition;
	public Vector3 localScale = new Vector3(1, 1, 1);
	internal Quaternion localRotation = Quaternion.identity;
	internal readonly List<Transform> children = new List<Transform>();

	public Transform parent { get; private set; }

	public Vector3 position {
		get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
		set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
	}

	public Quaternion rotation {
		get { return parent == null ? localRotation : parent.rotation * localRotation; }
		set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
	}

	public Vector3 forward { get { return rotation * Vector3.forward; } }

	/// <summary>Keeps the world position and rotation.</summary>
	public void SetParent(Transform p) {
		Vector3 pos = position;
		Quaternion rot = rotation;
		parent?.children.Remove(this);
		parent = p;
		p?.children.Add(this);
		position = pos;
		rotation = rot;
	}

	/// <summary>Turns by angle degrees about the local axis.</summary>
	public void Rotate(Vector3 axis, float angle) {
		localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
	}

	public IEnumerator GetEnumerator() {
		return children.ToList().GetEnumerator();
	}
}

public class RectTransform : Transform {
}

public class Collider : Behaviour {
	public bool isTrigger;
}

/// <summary>An axis-aligned box of size around its object's world position.</summary>
public class BoxCollider : Collider {
	public Vector3 size = new Vector3(1, 1, 1);
}

public class MeshRenderer : Behaviour {
}

public class Animation : Behaviour {
	/// <summary>
	/// Both Play overloads do nothing, unlike Unity's, which start a clip.
	/// </summary>
	public void Play() {
	}

	public void Play(string animation) {
	}
}

public struct Vector3 {
	public float x, y, z;

	public Vector3(float x, float y, float z) {
		this.x = x;
		this.y = y;
		this.z = z;
	}

	public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
	public static Vector3 right { get { return new Vector3(1, 0, 0); } }
	public static Vector3 up { get { return new Vector3(0, 1, 0); } }
	public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

	public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
	public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this * (1 / m) : zero; } }

	public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
	public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

	/// <summary>Equal within 1e-5, as Unity's.</summary>
	public static bool operator ==(Vector3 a, Vector3 b) { Vector3 d = a - b; return d.x * d.x + d.y * d.y + d.z * d.z < 9.99999944E-11f; }
	public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
	public override bool Equals(object o) { return o is Vector3 v && this == v; }
	public override int GetHashCode() { return (x, y, z).GetHashCode(); }
	public override string ToString() { return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ", " + z.ToString("F1") + ")"; }

	public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
	public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
	public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }

	/// <summary>t is clamped to 0..1.</summary>
	public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Math.Clamp(t, 0, 1); }

	/// <summary>Turns current toward target by at most maxRadiansDelta; its length moves by at most maxMagnitudeDelta.</summary>
	public static Vector3 RotateTowards(Vector3 current, Vector3 target, float maxRadiansDelta, float maxMagnitudeDelta) {
		float from = current.magnitude;
		float length = from + Math.Clamp(target.magnitude - from, -maxMagnitudeDelta, maxMagnitudeDelta);
		float angle = (float)Math.Acos(Math.Clamp(Dot(current.normalized, target.normalized), -1, 1));
		if(angle <= maxRadiansDelta)
			return target.normalized * length;
		Vector3 axis = Cross(current, target);
		return (Quaternion.AngleAxis(maxRadiansDelta * Mathf.Rad2Deg, axis.magnitude > 1e-6f ? axis : up) * current).normalized * length;
	}
}

public struct Quaternion {
	public float x, y, z, w;

	public Quaternion(float x, float y, float z, float w) {
		this.x = x;
		this.y = y;
		this.z = z;
		this.w = w;
	}

	public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

	public static Quaternion AngleAxis(float angle, Vector3 axis) {
		Vector3 a = axis.normalized;
		double half = angle / Mathf.Rad2Deg / 2;
		float s = (float)Math.Sin(half);
		return new Quaternion(a.x * s, a.y * s, a.z * s, (float)Math.Cos(half));
	}

	/// <summary>The rotation whose forward is forward, with no roll; a zero vector gives identity.</summary>
	public static Quaternion LookRotation(Vector3 forward) {
		Vector3 f = forward.normalized;
		if(f == Vector3.zero)
			return identity;
		return AngleAxis((float)Math.Atan2(f.x, f.z) * Mathf.Rad2Deg, Vector3.up) * AngleAxis(-(float)Math.Asin(f.y) * Mathf.Rad2Deg, Vector3.right);
	}

	public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

	public static Quaternion operator *(Quaternion a, Quaternion b) {
		return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
	}

	public static Vector3 operator *(Quaternion q, Vector3 v) {
		Vector3 u = new Vector3(q.x, q.y, q.z);
		Vector3 t = Vector3.Cross(u, v) * 2;
		return v + t * q.w + Vector3.Cross(u, t);
	}
}

public struct Color {
	public float r, g, b, a;

	public static implicit operator Color32(Color c) { return new Color32((byte)(c.r * 255), (byte)(c.g * 255), (byte)(c.b * 255), (byte)(c.a * 255)); }
	public static implicit operator Color(Color32 c) { return new Color { r = c.r / 255f, g = c.g / 255f, b = c.b / 255f, a = c.a / 255f }; }
}

public struct Color32 {
	public byte r, g, b, a;

	public Color32(byte r, byte g, byte b, byte a) {
		this.r = r;
		this.g = g;
		this.b = b;
		this.a = a;
	}

	/// <summary>t is clamped to 0..1.</summary>
	public static Color32 Lerp(Color32 from, Color32 to, float t) {
		t = Math.Clamp(t, 0, 1);
		return new Color32((byte)(from.r + (to.r - from.r) * t), (byte)(from.g + (to.g - from.g) * t), (byte)(from.b + (to.b - from.b) * t), (byte)(from.a + (to.a - from.a) * t));
	}
}

public static class Mathf {
	public const float Rad2Deg = 57.29578f;

	/// <summary>Goes from 0 up to length and back as t grows.</summary>
	public static float PingPong(float t, float length) {
		// For negative t, % keeps the sign, unlike Unity's PingPong. With t -1 and length 2, m is
		// -1 and the result is -1, where Unity returns 1.
		float m = t % (2 * length);
		return length - Math.Abs(m - length);
	}

	public static float Floor(float f) { return (float)Math.Floor(f); }
}

/// <summary>Time and Invoke delays follow timeScale.</summary>
public static class Time {
	public static float time, deltaTime, timeScale = 1;
}

public enum KeyCode {
	Escape
}

public static class Input {
	/// <summary>True on the frame that the start handed the key in.</summary>
	public static bool GetKeyUp(KeyCode key) { return Engine.keyUp == key; }

	/// <summary>
	/// The axis jumps straight to the value handed in, with none of the smoothing Unity applies to
	/// keyboard axes.
	/// </summary>
	public static float GetAxis(string axisName) { return Engine.axes.TryGetValue(axisName, out float v) ? v : 0; }
}

public static class Application {
	/// <summary>Loads at the end of the frame.</summary>
	public static void LoadLevel(string name) { Engine.loading = name; }

	public static void Quit() { Engine.quit = true; }

	/// <summary>
	/// This stub only prints the address, whereas Unity opens it.
	/// </summary>
	public static void OpenURL(string url) { Debug.Log("Open URL: " + url); }
}

/// <summary>Kept in memory.</summary>
public static class PlayerPrefs {
	internal static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

	public static void SetInt(string key, int value) { ints[key] = value; }
	public static int GetInt(string key) { return ints.TryGetValue(key, out int v) ? v : 0; }
	public static bool HasKey(string key) { return ints.ContainsKey(key); }
}

public static class AudioListener {
	public static bool pause;
}

public static class Debug {
	public static void Log(object message) { Console.WriteLine(message); }
	public static void LogError(object message) { Console.WriteLine("Error: " + message); }
}

public class WaitForSeconds {
	internal readonly float seconds;

	public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

}

namespace UnityEngine.UI {

public class Text : Behaviour {
	public string text;
}

public class Image : Behaviour {
	public Color color;
}

/// <summary>onClick is what the scene wires the button to; the start calls it.</summary>
public class Button : Behaviour {
	public bool interactable = true;
	public System.Action onClick;
}

}
