// Stand-in for the Unity engine: the player loop (messages, coroutines, Invoke, destruction, time)
// and the serialized-field rule. The host (stubs/UnityPlayer) and the tests drive it through Engine.Step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 60f;
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		internal static bool building;
		/// <summary>Requests still under way (WWW).</summary>
		public static int PendingRequests;
		static readonly List<AsyncOperation> operations = new List<AsyncOperation>();
		/// <summary>Polls an operation each frame until it is done, as Unity does for loads that nobody waits on.</summary>
		public static void Track(AsyncOperation op) { operations.Add(op); }
		/// <summary>Called each frame before FixedUpdate: the physics step (Physics.Simulate) hooks in here.</summary>
		public static event Action FixedStep = Physics.Simulate;

		public sealed class Invocation { public string method; public float time; public float repeat; public bool called; }

		/// <summary>Root objects of the loaded scenes (and of DontDestroyOnLoad), in order.</summary>
		public static IList<GameObject> RootObjects { get { return roots.AsReadOnly(); } }

		/// <summary>Tears down every object and resets the clock (a new start of the player).</summary>
		public static void Reset()
		{
			foreach (GameObject go in roots.ToArray()) DestroyNow(go);
			roots.Clear(); behaviours.Clear(); coroutines.Clear(); destroyQueue.Clear();
			PendingRequests = 0; operations.Clear();
			Time.time = 0; Time.frameCount = 0;
		}

		/// <summary>Is a coroutine waiting on time or an operation, or an Invoke pending?</summary>
		public static bool Waiting
		{
			get
			{
				if (PendingRequests > 0 || operations.Count > 0) return true;
				foreach (MonoBehaviour m in behaviours) if (!m.started && m.isActiveAndEnabled && !m.destroyed) return true;
				foreach (Coroutine c in coroutines)
					// waiting on time, a load or another coroutine, or in its first frames after a frame's yield (a step
					// between waits; a poll of many frames waits no more)
					if (!c.done && (c.resumeTime > Time.time || c.waitOn != null || c.frames > 0 && c.frames <= 2)) return true;
				foreach (MonoBehaviour m in behaviours)
					foreach (Invocation i in m.invokes) if (i.repeat < 0 || !i.called && m.isActiveAndEnabled) return true;
				return false;
			}
		}

		// ---- building ----
		/// <summary>Builds objects without waking them; call End to fill serialized fields and send Awake/OnEnable.</summary>
		public static void BeginBuild() { building = true; }
		public static void EndBuild(params GameObject[] built)
		{
			building = false;
			foreach (GameObject go in built) FillTree(go, 0);
			foreach (GameObject go in built) Wake(go);
		}
		/// <summary>A new prefab: an asset outside every scene, with its components and its serialized fields filled.</summary>
		public static GameObject CreateAsset(string name, params Type[] components)
		{
			var go = new GameObject(name, false) { isAsset = true };
			foreach (Type t in components) go.AddComponent(t);
			FillTree(go, 0);
			return go;
		}

		/// <summary>Marks an object as an asset (a prefab): outside the scene, it gets no messages.</summary>
		public static GameObject MakeAsset(GameObject go)
		{
			roots.Remove(go);
			go.isAsset = true;
			FillTree(go, 0);
			return go;
		}

		/// <summary>Fills the serialized fields of a scene object now, so that its table can wire what it holds.</summary>
		public static GameObject Fill(GameObject go) { FillTree(go, 0); return go; }

		static void FillTree(GameObject go, int depth)
		{
			foreach (Component c in go.components.ToArray()) FillSerializedFields(c, depth);
			foreach (Transform t in go.transform.children.ToArray()) FillTree(t.gameObject, depth);
		}


		/// <summary>The serialized-field rule: what Unity's scene file would hold for a field left null.</summary>
		static void FillSerializedFields(Component c, int depth)
		{
			if (c is Transform || depth > 6) return;
			foreach (FieldInfo f in AllFields(c.GetType()))
			{
				if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) continue;
				if (f.DeclaringType.Assembly == typeof(Engine).Assembly) continue;
				Type t = f.FieldType;
				object v = f.GetValue(c);
				if (v is Object ? (Object)v != null : v != null) continue;
				object filled = Placeholder(t, f.Name, c.transform, depth);
				if (filled != null) f.SetValue(c, filled);
			}
		}

		static object Placeholder(Type t, string name, Transform parent, int depth)
		{
			if (t == typeof(string)) return "";
			// A null GameObject, Transform or Component field gets a new child object named after
			// the field, with the component added; Unity leaves such an unassigned reference null.
			if (t == typeof(GameObject)) return Child(name, parent).gameObject;
			if (t == typeof(Transform) || t == typeof(RectTransform)) return Child(name, parent);
			if (typeof(Component).IsAssignableFrom(t))
			{
				if (t.IsAbstract || IsSingleton(t)) return null;
				Transform child = Child(name, parent);
				Component added = child.gameObject.AddComponent(t);
				FillTree(child.gameObject, depth + 1);
				return added;
			}
			// Unassigned art fields get blank placeholders, where Unity would leave them null.
			if (t == typeof(Sprite) || t == typeof(Texture) || t == typeof(Texture2D) || t == typeof(Material) || t == typeof(AudioClip))
				return Asset.Blank(t, name);
			if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
			if (t.IsClass && t.IsSerializable && t.Namespace == null && !typeof(Delegate).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
				return Activator.CreateInstance(t);
			if (t.IsSubclassOf(typeof(Events.UnityEventBase))) return Activator.CreateInstance(t);
			return null;
		}

		static bool IsSingleton(Type t)
		{
			for (Type b = t; b != null; b = b.BaseType) if (b.IsGenericType && b.Name == "Singleton`1") return true;
			return false;
		}

		static Transform Child(string name, Transform parent)
		{
			GameObject go = new GameObject(name, false);
			go.transform.parentTransform = parent;
			parent.children.Add(go.transform);
			return go.transform;
		}

		internal static IEnumerable<FieldInfo> AllFields(Type t)
		{
			for (; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}

		// ---- messages ----
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> methodCache = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
		internal static MethodInfo FindMethod(Type type, string name)
		{
			var key = new KeyValuePair<Type, string>(type, name);
			MethodInfo m;
			if (methodCache.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length <= 1) { m = mi; if (mi.GetParameters().Length == 0) break; }
			methodCache[key] = m;
			return m;
		}

		internal static void CallMessage(MonoBehaviour b, string name, object arg = null)
		{
			MethodInfo m = FindMethod(b.GetType(), name);
			if (m == null) return;
			try
			{
				object r = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
				// A Start, Awake or OnEnable that returns IEnumerator is run as a coroutine; Unity
				// does this for Start but not for Awake or OnEnable.
				if (r is IEnumerator && (name == "Start" || name == "OnEnable" || name == "Awake")) b.StartCoroutine((IEnumerator)r);
			}
			catch (TargetInvocationException e) { Report(e.InnerException); }
		}

		public static void Report(Exception e)
		{
			Debug.LogException(e);
		}

		// ---- lifecycle ----
		internal static void Wake(GameObject root)
		{
			if (!root.IsLive || building) return;
			var list = new List<MonoBehaviour>();
			Gather(root, list);
			foreach (MonoBehaviour m in list) if (!m.awoken && m.gameObject.activeInHierarchy && !m.destroyed) { m.awoken = true; behaviours.Add(m); CallMessage(m, "Awake"); }
			foreach (MonoBehaviour m in list) if (m.awoken && !m.onEnabled && m.isActiveAndEnabled && !m.destroyed) { m.onEnabled = true; CallMessage(m, "OnEnable"); }
		}
		static void Gather(GameObject go, List<MonoBehaviour> list)
		{
			if (!go.activeSelfFlag) return;
			foreach (Component c in go.components) if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
			foreach (Transform t in go.transform.children.ToArray()) Gather(t.gameObject, list);
		}
		internal static void WakeComponent(Component c)
		{
			MonoBehaviour m = c as MonoBehaviour;
			if (m == null || !c.gameObject.activeInHierarchy) return;
			m.awoken = true; behaviours.Add(m); CallMessage(m, "Awake");
			if (m.isActiveAndEnabled && !m.destroyed) { m.onEnabled = true; CallMessage(m, "OnEnable"); }
		}
		internal static void ActiveChanged(GameObject go, bool active)
		{
			if (active) { Wake(go); return; }
			var list = new List<MonoBehaviour>();
			foreach (MonoBehaviour m in go.GetComponentsInChildren<MonoBehaviour>(true)) list.Add(m);
			foreach (MonoBehaviour m in list) Disable(m);
		}
		internal static void EnabledChanged(MonoBehaviour m, bool enabled)
		{
			if (!enabled) { Disable(m); return; }
			if (!m.awoken) { WakeComponent(m); return; }
			if (!m.onEnabled) { m.onEnabled = true; CallMessage(m, "OnEnable"); }
		}
		static void Disable(MonoBehaviour m)
		{
			// Coroutines stop here when a component is only disabled; Unity keeps a disabled
			// MonoBehaviour's coroutines running and stops them only when its object is
			// deactivated or it is destroyed.
			StopAll(m);
			if (!m.onEnabled) return;
			m.onEnabled = false;
			CallMessage(m, "OnDisable");
		}

		// ---- destruction ----
		internal static void ScheduleDestroy(Object obj, float t) { destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }
		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform c in go.transform.children.ToArray()) DestroyNow(c.gameObject);
				foreach (Component c in go.components.ToArray()) DestroyComponent(c);
				if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
				roots.Remove(go);
				go.destroyed = true;
				return;
			}
			Component comp = obj as Component;
			if (comp != null) { DestroyComponent(comp); comp.gameObject.components.Remove(comp); return; }
			obj.destroyed = true;
		}
		static void DestroyComponent(Component c)
		{
			MonoBehaviour m = c as MonoBehaviour;
			if (m != null)
			{
				Disable(m);
				if (m.awoken) CallMessage(m, "OnDestroy");
				m.invokes.Clear();
				behaviours.Remove(m);
			}
			c.destroyed = true;
		}

		// ---- search ----
		internal static List<Object> FindAll(Type type, bool includeInactive)
		{
			var result = new List<Object>();
			foreach (GameObject root in roots.ToArray())
			{
				if (!includeInactive && !root.activeSelfFlag) continue;
				foreach (Component c in root.GetComponentsInChildren<Component>(includeInactive))
					if (type.IsInstanceOfType(c)) result.Add(c);
			}
			result.Sort((a, b) => a.instanceId.CompareTo(b.instanceId));
			return result;
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { owner = owner, top = routine };
			c.stack.Push(routine);
			coroutines.Add(c);
			Advance(c);
			return c;
		}
		internal static void StopCoroutine(MonoBehaviour owner, Coroutine routine, IEnumerator e)
		{
			foreach (Coroutine c in coroutines) if (c.owner == (object)owner && (c == routine || (e != null && c.top == e))) c.done = true;
		}
		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine c in coroutines) if (c.owner == (object)owner) c.done = true;
		}

		static void Advance(Coroutine c)
		{
			c.resumeTime = 0; c.waitOn = null; c.endOfFrame = false;
			try
			{
				while (!c.done && c.stack.Count > 0)
				{
					IEnumerator e = c.stack.Peek();
					if (!e.MoveNext())
					{
						c.stack.Pop();
						continue;
					}
					object y = e.Current;
					if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
					if (y is Coroutine)
					{
						if (((Coroutine)y).done) continue;
						c.waitOn = y; c.frames = 0; return;
					}
					if (y is WaitForSeconds) { c.resumeTime = Time.time + ((WaitForSeconds)y).seconds; c.frames = 0; return; }
					if (y is WaitForEndOfFrame) { c.endOfFrame = true; c.frames++; return; }
					if (y is AsyncOperation)
					{
						if (((AsyncOperation)y).isDone) continue;
						c.waitOn = y; c.frames = 0; return;
					}
					c.frames++;
					return;
				}
			}
			catch (Exception ex) { Report(ex); }
			c.done = true;
		}

		static bool Ready(Coroutine c)
		{
			if (c.done || c.endOfFrame) return false;
			if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; return false; }
			if (c.waitOn is Coroutine) return ((Coroutine)c.waitOn).done;
			if (c.waitOn is AsyncOperation) return ((AsyncOperation)c.waitOn).isDone;
			return c.resumeTime <= Time.time;
		}

		// ---- Invoke ----
		internal static void AddInvoke(MonoBehaviour m, string method, float time, float repeat)
		{
			m.invokes.Add(new Invocation { method = method, time = Time.time + time, repeat = repeat });
		}

		// ---- the frame ----
		/// <summary>Runs one frame of the player loop.</summary>
		public static void Step()
		{
			Time.frameCount++;
			// Time advances by a fixed 1/60 s per Step, whatever real time passed; Unity measures
			// each frame's length.
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour m in behaviours.ToArray())
				if (!m.started && m.isActiveAndEnabled && !m.destroyed) { m.started = true; CallMessage(m, "Start"); }
			// FixedStep and FixedUpdate run exactly once per frame; Unity runs them zero or more
			// times a frame to keep pace with fixedDeltaTime, which nothing here reads.
			if (FixedStep != null) FixedStep();
			Each("FixedUpdate");
			foreach (MonoBehaviour m in behaviours.ToArray())
			{
				if (m.destroyed || !m.isActiveAndEnabled) continue;
				foreach (Invocation i in m.invokes.ToArray())
				{
					if (i.time > Time.time) continue;
					if (i.repeat >= 0) i.time += Math.Max(i.repeat, FrameTime); else m.invokes.Remove(i);
					i.called = true;
					CallMessage(m, i.method);
				}
			}
			Each("Update");
			foreach (Coroutine c in coroutines.ToArray()) if (Ready(c)) Advance(c);
			Each("LateUpdate");
			foreach (Coroutine c in coroutines.ToArray())
				if (c.endOfFrame && !c.done) { c.endOfFrame = false; if (!c.owner.destroyed) Advance(c); }
			coroutines.RemoveAll(c => c.done);
			operations.RemoveAll(o => o.isDone);
			foreach (var d in destroyQueue.ToArray())
				if (d.Value <= Time.time) { destroyQueue.Remove(d); DestroyNow(d.Key); }
		}

		static void Each(string message)
		{
			foreach (MonoBehaviour m in behaviours.ToArray())
				if (m.started && m.isActiveAndEnabled && !m.destroyed) CallMessage(m, message);
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator top;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done, endOfFrame;
		/// <summary>Frames yielded one after another (null, WaitForEndOfFrame).</summary>
		internal int frames;
		internal float resumeTime;
		internal object waitOn;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal Func<bool> doneWhen;
		internal float progressValue;
		public bool isDone { get { return doneWhen == null || doneWhen(); } }
		public virtual float progress { get { return isDone ? 1f : progressValue; } }
		public bool allowSceneActivation { get; set; } = true;
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get { return Engine.FrameTime; } }
		public static float fixedDeltaTime { get; set; } = Engine.FrameTime;
		public static int frameCount { get; internal set; }
		static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
		public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }
	}
}
