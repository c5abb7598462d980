// Stand-in for the Unity engine (UnityEngine), written from what the scripts of src/ call and what
// the `play` host needs to drive them: scene objects, the player loop, coroutines, PlayerPrefs and a
// text view in place of the renderer. No graphics, sound device or browser here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }
		internal virtual bool gone => destroyed;
		static bool Alive(Object o) => o is not null && !o.gone;
		public static implicit operator bool(Object o) => Alive(o);
		public static bool operator ==(Object a, Object b) => Alive(a) ? ReferenceEquals(a, b) : !Alive(b);
		public static bool operator !=(Object a, Object b) => !(a == b);

		public static void Destroy(Object obj)
		{
			// Only whole GameObjects can be destroyed here: passing a component fails the cast and
			// throws, whereas Unity removes just that component.
			if (obj) Engine.doomed.Add((GameObject)obj);
		}

		/// <summary>
		/// The rotation argument is ignored here, whereas Unity applies it to the copy.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<Object, Object>();
			var clone = (original as GameObject ?? ((Component)original).gameObject).Clone(map);
			clone.name += "(Clone)";
			clone.transform.position = position;
			foreach (var c in map.Values.OfType<Component>()) c.Remap(map);
			Engine.Wake(clone);
			return map[original];
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
		public Transform transform { get; }
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name = "New Game Object", params Type[] components)
		{
			this.name = name;
			transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			Attach(transform);
			Engine.roots.Add(transform);
			foreach (var t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
		}

		public static GameObject Find(string name) => Engine.All().FirstOrDefault(g => g.name == name);

		public void SetActive(bool value)
		{
			activeSelf = value;
			Engine.Wake(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			var c = Attach((Component)Activator.CreateInstance(type));
			// While a scene is being built, this stub defers Awake until the whole scene exists,
			// whereas Unity's AddComponent calls Awake at once on an active object.
			if (!Engine.loading) Engine.Wake(this);
			return c;
		}

		internal Component Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		public T GetComponentInChildren<T>() where T : Component =>
			GetComponent<T>() ?? transform.children.Where(t => t.gameObject.activeSelf).Select(t => t.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c is not null);

		internal GameObject Clone(Dictionary<Object, Object> map)
		{
			var go = new GameObject(name, transform.GetType()) { tag = tag, activeSelf = activeSelf };
			map[this] = go;
			map[transform] = go.transform;
			go.transform.localPosition = transform.localPosition;
			go.transform.eulerAngles = transform.eulerAngles;
			go.transform.localScale = transform.localScale;
			foreach (var c in components.Skip(1)) map[c] = c.CloneTo(go);
			foreach (var child in transform.children) child.gameObject.Clone(map).transform.SetParent(go.transform, false);
			return go;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		internal override bool gone => gameObject.gone;
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() where T : Component => gameObject.GetComponentInChildren<T>();
		/// <summary>
		/// This is a shallow copy: lists and arrays stay shared with the original, and references
		/// to objects inside the copied hierarchy still point at the originals. Unity's Instantiate
		/// copies serialized arrays and redirects such references to the copies.
		/// </summary>
		internal virtual Component CloneTo(GameObject go) => go.Attach((Component)MemberwiseClone());
		internal virtual void Remap(Dictionary<Object, Object> map) { }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		public Transform parent { get; private set; }
		public Vector3 localPosition;
		public Vector3 eulerAngles;
		public Vector3 localScale = Vector3.one;
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

		public Vector3 position
		{
			// World position is the sum of local positions up the chain, ignoring the parents'
			// rotation and scale, unlike Unity. eulerAngles is likewise stored as given, not
			// composed with the parent's rotation.
			get => parent is null ? localPosition : parent.position + localPosition;
			set => localPosition = parent is null ? value : value - parent.position;
		}

		public void SetParent(Transform parent, bool worldPositionStays = true)
		{
			var world = position;
			(this.parent?.children ?? Engine.roots).Remove(this);
			this.parent = parent;
			(parent?.children ?? Engine.roots).Add(this);
			if (worldPositionStays) position = world;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
	}

	public class MonoBehaviour : Behaviour
	{
		class Routine { public string name; public IEnumerator it; public double until; public int frame; public bool done; }
		internal bool awoken, started;
		List<Routine> routines = new List<Routine>();

		public Coroutine StartCoroutine(IEnumerator routine) => Begin(routine, null);
		public Coroutine StartCoroutine(string methodName) => Begin((IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, null), methodName);
		public void StopCoroutine(string methodName) => routines.FindAll(r => r.name == methodName).ForEach(r => r.done = true);
		public void StopAllCoroutines() => routines.ForEach(r => r.done = true);
		public static void print(object message) => Debug.Log(message);

		Coroutine Begin(IEnumerator it, string name)
		{
			var r = new Routine { it = it, name = name };
			routines.Add(r);
			Step(r);
			return new Coroutine();
		}

		void Step(Routine r)
		{
			if (!Engine.Run(() =>
			{
				if (!r.it.MoveNext()) r.done = true;
				r.frame = Time.frameCount;
				r.until = Engine.clock + ((r.it.Current as WaitForSeconds)?.seconds ?? 0);
			})) r.done = true;
		}

		internal void Tick()
		{
			foreach (var r in routines.ToList()) if (!r.done && Time.frameCount > r.frame && Engine.clock >= r.until) Step(r);
			routines.RemoveAll(r => r.done);
		}

		internal override Component CloneTo(GameObject go)
		{
			var m = (MonoBehaviour)base.CloneTo(go);
			m.awoken = m.started = false;
			m.routines = new List<Routine>();
			return m;
		}
	}

	public class Coroutine { }

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	// The player loop and the host's hooks: scenes by name, one frame per call, key presses, the text view.
	public static class Engine
	{
		internal static readonly List<Transform> roots = new List<Transform>();
		internal static readonly List<GameObject> doomed = new List<GameObject>();
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static bool loading;
		internal static string next;
		internal static KeyCode key, pressed;
		internal static double clock;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal static MethodInfo Method(Type type, string name)
		{
			if (!methods.TryGetValue((type, name), out var m)) methods[(type, name)] = m = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return m;
		}

		static void Send(MonoBehaviour b, string message)
		{
			var m = Method(b.GetType(), message);
			if (m != null) Run(() => m.Invoke(b, null));
		}

		// As in Unity, an exception in a script is logged and the game goes on.
		public static bool Run(Action action)
		{
			try { action(); return true; }
			catch (Exception e) { Debug.Log(e is TargetInvocationException ? e.InnerException : e); return false; }
		}

		// With view, what the screen shows: no group at alpha 0, and no UI off the screen unless something under it is on.
		static List<(GameObject go, int depth)> Tree(Transform t, bool view, int depth = 0)
		{
			if (!t.gameObject.activeSelf || view && t.GetComponent<CanvasGroup>()?.alpha == 0) return new List<(GameObject, int)>();
			var below = t.children.ToList().SelectMany(c => Tree(c, view, depth + 1)).ToList();
			if (!view || below.Count > 0 || t is not RectTransform || Math.Abs(t.position.x) <= 700) below.Insert(0, (t.gameObject, depth));
			return below;
		}

		internal static IEnumerable<GameObject> All() => roots.ToList().SelectMany(t => Tree(t, false)).Select(x => x.go);

		internal static void Wake(GameObject g)
		{
			if (!g.activeInHierarchy) return;
			foreach (var b in Tree(g.transform, false).SelectMany(x => x.go.components.OfType<MonoBehaviour>()).ToList())
				if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
		}

		public static void Press(KeyCode k) => pressed = k;

		public static void Frame(float deltaTime)
		{
			Time.frameCount++;
			Time.deltaTime = deltaTime * Time.timeScale;
			clock += Time.deltaTime;
			key = pressed;
			pressed = KeyCode.None;
			var all = All().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
			foreach (var b in all) if (b && !b.started) { b.started = true; Send(b, "Start"); }
			foreach (var b in all) if (b) Send(b, "Update");
			// Coroutines advance only for enabled behaviours here, whereas in Unity disabling a
			// behaviour leaves its coroutines running.
			foreach (var b in all) if (b) b.Tick();
			key = KeyCode.None;
			foreach (var g in doomed.ToList()) { (g.transform.parent?.children ?? roots).Remove(g.transform); Kill(g); }
			doomed.Clear();
			if (next == null) return;
			roots.ToList().ForEach(t => Kill(t.gameObject));
			roots.Clear();
			loading = true;
			scenes[next]();
			loading = false;
			next = null;
			roots.ToList().ForEach(t => Wake(t.gameObject));
		}

		static void Kill(GameObject g)
		{
			g.destroyed = true;
			g.transform.children.ForEach(c => Kill(c.gameObject));
		}

		// The renderer's stand-in: what is on screen, as an indented tree.
		public static IEnumerable<(GameObject go, int depth)> Visible() => roots.ToList().SelectMany(t => Tree(t, true));

		public static string View() => string.Join("\n", Visible().Select(v => new string(' ', 2 * v.depth) + Describe(v.go)));

		static string Describe(GameObject g)
		{
			var s = g.name;
			foreach (var c in g.components) s += c switch
			{
				UI.Text t when t.enabled => $" \"{t.text}\"",
				UI.Image i => $" <{(i.overrideSprite ?? i.sprite)?.name}>" + (i.color == Color.white ? "" : $" {i.color}"),
				UI.RawImage r => $" {r.color}",
				UI.Button { interactable: false } => " [locked]",
				UI.Button => " [button]",
				CanvasGroup cg => $" alpha {cg.alpha}",
				AudioSource a => $" volume {a.volume}" + (a.isPlaying ? $" playing {a.clip?.name}" + (a.loop ? " loop" : "") : "") + (a.shot is null ? "" : $" played {a.shot.name}"),
				_ => ""
			};
			var tr = g.transform;
			if (tr is not RectTransform)
				s += (tr.position == default ? "" : $" at {tr.position}") + (tr.eulerAngles == default ? "" : $" rot {tr.eulerAngles}") + (tr.localScale == Vector3.one ? "" : $" scale {tr.localScale}");
			return s;
		}
	}

	public static class Time
	{
		public static float deltaTime, timeScale = 1;
		public static int frameCount;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.Error.WriteLine(message);
	}

	public static class Application
	{
		public static void LoadLevel(string name) => Engine.next = name;
		public static void OpenURL(string url) => Console.WriteLine("open " + url);
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Only ints are kept, in a file under the user's home folder. Each call rereads or
		/// rewrites the whole file, so values persist without Save, unlike Unity, which holds them
		/// in memory and writes them out on Save or quit.
		/// </summary>
		public static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".flagquiz-prefs");

		static Dictionary<string, int> Read() =>
			File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();

		static void Write(Dictionary<string, int> prefs) => File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));

		public static bool HasKey(string key) => Read().ContainsKey(key);
		public static int GetInt(string key) => Read().TryGetValue(key, out var v) ? v : 0;
		public static void DeleteAll() => Write(new Dictionary<string, int>());

		public static void SetInt(string key, int value)
		{
			var prefs = Read();
			prefs[key] = value;
			Write(prefs);
		}
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		public static int Range(int min, int max) => random.Next(min, max);
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}

	public record struct Vector2(float x, float y)
	{
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	}

	public record struct Vector3(float x, float y, float z)
	{
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + new Vector3((b.x - a.x) * Math.Clamp(t, 0, 1), (b.y - a.y) * Math.Clamp(t, 0, 1), (b.z - a.z) * Math.Clamp(t, 0, 1));
		public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
	}

	public struct Quaternion
	{
		public static Quaternion identity => new Quaternion();
	}

	public record struct Color(float r, float g, float b, float a)
	{
		public static Color white => new Color(1, 1, 1, 1);
		public static Color gray => new Color(0.5f, 0.5f, 0.5f, 1);
		public override string ToString() => this == gray ? "grey" : this == white ? "white" : $"rgba({r}, {g}, {b}, {a})";
	}

	public enum KeyCode { None, Escape }

	public static class Input
	{
		public static bool GetKeyUp(KeyCode key) => Engine.key == key;
	}

	public class Camera : Behaviour
	{
		public static Camera main => Engine.All().FirstOrDefault(g => g.tag == "MainCamera")?.GetComponent<Camera>();
	}

	public class CanvasGroup : Component
	{
		public float alpha = 1;
		public bool interactable = true, blocksRaycasts = true;
	}

	public class Sprite : Object { }

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		internal AudioClip shot;
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		public void PlayOneShot(AudioClip clip) => shot = clip;
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	public class SerializeField : Attribute { }
}
