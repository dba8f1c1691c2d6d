// A plain stand-in for the Unity engine: not Unity, only the members that src/ calls, plus the
// host's part (Host below): what Unity itself does when it runs a scene. Objects, hierarchy,
// life cycle (Awake, OnEnable, Start, Update), Invoke, coroutines, SendMessage and Destroy work
// for real; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
	public class Object
	{
		string objName = "";
		internal bool destroyed;

		public string name { get { return objName; } set { objName = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object other ? this == other : o == null && IsNull(this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		/// <summary>
		/// Destruction happens at once in this stub, OnDisable and OnDestroy included, unlike
		/// Unity, which destroys the object only after the current frame's Update loop, so here the
		/// object compares equal to null right after this call.
		/// </summary>
		public static void Destroy(Object obj) { Host.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// Marks the root of the object's hierarchy as kept even when given a child, whereas
			// Unity keeps only root objects and, for a child, only logs a warning.
			if (go != null) go.transform.root.gameObject.keptOnLoad = true;
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object { return Host.Clone(original, parent); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keptOnLoad;
		bool active = true;
		public string tag = "Untagged";
		public Transform transform { get; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			// Each new object here gets a RectTransform, while Unity gives a plain new GameObject
			// a Transform; the cast to RectTransform in CopyTree depends on this.
			transform = new RectTransform();
			transform.gameObject = this;
			components.Add(transform);
			Host.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			Host.ActiveChanged(this, was);
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			Host.Serialize(c);
			components.Add(c);
			if (activeInHierarchy && c is MonoBehaviour mb) Host.Wake(mb);
			return c;
		}

		public static GameObject Find(string name)
		{
			// Matches the whole name only; unlike Unity, a name containing '/' is not read as a
			// path through the hierarchy.
			return Host.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag that no active object carries gives an empty array here, whatever the tag,
			// whereas Unity throws for a tag that is not defined in its tag manager.
			return Host.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}

		/// <summary>Calls the named method, public or not, on every behaviour of this active object.</summary>
		public void SendMessage(string methodName, object value)
		{
			if (!activeInHierarchy) return;
			// A message that no behaviour answers is dropped silently, where Unity's default
			// SendMessage options log an error for the missing receiver.
			foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
				Host.Call(mb, methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		bool on = true;
		public bool enabled
		{
			get { return on; }
			set
			{
				if (on == value) return;
				on = value;
				if (this is MonoBehaviour mb && gameObject.activeInHierarchy && mb.awoken)
					Host.Call(mb, value ? "OnEnable" : "OnDisable", null);
			}
		}
		public bool isActiveAndEnabled { get { return on && gameObject.activeInHierarchy; } }
	}

	public class YieldInstruction { }
	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal float resumeAt;
		internal bool done;
		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public static void print(object message) { Debug.Log(message); }

		public void Invoke(string methodName, float time) { Host.invokes.Add(new Host.Pending(this, methodName, Time.time + time)); }
		public void CancelInvoke(string methodName) { Host.invokes.RemoveAll(p => p.owner == (object)this && p.method == methodName); }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			// The routine starts even when this object is inactive, where Unity refuses to start
			// it and logs an error.
			var co = new Coroutine(this, routine);
			Host.coroutines.Add(co);
			Host.Step(co);
			return co;
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }

	/// <summary>
	/// The host's part: what Unity does around the scripts. A test or the example builds a scene's
	/// objects, then drives the main loop (Frame, Advance) and the EventSystem (Click, Drag).
	/// </summary>
	public static class Host
	{
		internal sealed class Pending
		{
			internal readonly object owner; internal readonly string method; internal readonly float due;
			internal Pending(object owner, string method, float due) { this.owner = owner; this.method = method; this.due = due; }
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Pending> invokes = new List<Pending>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		const float Epsilon = 1e-4f;

		/// <summary>A fresh start of the game: every object gone (a kept reference to one compares equal to null),
		/// timers, prefs, scene, time and the random seed cleared.</summary>
		public static void Reset(string sceneName = "Menu")
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear(); invokes.Clear(); coroutines.Clear();
			PlayerPrefs.DeleteAll();
			Time.time = 0f; Time.deltaTime = 0f;
			Input.mousePosition = Vector3.zero;
			Random.InitState(0);
			SceneManagement.SceneManager.Reset(sceneName);
		}

		/// <summary>One frame of the main loop: Start where due, Update, then due invokes and coroutines.</summary>
		public static void Frame(float deltaTime = 0.02f)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			MonoBehaviour[] live = Behaviours();
			foreach (MonoBehaviour mb in live)
				if (!mb.started && Live(mb)) { mb.started = true; Run(mb, "Start"); }
			foreach (MonoBehaviour mb in live)
				if (mb.started && Live(mb)) Call(mb, "Update", null);
			foreach (Pending p in invokes.ToArray())
			{
				if (p.due > Time.time + Epsilon || !invokes.Contains(p)) continue;
				invokes.Remove(p);
				if (p.owner is MonoBehaviour mb && mb != null) Call(mb, p.method, null);
			}
			foreach (Coroutine co in coroutines.ToArray())
				if (!co.done && co.resumeAt <= Time.time + Epsilon) Step(co);
			coroutines.RemoveAll(c => c.done);
		}

		/// <summary>Lets the given time pass, frame by frame.</summary>
		public static void Advance(float seconds, float deltaTime = 0.02f)
		{
			for (float t = 0f; t < seconds - Epsilon; t += deltaTime) Frame(deltaTime);
		}

		/// <summary>Whether the EventSystem's raycast can reach the object: active, and no CanvasGroup on it or above it blocks raycasts.</summary>
		public static bool TakesInput(GameObject go)
		{
			if (go == null || !go.activeInHierarchy) return false;
			for (Transform t = go.transform; t != null; t = t.parent)
				foreach (CanvasGroup g in t.gameObject.GetComponents<CanvasGroup>())
					if (g.enabled && !g.blocksRaycasts) return false;
			return true;
		}

		/// <summary>A click on the object: its PointerClick entries run, if it takes input.</summary>
		public static bool Click(GameObject go)
		{
			if (!TakesInput(go)) return false;
			Input.mousePosition = go.transform.position;
			Fire(go, EventSystems.EventTriggerType.PointerClick);
			return true;
		}

		/// <summary>A drag of the object along pointer positions: BeginDrag at the first, Drag at each, EndDrag at the last.</summary>
		public static bool Drag(GameObject go, params Vector3[] path)
		{
			if (!TakesInput(go) || path.Length == 0) return false;
			Input.mousePosition = path[0];
			Fire(go, EventSystems.EventTriggerType.BeginDrag);
			foreach (Vector3 p in path)
			{
				Input.mousePosition = p;
				Fire(go, EventSystems.EventTriggerType.Drag);
			}
			Fire(go, EventSystems.EventTriggerType.EndDrag);
			return true;
		}

		static void Fire(GameObject go, EventSystems.EventTriggerType type)
		{
			var data = new EventSystems.BaseEventData();
			foreach (EventSystems.EventTrigger trigger in go.GetComponents<EventSystems.EventTrigger>())
				foreach (EventSystems.EventTrigger.Entry e in trigger.triggers.ToArray())
					if (e.eventID == type) e.callback.Invoke(data);
		}

		internal static MonoBehaviour[] Behaviours()
		{
			return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<MonoBehaviour>()).ToArray();
		}

		static bool Live(MonoBehaviour mb) { return mb != null && mb.enabled && mb.gameObject.activeInHierarchy; }

		internal static MethodInfo Method(Type type, string name, int args)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
				if (m != null) return m;
			}
			return null;
		}

		/// <summary>Calls a method by name, with the value when the method takes one; a returned IEnumerator runs as a coroutine.</summary>
		internal static void Call(MonoBehaviour mb, string name, object value)
		{
			MethodInfo m = value != null ? Method(mb.GetType(), name, 1) ?? Method(mb.GetType(), name, 0) : Method(mb.GetType(), name, 0) ?? Method(mb.GetType(), name, 1);
			if (m == null) return;
			object[] args = m.GetParameters().Length == 1 ? new[] { value } : null;
			object result;
			try { result = m.Invoke(mb, args); }
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
			if (result is IEnumerator routine) mb.StartCoroutine(routine);
		}

		static void Run(MonoBehaviour mb, string name) { Call(mb, name, null); }

		internal static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken) { mb.awoken = true; Run(mb, "Awake"); }
			if (mb.enabled && mb.gameObject.activeInHierarchy) Run(mb, "OnEnable");
		}

		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			bool now = go.activeInHierarchy;
			if (wasActive == now) return;
			foreach (GameObject g in Tree(go))
			{
				if (!Chain(g, go)) continue;
				foreach (MonoBehaviour mb in g.GetComponents<MonoBehaviour>())
				{
					if (mb.destroyed) continue;
					if (now && g.activeInHierarchy) Wake(mb);
					else if (!now)
					{
						foreach (Coroutine co in coroutines.Where(c => c.owner == (object)mb)) co.done = true;
						if (mb.awoken && mb.enabled) Run(mb, "OnDisable");
					}
				}
			}
		}

		static bool Chain(GameObject g, GameObject top)
		{
			for (; g != top; g = g.transform.parent.gameObject) if (!g.activeSelf) return false;
			return true;
		}

		/// <summary>The object and every descendant, parents first.</summary>
		internal static List<GameObject> Tree(GameObject go)
		{
			var list = new List<GameObject> { go };
			foreach (Transform child in go.transform.children.ToArray()) list.AddRange(Tree(child.gameObject));
			return list;
		}

		/// <summary>Runs the coroutine to its next yield: WaitForSeconds waits, anything else waits a frame.</summary>
		internal static void Step(Coroutine co)
		{
			if (co.owner == null || !co.routine.MoveNext()) { co.done = true; return; }
			// A yielded Coroutine or nested IEnumerator gets no special treatment here and is
			// timed like any other non-WaitForSeconds value, whereas Unity waits for that routine
			// to finish before resuming.
			co.resumeAt = Time.time + (co.routine.Current is WaitForSeconds w ? w.seconds : Epsilon);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject go)
			{
				bool was = go.activeInHierarchy;
				go.transform.SetParent(null, true);
				foreach (GameObject g in Tree(go))
				{
					foreach (MonoBehaviour mb in g.GetComponents<MonoBehaviour>())
						if (was && mb.awoken && mb.enabled && g.activeInHierarchy) Run(mb, "OnDisable");
					foreach (MonoBehaviour mb in g.GetComponents<MonoBehaviour>())
						if (mb.awoken) Run(mb, "OnDestroy");
					foreach (Component c in g.components) c.destroyed = true;
					g.destroyed = true;
					objects.Remove(g);
				}
			}
			else if (obj is Component c && !(c is Transform))
			{
				if (c is MonoBehaviour mb && mb.awoken) { if (mb.isActiveAndEnabled) Run(mb, "OnDisable"); Run(mb, "OnDestroy"); }
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		/// <summary>As Unity's serializer leaves a component: no public event, array or list field is null.</summary>
		internal static void Serialize(Component c)
		{
			for (Type t = c.GetType(); t != null && t.Assembly != typeof(Host).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					if (f.GetValue(c) != null || f.IsInitOnly) continue;
					if (typeof(UnityEventBase).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract) f.SetValue(c, Activator.CreateInstance(f.FieldType));
					else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
					else if (f.FieldType == typeof(string)) f.SetValue(c, "");
				}
		}

		/// <summary>Object.Instantiate: a copy of the object, its children and components, references inside it pointed at the copies.</summary>
		internal static T Clone<T>(T original, Transform parent) where T : Object
		{
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null) throw new ArgumentException("Instantiate: the original is null or not a scene object");
			var map = new Dictionary<object, object>();
			GameObject copy = CopyTree(source, map);
			copy.name = source.name + "(Clone)";
			copy.SetActive(false);
			copy.transform.SetParent(parent, false);
			foreach (var pair in map)
				if (pair.Value is Component c && !(c is Transform))
					for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
						foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
							f.SetValue(c, Remap(f.GetValue(pair.Key), map));
			if (source.activeSelf) copy.SetActive(true);
			return original is GameObject ? (T)(object)copy : (T)map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
		{
			var copy = new GameObject(source.name) { tag = source.tag };
			map[source] = copy;
			map[source.transform] = copy.transform;
			Transform from = source.transform, to = copy.transform;
			to.localPosition = from.localPosition; to.localRotation = from.localRotation; to.localScale = from.localScale;
			((RectTransform)to).sizeDelta = ((RectTransform)from).sizeDelta;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				var n = (Component)Activator.CreateInstance(c.GetType());
				n.gameObject = copy;
				if (c is Behaviour b) ((Behaviour)n).enabled = b.enabled;
				copy.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject cc = CopyTree(child.gameObject, map);
				cc.SetActive(child.gameObject.activeSelf);
				cc.transform.SetParent(to, false);
			}
			copy.SetActive(false);
			return copy;
		}

		static object Remap(object value, Dictionary<object, object> map)
		{
			if (value == null) return null;
			if (map.TryGetValue(value, out object copy)) return copy;
			if (value is Array a && !(value is string) && (typeof(Object).IsAssignableFrom(a.GetType().GetElementType())))
			{
				var n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
				return n;
			}
			return value;
		}
	}
}
