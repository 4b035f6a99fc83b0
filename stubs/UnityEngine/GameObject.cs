// Stand-in for the Unity engine: GameObject, Component, Behaviour and MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		internal bool dontDestroy;
		/// <summary>A prefab or other asset: outside every scene, its components get no messages.</summary>
		internal bool isAsset;
		public int layer;
		string tagName = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (Type t in components) AddComponent(t);
		}
		internal GameObject(string name, bool register)
		{
			this.name = name;
			// Every object here gets a RectTransform as its transform, whereas Unity gives a plain
			// Transform unless the object is made for UI.
			components.Add(new RectTransform { gameObject = this });
			if (register) Engine.roots.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is accepted here as a tag; Unity throws when the tag is not defined in the
		/// tag manager.
		/// </summary>
		public string tag { get { return tagName; } set { tagName = value; } }
		public bool CompareTag(string t) { return tagName == t; }
		public bool activeSelf { get { return activeSelfFlag; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parentTransform)
					if (!t.gameObject.activeSelfFlag) return false;
				return !destroyed;
			}
		}
		internal bool IsLive { get { return !isAsset && !destroyed && !transform.root.gameObject.isAsset; } }

		public void SetActive(bool value)
		{
			if (activeSelfFlag == value) return;
			bool before = activeInHierarchy;
			activeSelfFlag = value;
			if (before != activeInHierarchy && IsLive) Engine.ActiveChanged(this, value);
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			// Unity runs Awake at once when a script is added to an active object; this stub
			// defers the wake-up to Engine.WakeComponent, and not at all while Engine.building is
			// set.
			if (IsLive && !Engine.building) Engine.WakeComponent(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public T[] GetComponents<T>() { return Collect<T>(false, true, false).ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			List<T> l = Collect<T>(true, includeInactive, false);
			return l.Count > 0 ? l[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>() { return Collect<T>(true, false, false).ToArray(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Collect<T>(true, includeInactive, false).ToArray(); }
		public T GetComponentInParent<T>()
		{
			List<T> l = Collect<T>(false, false, true);
			return l.Count > 0 ? l[0] : default(T);
		}

		List<T> Collect<T>(bool children, bool includeInactive, bool parents)
		{
			var result = new List<T>();
			if (parents)
			{
				for (Transform t = transform; t != null; t = t.parentTransform)
					if (includeInactive || t.gameObject.activeInHierarchy) AddOwn(t.gameObject, result);
			}
			else Walk(this, children, includeInactive, result, true);
			return result;
		}
		static void AddOwn<T>(GameObject go, List<T> result)
		{
			foreach (Component c in go.components) if (c is T && !c.destroyed) result.Add((T)(object)c);
		}
		static void Walk<T>(GameObject go, bool children, bool includeInactive, List<T> result, bool first)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			AddOwn(go, result);
			if (!children) return;
			foreach (Transform c in go.transform.children.ToArray()) Walk(c.gameObject, true, includeInactive, result, false);
		}

		public void SendMessage(string method, object value, SendMessageOptions options)
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour) Engine.CallMessage((MonoBehaviour)c, method, value);
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject root in Engine.roots.ToArray())
			{
				if (!root.activeInHierarchy) continue;
				Transform t = name.Contains("/") ? (root.name == name.Split('/')[0] ? root.transform.Find(name.Substring(name.IndexOf('/') + 1)) : null) : FindDeep(root.transform, name);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}
		static Transform FindDeep(Transform t, string name)
		{
			if (t.gameObject.name == name && t.gameObject.activeInHierarchy) return t;
			foreach (Transform c in t.children) { Transform r = FindDeep(c, name); if (r != null) return r; }
			return null;
		}
		public static GameObject FindGameObjectWithTag(string tag)
		{
			// An undefined tag simply gives null here; Unity throws for a tag the project does not
			// define.
			return Engine.FindAll(typeof(Transform), false).ConvertAll(o => ((Transform)o).gameObject).Find(g => g.tag == tag);
		}
	}

	public enum SendMessageOptions { DontRequireReceiver }

	public class Component : Object
	{
		internal GameObject owner;
		public GameObject gameObject { get { return owner; } internal set { owner = value; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner != null ? owner.name : base.name; } set { if (owner != null) owner.name = value; else base.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public bool CompareTag(string t) { return owner.CompareTag(t); }
		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return owner.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }

		internal virtual void ResetClone(GameObject newOwner, int id)
		{
			owner = newOwner;
			instanceId = id;
			destroyed = false;
		}
	}

	public class Behaviour : Component
	{
		internal bool enabledFlag = true;
		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value) return;
				enabledFlag = value;
				if (this is MonoBehaviour && gameObject.activeInHierarchy && gameObject.IsLive) Engine.EnabledChanged((MonoBehaviour)this, value);
			}
		}
		public bool isActiveAndEnabled { get { return enabledFlag && gameObject != null && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, onEnabled;
		internal List<Engine.Invocation> invokes = new List<Engine.Invocation>();

		internal override void ResetClone(GameObject newOwner, int id)
		{
			base.ResetClone(newOwner, id);
			awoken = started = onEnabled = false;
			invokes = new List<Engine.Invocation>();
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			return Engine.StartCoroutine(this, routine);
		}
		public void StopCoroutine(Coroutine routine) { Engine.StopCoroutine(this, routine, null); }
		public void StopAllCoroutines() { Engine.StopAll(this); }

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke(string methodName) { invokes.RemoveAll(i => i.method == methodName); }
	}
}
