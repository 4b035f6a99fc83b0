// Stand-in for the Unity engine: Object with Unity's "fake null", instantiation and destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		internal int instanceId = ++nextId;
		internal bool destroyed;
		string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value ?? ""; } }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object other) { return other is Object ? this == (Object)other : other == null && IsNull(this); }
		public override int GetHashCode() { return instanceId; }

		// ---- instantiation ----
		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, false, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent, false, null); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Clone(original, parent, worldPositionStays, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, null, false, new Pose(position, rotation)); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Clone(original, parent, true, new Pose(position, rotation)); }
		public static Object Instantiate(Object original) { return Clone(original, null, false, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, null, false, new Pose(position, rotation)); }

		class Pose { public Vector3 p; public Quaternion r; public Pose(Vector3 p, Quaternion r) { this.p = p; this.r = r; } }

		static Object Clone(Object original, Transform parent, bool worldPositionStays, Pose pose)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				// A shallow copy: reference fields stay shared with the original, whereas Unity's
				// Instantiate copies an asset's serialized data.
				Object copy = (Object)original.MemberwiseClone();
				copy.instanceId = ++nextId;
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			GameObject root = CopyHierarchy(source, map);
			root.name = source.name + "(Clone)";
			foreach (Object o in map.Values) RemapFields(o as Component, map);
			if (parent != null) root.transform.SetParent(parent, worldPositionStays && pose != null);
			if (pose != null) { root.transform.position = pose.p; root.transform.rotation = pose.r; }
			Engine.Wake(root);
			return original is GameObject ? (Object)root : map[original];
		}

		static GameObject CopyHierarchy(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject dst = new GameObject(src.name, false);
			dst.activeSelfFlag = src.activeSelfFlag;
			dst.tag = src.tag;
			dst.layer = src.layer;
			map[src] = dst;
			foreach (Component c in src.components)
			{
				Component copy;
				if (c is Transform)
				{
					copy = dst.transform;
					Transform s = (Transform)c, d = (Transform)copy;
					s.CopyTo(d);
				}
				else
				{
					// MemberwiseClone copies every field, serialized or not; Unity's Instantiate
					// carries over only serialized fields, leaving the rest at their initial
					// values.
					copy = (Component)c.MemberwiseClone();
					copy.ResetClone(dst, ++nextId);
					dst.components.Add(copy);
				}
				map[c] = copy;
			}
			foreach (Transform child in src.transform.children)
			{
				GameObject cc = CopyHierarchy(child.gameObject, map);
				cc.transform.parentTransform = dst.transform;
				dst.transform.children.Add(cc.transform);
			}
			return dst;
		}

		static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		static void RemapFields(Component c, Dictionary<Object, Object> map)
		{
			if (c == null || c is Transform) return;
			foreach (FieldInfo f in Engine.AllFields(c.GetType()))
				f.SetValue(c, RemapValue(f.FieldType, f.GetValue(c), map, 0));
		}

		static object RemapValue(Type type, object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object)
			{
				Object mapped;
				return map.TryGetValue((Object)v, out mapped) ? mapped : v;
			}
			if (v is Events.UnityEventBase) return ((Events.UnityEventBase)v).CloneFor(map);
			// Values nested more than three levels deep stay shared with the original here; Unity
			// copies serialized data further down.
			if (depth > 3) return v;
			if (v is Array)
			{
				Array a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(RemapValue(a.GetType().GetElementType(), a.GetValue(i), map, depth + 1), i);
				return a;
			}
			Type t = v.GetType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList src = (IList)v, dst = (IList)Activator.CreateInstance(t);
				foreach (object e in src) dst.Add(RemapValue(t.GetGenericArguments()[0], e, map, depth + 1));
				return dst;
			}
			// Only serializable classes outside any namespace are copied here, and other class
			// instances stay shared, whereas Unity copies serializable classes from any namespace.
			if (t.IsClass && t.IsSerializable && !(v is string) && !(v is Delegate) && t.Namespace == null)
			{
				object copy = memberwiseClone.Invoke(v, null);
				foreach (FieldInfo f in Engine.AllFields(t)) f.SetValue(copy, RemapValue(f.FieldType, f.GetValue(copy), map, depth + 1));
				return copy;
			}
			return v;
		}

		// ---- destruction ----
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			Engine.ScheduleDestroy(obj, t);
		}
		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Engine.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.dontDestroy = true;
		}

		// ---- search ----
		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in Engine.FindAll(type, false)) return o;
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T[] FindObjectsOfType<T>() where T : Object { return Engine.FindAll(typeof(T), false).ConvertAll(o => (T)o).ToArray(); }
	}
}
