// A plain stand-in for the Unity engine, the host these scripts run in; Unity itself is not rebuilt.
// It holds only the engine API that src/ calls, each member doing its plain work, plus the host's
// frame loop (Engine.Frame): Start, Update, invokes and coroutines, LateUpdate, physics, destroys.
// Nothing is drawn or played: renderers, sounds and particles only keep their values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

public class RPCAttribute : Attribute {}
public enum Space { World, Self }

public struct Vector2 {
	public float x, y;
	public Vector2(float x, float y) { this.x = x; this.y = y; }
	public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
	public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
	public static explicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
}

public struct Vector3 {
	public float x, y, z;
	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
	public static Vector3 one { get { return new Vector3(1, 1, 1); } }
	public float magnitude { get { return (float)Math.Sqrt(Dot(this, this)); } }
	public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
	public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
	public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp01(t); }
	public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
	public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	public static Vector3 operator *(float d, Vector3 a) { return a * d; }
	public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
	public static bool operator ==(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
	public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
	public override bool Equals(object o) { return o is Vector3 && this == (Vector3)o; }
	public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }
	public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
}

// Unity's order: a rotation by Euler angles turns about z, then x, then y.
public struct Quaternion {
	public float x, y, z, w;
	public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }
	static Quaternion axis(float deg, int i) {
		double h = deg * Math.PI / 360; float s = (float)Math.Sin(h);
		return new Quaternion(i == 0 ? s : 0, i == 1 ? s : 0, i == 2 ? s : 0, (float)Math.Cos(h));
	}
	public static Quaternion Euler(Vector3 e) { return axis(e.y, 1) * axis(e.x, 0) * axis(e.z, 2); }
	public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }
	public Vector3 eulerAngles { get {
		float m02 = 2 * (x * z + w * y), m22 = 1 - 2 * (x * x + y * y), m12 = 2 * (y * z - w * x);
		float m10 = 2 * (x * y + w * z), m11 = 1 - 2 * (x * x + z * z), m00 = 1 - 2 * (y * y + z * z), m20 = 2 * (x * z - w * y);
		double ax = Math.Asin(Math.Max(-1, Math.Min(1, -m12))), ay, az = 0;
		if (Math.Abs(m12) < 0.9999f) { ay = Math.Atan2(m02, m22); az = Math.Atan2(m10, m11); }
		else ay = Math.Atan2(-m20, m00);
		return new Vector3(deg(ax), deg(ay), deg(az));
	} }
	static float deg(double r) { return angle((float)(r * 180 / Math.PI)); }
	internal static float angle(float d) { d %= 360; return d < 0 ? (d + 360) % 360 : d; }
	public static Quaternion Lerp(Quaternion a, Quaternion b, float t) {
		t = Mathf.Clamp01(t);
		float s = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0 ? -1 : 1;
		Quaternion q = new Quaternion(a.x + (s * b.x - a.x) * t, a.y + (s * b.y - a.y) * t, a.z + (s * b.z - a.z) * t, a.w + (s * b.w - a.w) * t);
		float m = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
		return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
	}
	public static Quaternion operator *(Quaternion a, Quaternion b) {
		return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
			a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
	}
	public static Vector3 operator *(Quaternion q, Vector3 v) {
		Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
		return new Vector3(r.x, r.y, r.z);
	}
}

public struct Color {
	public float r, g, b, a;
	public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
}

public static class Mathf {
	public static float Clamp01(float t) { return t < 0 ? 0 : t > 1 ? 1 : t; }
	public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
	public static float MoveTowards(float a, float b, float d) { return Math.Abs(b - a) <= d ? b : a + Math.Sign(b - a) * d; }
	public static float Sin(float f) { return (float)Math.Sin(f); }
	public static float Cos(float f) { return (float)Math.Cos(f); }
}

public static class Random {
	static System.Random rng = new System.Random();
	public static float value { get { return (float)rng.NextDouble(); } }
	public static int Range(int min, int max) { return max > min ? rng.Next(min, max) : min; }
	public static float Range(float min, float max) { return min + (max - min) * value; }
}

public static class Time {
	public static float deltaTime, time;
}

public static class Input {
	/// <summary>
	/// Nothing here ever sets it, so it stays zero unless code writes it; Unity reads it from the
	/// device.
	/// </summary>
	public static Vector3 acceleration;
}

/// <summary>
/// Ints only, kept in memory for one run; Unity also stores floats and strings and saves them to
/// disk.
/// </summary>
public static class PlayerPrefs {
	static Dictionary<string, int> ints = new Dictionary<string, int>();
	public static int GetInt(string key) { int v; return ints.TryGetValue(key, out v) ? v : 0; }
	public static void SetInt(string key, int v) { ints[key] = v; }
}

public class WaitForSeconds {
	public float seconds;
	public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public class Object {
	public string name;
	internal bool destroyed;
	internal virtual bool alive { get { return !destroyed; } }
	public static implicit operator bool(Object o) { return o != null && o.alive; }

	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
		GameObject src = original as GameObject ?? ((Component)original).gameObject;
		var map = new Dictionary<Object, Object>();
		GameObject copy = copy_tree(src, null, map);
		foreach (Object o in map.Values) if (o is Component && !(o is Transform)) remap(o, map);
		// The clone is always made active here, whereas Unity keeps the original's active state,
		// so an inactive prefab gives an inactive clone.
		copy.activeSelf = true;
		copy.transform.position = position;
		copy.transform.rotation = rotation;
		return map[original];
	}

	static GameObject copy_tree(GameObject g, Transform parent, Dictionary<Object, Object> map) {
		GameObject c = new GameObject(g.name) { tag = g.tag, activeSelf = g.activeSelf };
		map[g] = c; map[g.transform] = c.transform;
		c.transform.localPosition = g.transform.localPosition;
		c.transform.local_rotation = g.transform.local_rotation;
		c.transform.euler_hint = g.transform.euler_hint;
		c.transform.localScale = g.transform.localScale;
		c.transform.attach_to(parent);
		foreach (Component k in g.components) if (!(k is Transform)) {
			// Every field is copied, private ones included; Unity copies only serialized fields,
			// gives the rest their initial values, and deep-copies lists and serializable classes,
			// which stay shared here.
			Component n = (Component)k.MemberwiseClone();
			if (n is MonoBehaviour) ((MonoBehaviour)n).started = false;
			c.components.Add(n);
			map[k] = n;
		}
		foreach (Transform t in g.transform.children) copy_tree(t.gameObject, c.transform, map);
		return c;
	}

	// points the clone's references inside the copied tree at their clones; arrays are copied, as Unity does
	static void remap(Object o, Dictionary<Object, Object> map) {
		for (Type t = o.GetType(); t != typeof(Object); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				object v = f.GetValue(o);
				Object r;
				if (v is Object && map.TryGetValue((Object)v, out r)) f.SetValue(o, r);
				else if (v is Array) {
					Array a = (Array)((Array)v).Clone();
					for (int i = 0; i < a.Length; i++)
						if (a.GetValue(i) is Object && map.TryGetValue((Object)a.GetValue(i), out r)) a.SetValue(r, i);
					f.SetValue(o, a);
				}
			}
	}

	public static void Destroy(Object obj) { Destroy(obj, 0); }
	public static void Destroy(Object obj, float t) { Engine.doomed.Add(Tuple.Create(obj, Time.time + t)); }
}

public class GameObject : Object {
	public string tag = "Untagged";
	public bool activeSelf = true;
	public Transform transform;
	internal List<Component> components = new List<Component>();

	public GameObject(string name) {
		this.name = name;
		transform = new Transform { gameObject = this };
		components.Add(transform);
		Engine.objects.Add(this);
	}
	public bool activeInHierarchy { get { return activeSelf && alive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
	public void SetActive(bool value) { activeSelf = value; }
	public AudioSource audio { get { return GetComponent<AudioSource>(); } }

	/// <summary>
	/// Unity calls Awake and OnEnable inside AddComponent; this stub has no Awake, and Start waits
	/// for the next Engine.Frame.
	/// </summary>
	public T AddComponent<T>() where T : Component, new() {
		T c = new T { gameObject = this };
		foreach (FieldInfo f in typeof(T).GetFields())
			if (f.FieldType.IsArray && f.GetValue(c) == null) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
		components.Add(c);
		return c;
	}
	public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
	public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }
	public Component GetComponentInChildren(Type type) { return tree().SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType); }
	public T[] GetComponentsInChildren<T>() where T : Component { return tree().SelectMany(g => g.components.OfType<T>()).ToArray(); }
	internal IEnumerable<GameObject> tree() {
		yield return this;
		foreach (Transform t in transform.children) foreach (GameObject g in t.gameObject.tree()) yield return g;
	}

	/// <summary>
	/// Matches the name only; Unity's Find also accepts a path with slashes.
	/// </summary>
	public static GameObject Find(string name) { return Engine.live().FirstOrDefault(g => g.name == name); }
	/// <summary>
	/// No tag list exists here, so any tag string is accepted; Unity throws for a tag not defined
	/// in the project.
	/// </summary>
	public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.live().Where(g => g.tag == tag).ToArray(); }
}

public class Component : Object {
	public GameObject gameObject;
	internal override bool alive { get { return !destroyed && gameObject.alive; } }
	public Transform transform { get { return gameObject.transform; } }
	public string tag { get { return gameObject.tag; } }
	public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	public Component GetComponent(string type) { return gameObject.GetComponent(type); }
	public Component GetComponentInChildren(Type type) { return gameObject.GetComponentInChildren(type); }
	public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }
	public Renderer renderer { get { return GetComponent<Renderer>(); } }
	public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
	public AudioSource audio { get { return GetComponent<AudioSource>(); } }
	public Camera camera { get { return GetComponent<Camera>(); } }
	public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
}

public class Transform : Component, IEnumerable {
	public Vector3 localPosition;
	internal Quaternion local_rotation = Quaternion.identity;
	internal Vector3? euler_hint; // the local Euler angles last set, read back as they were, as Unity does
	public Vector3 localScale = new Vector3(1, 1, 1);
	internal Transform parent_;
	internal List<Transform> children = new List<Transform>();

	public Vector3 position {
		get { return parent_ == null ? localPosition : parent_.position + parent_.rotation * localPosition; }
		set { localPosition = parent_ == null ? value : Quaternion.Inverse(parent_.rotation) * (value - parent_.position); }
	}
	public Quaternion rotation {
		get { return parent_ == null ? local_rotation : parent_.rotation * local_rotation; }
		set { local_rotation = parent_ == null ? value : Quaternion.Inverse(parent_.rotation) * value; euler_hint = null; }
	}
	public Vector3 eulerAngles {
		get { return parent_ == null ? localEulerAngles : rotation.eulerAngles; }
		set { if (parent_ == null) localEulerAngles = value; else rotation = Quaternion.Euler(value); }
	}
	public Vector3 localEulerAngles {
		get { return euler_hint ?? local_rotation.eulerAngles; }
		set { local_rotation = Quaternion.Euler(value); euler_hint = new Vector3(Quaternion.angle(value.x), Quaternion.angle(value.y), Quaternion.angle(value.z)); }
	}
	public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }
	public Vector3 up { get { return rotation * new Vector3(0, 1, 0); } }
	public Vector3 right { get { return rotation * new Vector3(1, 0, 0); } }
	public Transform root { get { return parent_ == null ? this : parent_.root; } }
	public int childCount { get { return children.Count; } }
	public Transform GetChild(int i) { return children[i]; }
	public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
	public void Translate(Vector3 v, Space space) { position += space == Space.World ? v : rotation * v; }

	// setting the parent keeps the world pose
	public Transform parent {
		get { return parent_; }
		set { Vector3 p = position; Quaternion r = rotation; attach_to(value); position = p; rotation = r; }
	}
	internal void attach_to(Transform p) {
		if (parent_ != null) parent_.children.Remove(this);
		parent_ = p;
		if (p != null) p.children.Add(this);
	}
}

public class Behaviour : Component {
	public bool enabled = true;
}

public class MonoBehaviour : Behaviour {
	internal bool started;
	public Coroutine StartCoroutine(IEnumerator routine) {
		Coroutine c = new Coroutine { owner = this, routine = routine };
		Engine.step(c);
		return c;
	}
	public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
	/// <summary>
	/// GetMethod finds public methods only, while Unity also invokes private ones.
	/// </summary>
	public void InvokeRepeating(string method, float delay, float rate) {
		Engine.invokes.Add(new Invoke { owner = this, method = GetType().GetMethod(method), due = Time.time + delay, rate = rate });
	}
	public static void print(object message) { Console.WriteLine(message); }
}

public class Coroutine {
	internal MonoBehaviour owner;
	internal IEnumerator routine;
	internal float due;
	internal int frame;
}

class Invoke {
	internal MonoBehaviour owner;
	internal MethodInfo method;
	internal float due, rate;
}

public class Material {
	public Color color = new Color(1, 1, 1, 1);
}

public class Renderer : Component {
	public bool enabled = true;
	public Material material = new Material();
}

public class TrailRenderer : Renderer {
	public float startWidth, endWidth, time;
}

public class TextMesh : Component {
	public string text;
}

public class AudioSource : Component {
	public float volume = 1;
	public void Play() {}
}

public class ParticleEmitter : Component {
	public void Emit() {}
}

public class Rigidbody : Component {
	public Vector3 velocity;
	public float drag;
	public bool useGravity = true;
	Vector3 force;
	public void AddForce(Vector3 f) { force += f; }
	/// <summary>
	/// Only integrates motion: nothing collides and force acts as acceleration with no mass;
	/// Unity's physics resolves contacts and divides force by mass.
	/// </summary>
	internal void step(float dt) {
		velocity += force * dt;
		force = Vector3.zero;
		if (useGravity) velocity += new Vector3(0, -9.81f, 0) * dt;
		velocity *= Math.Max(0, 1 - drag * dt);
		transform.position += velocity * dt;
	}
}

public class Collider : Component {}

public class SphereCollider : Collider {
	public float radius = 0.5f;
}

public struct RaycastHit {
	public Collider collider;
	public Transform transform { get { return collider.transform; } }
	public float distance;
}

public static class Physics {
	// the nearest sphere along the ray; one that the ray starts inside is passed over, as Unity does
	public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) {
		hit = new RaycastHit { distance = maxDistance };
		Vector3 d = direction.normalized;
		foreach (GameObject g in Engine.live())
			foreach (SphereCollider s in g.components.OfType<SphereCollider>()) {
				Vector3 oc = s.transform.position - origin;
				float t = Vector3.Dot(oc, d), r2 = s.radius * s.radius, c2 = Vector3.Dot(oc, oc);
				if (c2 <= r2 || t < 0 || c2 - t * t > r2) continue;
				float dist = t - (float)Math.Sqrt(r2 - (c2 - t * t));
				if (dist <= hit.distance) hit = new RaycastHit { collider = s, distance = dist };
			}
		return hit.collider != null;
	}
}

// a perspective camera looking along its forward, fieldOfView in degrees
public class Camera : Behaviour {
	public float fieldOfView = 60, aspect = 1.5f;
	float half_height(float z) { return z * (float)Math.Tan(fieldOfView * Math.PI / 360); }
	public Vector3 WorldToViewportPoint(Vector3 p) {
		Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
		float h = half_height(l.z);
		return new Vector3(0.5f + l.x / (2 * h * aspect), 0.5f + l.y / (2 * h), l.z);
	}
	public Vector3 ViewportToWorldPoint(Vector3 v) {
		float h = half_height(v.z);
		return transform.position + transform.rotation * new Vector3((v.x - 0.5f) * 2 * h * aspect, (v.y - 0.5f) * 2 * h, v.z);
	}
}

// The host's part: the scene's objects and the frame loop.
public static class Engine {
	internal static List<GameObject> objects = new List<GameObject>();
	internal static List<Coroutine> routines = new List<Coroutine>();
	internal static List<Invoke> invokes = new List<Invoke>();
	internal static List<Tuple<Object, float>> doomed = new List<Tuple<Object, float>>();
	static int frame;

	internal static List<GameObject> live() { return objects.Where(g => g.activeInHierarchy).ToList(); }
	static List<MonoBehaviour> behaviours() { return live().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList(); }
	static bool runs(MonoBehaviour b) { return b.enabled && b.alive && b.gameObject.activeInHierarchy; }
	static void call(MonoBehaviour b, string name) {
		MethodInfo m = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
		if (m == null) return;
		object r = m.Invoke(b, null);
		if (r is IEnumerator) b.StartCoroutine((IEnumerator)r);
	}

	internal static void step(Coroutine c) {
		c.frame = frame;
		if (!c.routine.MoveNext()) { routines.Remove(c); return; }
		WaitForSeconds w = c.routine.Current as WaitForSeconds;
		// Any yield other than WaitForSeconds waits one frame here; Unity makes a yielded
		// Coroutine or IEnumerator wait until it finishes.
		c.due = Time.time + (w == null ? 0 : w.seconds);
		if (!routines.Contains(c)) routines.Add(c);
	}

	public static void Frame(float dt) {
		frame++;
		Time.deltaTime = dt;
		Time.time += dt;
		foreach (MonoBehaviour b in behaviours()) if (!b.started && runs(b)) { b.started = true; call(b, "Start"); }
		foreach (MonoBehaviour b in behaviours()) if (b.started && runs(b)) call(b, "Update");
		foreach (Invoke i in invokes.ToList())
			if (!i.owner.alive) invokes.Remove(i);
			else if (i.owner.gameObject.activeInHierarchy && i.due <= Time.time) { i.due += i.rate; i.method.Invoke(i.owner, null); }
		foreach (Coroutine c in routines.ToList())
			if (!c.owner.alive) routines.Remove(c);
			else if (c.owner.gameObject.activeInHierarchy && c.frame < frame && c.due <= Time.time) step(c);
		foreach (MonoBehaviour b in behaviours()) if (b.started && runs(b)) call(b, "LateUpdate");
		// Physics steps once a frame after LateUpdate with the frame's dt; Unity runs it in fixed
		// steps before Update.
		foreach (GameObject g in live()) foreach (Rigidbody r in g.components.OfType<Rigidbody>()) r.step(dt);
		foreach (var d in doomed.ToList()) if (d.Item2 <= Time.time) {
			doomed.Remove(d);
			GameObject g = d.Item1 as GameObject;
			if (g == null) { d.Item1.destroyed = true; ((Component)d.Item1).gameObject.components.Remove((Component)d.Item1); continue; }
			foreach (GameObject k in g.tree().ToList()) { k.destroyed = true; objects.Remove(k); }
			g.transform.attach_to(null);
		}
	}

	public static void Clear() {
		objects.Clear(); routines.Clear(); invokes.Clear(); doomed.Clear();
		Time.time = 0;
	}
}
}
