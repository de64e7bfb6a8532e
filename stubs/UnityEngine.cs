// Stand-in for the Unity engine (UnityEngine, UnityEngine.Events, UnityEngine.SceneManagement): a plain
// engine that lets the scripts run for real. Objects and components, the MonoBehaviour life cycle and
// coroutines on simulated time, scenes, 2D point queries, an orthographic camera, animator clip-end
// events, Instantiate, SendMessage, PlayerPrefs in memory. Nothing is drawn. EngineHost is the part a
// host program (the player loop, build settings) drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		string objname;
		internal bool destroyed;
		public virtual string name { get { return objname; } set { objname = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool anull = ReferenceEquals(a, null) || a.destroyed, bnull = ReferenceEquals(b, null) || b.destroyed;
			return anull || bnull ? anull && bnull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// Destroys at once, so the object compares equal to null right after the call; Unity waits
		/// until the end of the current frame.
		/// </summary>
		public static void Destroy(Object o) { EngineHost.Destroy(o); }
		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o is Component ? ((Component)o).gameObject : (GameObject)o;
			go.scene = EngineHost.persistent;
		}
		/// <summary>
		/// With no parent, the copy goes under the original's parent, whereas Unity's Instantiate
		/// without a parent puts the copy at the scene root.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object { return Instantiate(original, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			Object o0 = original;
			GameObject src = o0 is Component ? ((Component)o0).gameObject : (GameObject)o0;
			var map = new Dictionary<Object, Object>();
			GameObject copy = EngineHost.CloneTree(src, parent, map);
			foreach (Object c in map.Values.ToList()) {
				if (c is Component && !(c is Transform)) EngineHost.Remap(c, map);
			}
			return (T)map[original];
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool active = true;
		internal Scene scene;
		public string tag = "Untagged";
		public Transform transform { get; private set; }
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			scene = EngineHost.building ?? SceneManager.GetActiveScene();
			EngineHost.objects.Add(this);
		}
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		/// <summary>
		/// Only the flag changes, and no OnEnable or OnDisable is called, unlike Unity.
		/// </summary>
		public void SetActive(bool value) { active = value; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		/// <summary>
		/// Awake and Start run on a later Step, not here; Unity calls Awake and OnEnable during
		/// AddComponent on an active object.
		/// </summary>
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			EngineHost.Deserialize(c);
			components.Add(c);
			return c;
		}
		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}
		static void Collect<T>(GameObject go, bool inactive, List<T> list)
		{
			if (!inactive && !go.activeInHierarchy) return;
			list.AddRange(go.components.OfType<T>());
			foreach (Transform t in go.transform.children) Collect(t.gameObject, inactive, list);
		}
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent) {
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		/// <summary>Calls every method of that name, with no argument or one, on this object's scripts.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (var b in components.OfType<MonoBehaviour>().ToList()) {
				MethodInfo m = EngineHost.Find(b.GetType(), methodName);
				// A missing method is skipped silently, and inactive objects still receive the
				// call. Unity's default SendMessage logs an error when there is no receiver and
				// sends nothing to inactive objects.
				if (m == null) continue;
				m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value });
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
		public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }
	}

	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return parentTransform; } set { SetParent(value); } }
		/// <summary>
		/// localPosition is kept, so the world position changes with the new parent; Unity's
		/// SetParent keeps the world position unless told otherwise.
		/// </summary>
		public void SetParent(Transform p)
		{
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = p;
			if (p != null) p.children.Add(this);
		}
		public Vector3 position
		{
			// Parent scale and rotation are not applied. For example, a child at local x 1 under a
			// parent at x 2 with scale 2 is at x 3 here, but at x 4 in Unity.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}
		public Vector3 lossyScale
		{
			get { Vector3 p = parentTransform == null ? Vector3.one : parentTransform.lossyScale; return new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z); }
		}
		/// <summary>
		/// Only direct children are matched, by exact name; Unity's Find also follows paths such as
		/// a/b.
		/// </summary>
		public Transform Find(string childName) { return children.FirstOrDefault(c => c.name == childName); }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine); }
	}

	public class YieldInstruction { }
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}
	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return predicate(); } }
	}
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>A running coroutine: a stack of nested enumerators and what the top one waits on.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waiting;
		internal float until;
		internal int startframe;
		internal bool done;

		internal void Advance()
		{
			while (!done) {
				if (waiting != null) {
					if (!Ready()) return;
					waiting = null;
				}
				if (stack.Count == 0) { done = true; return; }
				IEnumerator top = stack.Peek();
				if (!top.MoveNext()) { stack.Pop(); continue; }
				object current = top.Current;
				if (current == null) return;
				if (current is CustomYieldInstruction || !(current is IEnumerator)) {
					waiting = current;
					if (current is WaitForSeconds) until = Time.time + ((WaitForSeconds)current).seconds;
				}
				else stack.Push((IEnumerator)current);
			}
		}
		bool Ready()
		{
			if (waiting is WaitForSeconds) return Time.time >= until - 1e-4f;
			if (waiting is Coroutine) return ((Coroutine)waiting).done;
			if (waiting is CustomYieldInstruction) return !((CustomYieldInstruction)waiting).keepWaiting;
			return true;
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		/// <summary>
		/// This returns simulated time, while in Unity it is wall-clock time since startup,
		/// unaffected by time scale.
		/// </summary>
		public static float realtimeSinceStartup { get { return time; } }
		public static int frameCount { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine(message); }
		/// <summary>An exception in a script is logged and the game goes on, as in Unity.</summary>
		public static void LogError(object message) { Console.WriteLine("error: " + message); }
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt(string key, int defaultValue = 0) { int v; return ints.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { ints[key] = value; }
		public static bool HasKey(string key) { return ints.ContainsKey(key); }
		public static void DeleteAll() { ints.Clear(); }
		public static void Save() { }
	}

	public static class Application
	{
		public static bool CanStreamedLevelBeLoaded(string levelName) { return EngineHost.scenes.ContainsKey(levelName); }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		/// <summary>Text files under Resources/ beside the program, named without extension.</summary>
		public static T Load<T>(string path) where T : Object
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			if (typeof(T) != typeof(TextAsset) || !File.Exists(file)) return null;
			return (T)(Object)new TextAsset { name = path, text = File.ReadAllText(file) };
		}
	}

	public class Sprite : Object { }

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
		public Sprite sprite;
		/// <summary>Size of the drawn picture in world units at scale 1.</summary>
		public Vector2 size = new Vector2(1f, 1f);
		public Bounds bounds
		{
			// Bounds come from size, whatever the sprite; Unity takes a simple sprite's bounds
			// from the sprite itself.
			get { Vector3 s = transform.lossyScale; return new Bounds(transform.position, new Vector3(size.x * s.x, size.y * s.y, 0f)); }
		}
	}

	public abstract class Collider2D : Behaviour
	{
		public abstract Bounds bounds { get; }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1f, 1f);
		public Vector2 offset;
		public override Bounds bounds
		{
			// The offset is not scaled here, while Unity scales it with the transform.
			get { Vector3 s = transform.lossyScale; return new Bounds(transform.position + (Vector3)offset, new Vector3(size.x * s.x, size.y * s.y, 0f)); }
		}
	}

	public static class Physics2D
	{
		/// <summary>The enabled collider of an active object under the point; the nearest to the camera
		/// (lowest z) wins, and among equals the one made last.</summary>
		public static Collider2D OverlapPoint(Vector2 point)
		{
			Collider2D hit = null;
			foreach (GameObject go in EngineHost.objects.ToList()) {
				if (!go.activeInHierarchy) continue;
				foreach (Collider2D c in go.components.OfType<Collider2D>()) {
					if (c.enabled && c.bounds.Contains(point) && (hit == null || c.transform.position.z <= hit.transform.position.z)) hit = c;
				}
			}
			return hit;
		}
	}

	/// <summary>An orthographic camera; viewport (0,0) is its bottom left, (1,1) its top right.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public float aspect = 16f / 9f;
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / (2f * orthographicSize * aspect) + 0.5f, (p.y - c.y) / (2f * orthographicSize) + 0.5f, p.z - c.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 c = transform.position;
			return new Vector3((v.x - 0.5f) * 2f * orthographicSize * aspect + c.x, (v.y - 0.5f) * 2f * orthographicSize + c.y, v.z + c.z);
		}
	}

	/// <summary>Play(state) runs, after the clip's length, the clip-end event registered for that state
	/// (in Unity an animation event of the clip asset): a message to the receiver, with its argument.</summary>
	public class Animator : Behaviour
	{
		internal class Clip { public float length; public GameObject receiver; public string function; public string argument; }
		internal Dictionary<string, Clip> clips = new Dictionary<string, Clip>();

		public void SetClip(string state, float length, GameObject receiver, string function, string argument = null)
		{
			clips[state] = new Clip { length = length, receiver = receiver, function = function, argument = argument };
		}
		public void Play(string stateName)
		{
			if (!isActiveAndEnabled) return;
			Clip clip;
			if (clips.TryGetValue(stateName, out clip) && clip.function != null) {
				EngineHost.clipevents.Add(new KeyValuePair<float, Action>(Time.time + clip.length, () => clip.receiver.SendMessage(clip.function, clip.argument)));
			}
		}
	}

	public class PropertyAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	public sealed class ExecuteInEditMode : Attribute { }
	public enum RuntimeInitializeLoadType { AfterSceneLoad, BeforeSceneLoad }
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute
	{
		public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType) { }
	}

	/// <summary>The host's side of the engine: build settings, boot, the frame loop.</summary>
	public static class EngineHost
	{
		public const float FrameTime = 1f / 30f;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static List<KeyValuePair<float, Action>> clipevents = new List<KeyValuePair<float, Action>>();
		internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static List<Scene> loaded = new List<Scene>();
		internal static Scene persistent = new Scene("DontDestroyOnLoad");
		internal static Scene active = new Scene("");
		internal static Scene building;
		internal static List<KeyValuePair<string, LoadSceneMode>> pending = new List<KeyValuePair<string, LoadSceneMode>>();

		/// <summary>Registers a scene of the build settings: its builder makes the scene's objects.</summary>
		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>Runs the game's [RuntimeInitializeOnLoadMethod] methods, before the first scene loads.</summary>
		public static void Boot(Assembly game)
		{
			foreach (Type t in game.GetTypes()) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)) {
					if (m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>() != null) m.Invoke(null, null);
				}
			}
		}

		/// <summary>Forgets every object, scene and coroutine, as a fresh start of the player; PlayerPrefs,
		/// being saved, stay.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToList()) {
				if (!go.destroyed && go.transform.parent == null) Destroy(go);
			}
			objects.Clear(); routines.Clear(); clipevents.Clear(); loaded.Clear(); pending.Clear();
			active = new Scene("");
			Time.time = 0f; Time.frameCount = 0;
			Random.rnd = new System.Random(0);
		}

		/// <summary>True while a scene load, a timed wait or a clip is under way.</summary>
		public static bool IsBusy
		{
			get { return pending.Count > 0 || clipevents.Count > 0 || routines.Any(r => !r.done && r.waiting is WaitForSeconds); }
		}

		public static IEnumerable<GameObject> Objects { get { return objects.Where(o => !o.destroyed); } }
		public static IReadOnlyDictionary<string, int> Prefs { get { return PlayerPrefs.ints; } }

		public static void Step()
		{
			foreach (var load in pending.ToList()) {
				pending.Remove(load);
				Load(load.Key, load.Value);
			}
			Time.frameCount++;
			Time.deltaTime = FrameTime;
			Time.time += FrameTime;
			var behaviours = objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour b in behaviours) {
				if (!b.awoken && !b.destroyed && b.gameObject.activeInHierarchy) { b.awoken = true; Call(b, "Awake"); }
			}
			foreach (MonoBehaviour b in behaviours) {
				if (b.awoken && !b.started && !b.destroyed && b.isActiveAndEnabled) {
					b.started = true;
					var routine = Call(b, "Start") as IEnumerator;
					if (routine != null) b.StartCoroutine(routine);
				}
			}
			foreach (MonoBehaviour b in behaviours) {
				if (b.started && !b.destroyed && b.isActiveAndEnabled) Call(b, "Update");
			}
			foreach (Coroutine r in routines.ToList()) {
				if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) r.done = true;
				else if (r.startframe != Time.frameCount) {
					try { r.Advance(); }
					catch (Exception e) { r.done = true; Debug.LogError(e); }
				}
			}
			routines.RemoveAll(r => r.done);
			foreach (var e in clipevents.ToList()) {
				if (e.Key <= Time.time + 1e-4f) { clipevents.Remove(e); e.Value(); }
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { owner = owner, startframe = Time.frameCount };
			c.stack.Push(routine);
			routines.Add(c);
			c.Advance();
			return c;
		}

		static void Load(string name, LoadSceneMode mode)
		{
			var scene = new Scene(name) { isLoaded = true };
			if (mode == LoadSceneMode.Single) {
				foreach (GameObject go in objects.ToList()) {
					if (go.scene != persistent && go.transform.parent == null) Destroy(go);
				}
				loaded.Clear();
				active = scene;
			}
			loaded.Add(scene);
			building = scene;
			try { scenes[name](); }
			finally { building = null; }
		}

		internal static void Destroy(Object o)
		{
			if (o.destroyed) return;
			var go = o as GameObject;
			if (ReferenceEquals(go, null)) {
				// A removed component gets no OnDestroy call, though Unity calls it on a
				// MonoBehaviour that had woken.
				var c = (Component)o;
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			foreach (Transform child in go.transform) Destroy(child.gameObject);
			foreach (var b in go.components.OfType<MonoBehaviour>()) {
				if (b.awoken) Call(b, "OnDestroy");
				b.destroyed = true;
			}
			go.transform.destroyed = true;
			go.destroyed = true;
			go.transform.SetParent(null);
			objects.Remove(go);
		}

		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
		internal static MethodInfo Find(Type type, string name)
		{
			var key = new KeyValuePair<Type, string>(type, name);
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType) {
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			}
			return methods[key] = m;
		}
		static object Call(MonoBehaviour b, string name)
		{
			MethodInfo m = Find(b.GetType(), name);
			try { return m == null ? null : m.Invoke(b, null); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException); return null; }
		}

		/// <summary>As Unity's serializer does, serialized fields left null get an empty value: an event, a
		/// list, a [Serializable] class, an empty string.</summary>
		internal static void Deserialize(object target)
		{
			for (Type t = target.GetType(); t != null && t != typeof(Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.GetValue(target) != null || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) continue;
					Type ft = f.FieldType;
					if (ft == typeof(string)) f.SetValue(target, string.Empty);
					else if (!ft.IsSubclassOf(typeof(Object)) && !ft.IsAbstract && !ft.IsArray && !typeof(Delegate).IsAssignableFrom(ft) && ft.IsClass
						&& (ft.IsSerializable || ft.Namespace == "UnityEngine.Events" || typeof(IList).IsAssignableFrom(ft)) && ft.GetConstructor(Type.EmptyTypes) != null) {
						object value = Activator.CreateInstance(ft);
						f.SetValue(target, value);
						if (ft.IsSerializable && !typeof(IList).IsAssignableFrom(ft)) Deserialize(value);
					}
				}
			}
		}

		internal static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name) { tag = src.tag, active = src.active };
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.SetParent(parent == null ? src.transform.parent : parent);
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localScale = src.transform.localScale;
			MethodInfo clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
			foreach (Component c in src.components.Where(x => !(x is Transform))) {
				// MemberwiseClone shares every list and other reference field between original and
				// copy, whereas Unity's Instantiate gives the copy its own serialized lists and
				// values.
				var copy = (Component)clone.Invoke(c, null);
				copy.gameObject = go;
				var b = copy as MonoBehaviour;
				if (b != null) { b.awoken = false; b.started = false; }
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform) CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		/// <summary>Points a clone's references into the copied tree at the copies; events are not copied.</summary>
		internal static void Remap(Object copy, Dictionary<Object, Object> map)
		{
			for (Type t = copy.GetType(); t != typeof(Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object v = f.GetValue(copy);
					Object mapped;
					if (v is Delegate) f.SetValue(copy, null);
					else if (v is Object && map.TryGetValue((Object)v, out mapped)) f.SetValue(copy, mapped);
				}
			}
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		readonly List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) { calls.Add(call); }
		public void Invoke() { foreach (var c in calls.ToList()) c(); }
	}

	public class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { calls.Add(call); }
		public void Invoke(T0 arg0) { foreach (var c in calls.ToList()) c(arg0); }
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public class Scene
	{
		public Scene(string name) { this.name = name; }
		public string name { get; private set; }
		public bool isLoaded { get; internal set; }
		public GameObject[] GetRootGameObjects()
		{
			return EngineHost.Objects.Where(o => o.scene == this && o.transform.parent == null).ToArray();
		}
	}

	public static class SceneManager
	{
		/// <summary>The load happens at the start of the next frame, as in Unity.</summary>
		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			// Throws for an unknown scene, whereas Unity logs an error and loads nothing.
			if (!EngineHost.scenes.ContainsKey(sceneName)) throw new ArgumentException("Scene '" + sceneName + "' is not in the build settings");
			EngineHost.pending.Add(new KeyValuePair<string, LoadSceneMode>(sceneName, mode));
		}
		public static Scene GetActiveScene() { return EngineHost.active; }
		public static Scene GetSceneByName(string name) { return EngineHost.loaded.FirstOrDefault(s => s.name == name) ?? new Scene(name); }
	}
}
