// Stand-in for the Unity engine (UnityEngine): objects, components, the MonoBehaviour lifecycle,
// Invoke and coroutines, run on a plain frame loop that the start (example/) drives. It renders
// nothing. Only what the game's scripts and the other stand-ins call is here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class MultilineAttribute : Attribute { }

	public class Object
	{
		internal bool destroyed;
		private string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		private static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object o) { return o is Object other ? this == other : IsNull(this) && o == null; }

		public override int GetHashCode() { return base.GetHashCode(); }

		public override string ToString() { return name; }

		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original); }

		public static void Destroy(Object obj) { Engine.Destroy(obj); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool self = true;
		internal bool wasActive;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return self; } }

		public bool activeInHierarchy
		{
			get { return self && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (self == value) return;
			self = value;
			Engine.Refresh(this);
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c)); }

		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			Engine.Added(c);
			return c;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null); }

		public void SendMessage(string methodName, object value)
		{
			object[] args = value == null ? new object[0] : new[] { value };
			bool received = false;
			foreach (Component c in components.ToArray())
				received |= Engine.Call(c, methodName, args);
			if (!received) Debug.LogWarning("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class Transform : Component
	{
		private Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 eulerAngles;

		public Quaternion rotation
		{
			get { return new Quaternion { euler = eulerAngles }; }
			set { eulerAngles = value.euler; }
		}

		internal Vector3 lossyScale
		{
			get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); }
		}

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition); }
			set
			{
				if (parent == null) { localPosition = value; return; }
				Vector3 s = parent.lossyScale, d = value - parent.position;
				localPosition = new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
			}
		}

		private static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		/// <summary>Setting the parent keeps the world position, as Unity does.</summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = world;
				Engine.Refresh(gameObject);
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		public Transform FindChild(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public void SetSiblingIndex(int index)
		{
			if (parent == null) return;
			List<Transform> list = parent.children;
			list.Remove(this);
			list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
		}
	}

	public class Coroutine { }

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }

		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }

		public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }

		public bool IsInvoking(string methodName) { return Engine.invokes.Any(i => i.owner == this && i.method == methodName); }

		public Coroutine StartCoroutine(string methodName) { return Engine.StartRoutine(this, methodName, new object[0]); }

		public Coroutine StartCoroutine(string methodName, object value) { return Engine.StartRoutine(this, methodName, new[] { value }); }

		public void StopCoroutine(string methodName)
		{
			foreach (Engine.Routine r in Engine.routines.Where(r => r.owner == this && r.name == methodName)) r.done = true;
		}
	}

	/// <summary>
	/// The engine's part: the scene's objects, the lifecycle messages, pending invokes and
	/// coroutines, and the frame loop that the start drives.
	/// </summary>
	public static class Engine
	{
		internal class Invocation { public MonoBehaviour owner; public string method; public double due; public float rate; }

		internal class Routine
		{
			public MonoBehaviour owner; public string name; public IEnumerator body; public bool done;
			public int kind; public double due; public long frame;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Routine> routines = new List<Routine>();
		private static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
		private static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
		private static bool loaded, endOfFrame;
		private static long frame;
		private static double now;
		public const float FrameTime = 1f / 60f;

		/// <summary>Exceptions thrown by the scripts; like Unity, the engine logs them and goes on.</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();

		/// <summary>The scene's objects, in the order they were made.</summary>
		public static IReadOnlyList<GameObject> Objects { get { return objects; } }

		/// <summary>Runs the start's own call into the scripts, logging what it throws as Unity does.</summary>
		public static void Invoke(Action action) { Run(action); }

		/// <summary>Forgets the scene, the clock and the plug-in stand-ins' state, for a new start.</summary>
		public static void Reset()
		{
			foreach (GameObject g in objects)
			{
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
			}
			objects.Clear(); invokes.Clear(); routines.Clear(); pendingStart.Clear(); contacts.Clear(); Exceptions.Clear();
			loaded = false; frame = 0; now = 0;
			Time.time = Time.deltaTime = 0f;
			Time.clock.Restart();
			Input.SetPointer(false, Vector3.zero);
			DG.Tweening.DOTween.Clear();
			UM_InAppPurchaseManager.Reset();
			Kayac.Lobi.SDK.LobiRankingAPIBridge.scores.Clear();
		}

		/// <summary>Loads the built scene: Awake and OnEnable for each active component in order.</summary>
		public static void Load()
		{
			loaded = true;
			foreach (GameObject g in objects.ToArray()) Activate(g);
		}

		public static void Step()
		{
			frame++;
			now = frame * (double)FrameTime;
			Time.time = (float)now;
			Time.deltaTime = FrameTime;
			foreach (MonoBehaviour m in pendingStart.ToArray())
			{
				pendingStart.Remove(m);
				if (!m.started && !m.destroyed && m.gameObject.activeInHierarchy) { m.started = true; Call(m, "Start"); }
			}
			Triggers();
			Resume(r => r.kind == 3);
			Resume(r => (r.kind == 0 && r.frame <= frame) || (r.kind == 1 && r.due <= now + 1e-6));
			foreach (Invocation i in invokes.Where(i => i.due <= now + 1e-6).ToArray())
			{
				if (!invokes.Contains(i)) continue;
				if (i.rate < 0f) invokes.Remove(i);
				else i.due = Math.Max(i.due + i.rate, now + 1e-3);
				Call(i.owner, i.method);
			}
			DG.Tweening.DOTween.Update(FrameTime);
			endOfFrame = true;
			Resume(r => r.kind == 2 && r.frame <= frame);
			endOfFrame = false;
			Input.EndFrame();
		}

		public static void Run(float seconds)
		{
			for (int i = 0, n = (int)Math.Round(seconds / FrameTime); i < n; i++) Step();
		}

		/// <summary>The app goes to the background.</summary>
		public static void Pause() { Broadcast("OnApplicationPause", true); }

		/// <summary>The app quits: OnApplicationQuit, then PlayerPrefs are saved.</summary>
		public static void Quit()
		{
			Broadcast("OnApplicationQuit");
			PlayerPrefs.Save();
		}

		private static void Broadcast(string method, params object[] args)
		{
			foreach (GameObject g in objects.ToArray())
				foreach (Component c in g.components.ToArray()) Call(c, method, args);
		}

		internal static MethodInfo Find(Type type, string name, int args)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
				if (m != null) return m;
			}
			return null;
		}

		/// <summary>Calls a script's method by name, private ones too; false when it has none.</summary>
		internal static bool Call(object target, string name, params object[] args)
		{
			MethodInfo m = Find(target.GetType(), name, args.Length);
			if (m == null) return false;
			Run(() => m.Invoke(target, args));
			return true;
		}

		private static object Run(Func<object> action)
		{
			try { return action(); }
			catch (Exception e)
			{
				while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
				Exceptions.Add(e);
				Console.WriteLine("Exception: " + e);
				return null;
			}
		}

		private static void Run(Action action) { Run(() => { action(); return null; }); }

		internal static void Added(Component c)
		{
			if (loaded && c is MonoBehaviour m && c.gameObject.activeInHierarchy) Enable(m);
		}

		private static void Enable(MonoBehaviour m)
		{
			if (!m.awoken) { m.awoken = true; Call(m, "Awake"); }
			if (m.destroyed) return;
			Call(m, "OnEnable");
			if (!m.started && !pendingStart.Contains(m)) pendingStart.Add(m);
		}

		private static void Activate(GameObject g)
		{
			bool active = g.activeInHierarchy;
			if (active != g.wasActive)
			{
				g.wasActive = active;
				foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToArray())
				{
					if (active) Enable(m);
					else
					{
						foreach (Routine r in routines.Where(r => r.owner == m)) r.done = true;
						Call(m, "OnDisable");
					}
				}
			}
			foreach (Transform t in g.transform.children.ToArray()) Activate(t.gameObject);
		}

		internal static void Refresh(GameObject g) { if (loaded) Activate(g); }

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
		{
			invokes.Add(new Invocation { owner = owner, method = method, due = now + time, rate = rate });
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, string name, object[] args)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogWarning("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			MethodInfo m = Find(owner.GetType(), name, args.Length);
			IEnumerator body = m == null ? null : Run(() => m.Invoke(owner, args)) as IEnumerator;
			if (body == null) return null;
			Routine r = new Routine { owner = owner, name = name, body = body };
			routines.Add(r);
			Advance(r);
			return new Coroutine();
		}

		private static void Advance(Routine r)
		{
			bool more = false;
			Run(() => { more = r.body.MoveNext(); });
			if (!more || r.done || r.owner.destroyed) { r.done = true; routines.Remove(r); return; }
			object y = r.body.Current;
			if (y is WaitForSeconds w) { r.kind = 1; r.due = now + w.seconds; }
			else if (y is WaitForEndOfFrame) { r.kind = 2; r.frame = endOfFrame ? frame + 1 : frame; }
			else if (y is WaitForFixedUpdate) { r.kind = 3; }
			else { r.kind = 0; r.frame = frame + 1; }
		}

		private static void Resume(Func<Routine, bool> ready)
		{
			foreach (Routine r in routines.Where(ready).ToArray())
			{
				if (r.done) { routines.Remove(r); continue; }
				if (ready(r)) Advance(r);
			}
			routines.RemoveAll(r => r.done);
		}

		internal static void Destroy(Object obj)
		{
			if (obj is Component c)
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				invokes.RemoveAll(i => i.owner == c);
				foreach (Routine r in routines.Where(r => r.owner == c)) r.done = true;
			}
			else if (obj is GameObject g)
			{
				foreach (Transform t in g.transform.children.ToArray()) Destroy(t.gameObject);
				foreach (Component x in g.components.ToArray()) Destroy(x);
				g.destroyed = true;
				if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
				objects.Remove(g);
			}
			else if (obj != null) obj.destroyed = true;
		}

		/// <summary>
		/// Clones a GameObject's hierarchy with its components and their fields; references into the
		/// original hierarchy point at the copy.
		/// </summary>
		internal static Object Clone(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			bool wasLoaded = loaded;
			loaded = false;
			GameObject copy = CloneObject(source, map);
			foreach (KeyValuePair<Object, Object> pair in map.ToArray())
			{
				if (!(pair.Key is Component) || pair.Key is Transform) continue;
				for (Type t = pair.Key.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
			}
			copy.name = source.name + "(Clone)";
			loaded = wasLoaded;
			Refresh(copy);
			return original is GameObject ? copy : (Object)map[original];
		}

		private static GameObject CloneObject(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name) { tag = source.tag };
			copy.self = source.self;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.eulerAngles = source.transform.eulerAngles;
			foreach (Component c in source.components.Where(c => !(c is Transform)))
				map[c] = copy.AddComponent(c.GetType());
			foreach (Transform child in source.transform.children)
				CloneObject(child.gameObject, map).transform.parent = copy.transform;
			return copy;
		}

		private static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			if (value is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
			{
				Array b = (Array)a.Clone();
				for (int i = 0; i < b.Length; i++) b.SetValue(Remap(a.GetValue(i), map), i);
				return b;
			}
			return value is Array arr ? arr.Clone() : value;
		}

		/// <summary>OnTriggerEnter for each pair of enabled BoxColliders, one a trigger, that begin to overlap.</summary>
		private static void Triggers()
		{
			List<BoxCollider> boxes = objects.Where(g => g.activeInHierarchy)
				.SelectMany(g => g.components.OfType<BoxCollider>()).Where(b => b.enabled).ToList();
			HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < boxes.Count; i++)
				for (int j = i + 1; j < boxes.Count; j++)
					if ((boxes[i].isTrigger || boxes[j].isTrigger) && boxes[i].Overlaps(boxes[j])) touching.Add((boxes[i], boxes[j]));
			foreach ((Collider a, Collider b) in touching.Where(p => !contacts.Contains(p)).ToArray())
			{
				foreach (Component c in a.gameObject.components.ToArray()) Call(c, "OnTriggerEnter", b);
				foreach (Component c in b.gameObject.components.ToArray()) Call(c, "OnTriggerEnter", a);
			}
			contacts.Clear();
			contacts.UnionWith(touching);
		}
	}
}
