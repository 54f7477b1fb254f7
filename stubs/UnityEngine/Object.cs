// Stand-in for the UnityEngine scripting API (engine not available): Object, the base of every engine object, with
// Unity's fake null after Destroy, Instantiate (hierarchy clone with reference remapping), Destroy and Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		internal bool destroyed;
		internal string objectName = "";
		readonly int instanceId = ++nextId;

		public string name
		{
			get { return this is Component c ? c.gameObject.objectName : objectName; }
			set { if (this is Component c) c.gameObject.objectName = value; else objectName = value; }
		}

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static implicit operator bool(Object exists) { return !IsNull(exists); }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a), bNull = IsNull(b);
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }

		public override int GetHashCode() { return instanceId; }

		// ---- Destroy ----

		public static void Destroy(Object obj)
		{
			if (IsNull(obj)) return;
			PlayerLoop.QueueDestroy(obj, Time.time);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (IsNull(obj)) return;
			PlayerLoop.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			if (target is Component c) target = c.gameObject;
			if (target is GameObject go) go.transform.root.gameObject.dontDestroyOnLoad = true;
		}

		// ---- Find ----

		internal static Object FindObjectOfType(Type type)
		{
			Object[] found = FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		internal static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in PlayerLoop.objects.ToArray())
			{
				if (go.destroyed || go.IsPrefab || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c)) found.Add(c);
			}
			return found.ToArray();
		}

		// ---- Instantiate ----

		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, null); }

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, position, rotation); }

		static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original is Component comp ? comp.gameObject : original as GameObject;
			if (source == null)
			{
				// An asset (ScriptableObject, Mesh, ...): a new instance with its fields copied.
				Object copy = (Object)NewInstance(original.GetType());
				CopyFields(original, copy, new Dictionary<Object, Object>());
				copy.objectName = original.objectName + "(Clone)";
				if (copy is ScriptableObject) { PlayerLoop.SendMessageTo(copy, "Awake"); PlayerLoop.SendMessageTo(copy, "OnEnable"); }
				return copy;
			}

			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> created = new List<Component>();
			PlayerLoop.BeginDefer();
			try
			{
				GameObject root = CloneHierarchy(source, null, map, created);
				root.objectName = source.objectName + "(Clone)";
				root.transform.localPosition = position ?? source.transform.position;
				root.transform.localRotation = rotation ?? source.transform.rotation;
				foreach (KeyValuePair<Object, Object> pair in map)
					if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map);
				foreach (Component c in created) PlayerLoop.Defer(c);
			}
			finally
			{
				PlayerLoop.EndDefer();
			}
			return map[original];
		}

		static GameObject CloneHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component> created)
		{
			GameObject clone = new GameObject(source.objectName);
			clone.tag = source.tag;
			clone.layer = source.layer;
			clone.activeSelfValue = source.activeSelfValue;
			Transform from = source.transform, to = clone.transform;
			to.parentTransform = parent;
			if (parent != null) parent.children.Add(to);
			to.localPosition = from.localPosition;
			to.localRotation = from.localRotation;
			to.localScale = from.localScale;
			map[source] = clone;
			map[from] = to;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component copy = clone.AddComponentRaw(c.GetType());
				if (c is Behaviour b) ((Behaviour)copy).enabledValue = b.enabledValue;
				map[c] = copy;
				created.Add(copy);
			}
			foreach (Transform child in from.children.ToArray())
				if (!child.destroyed) CloneHierarchy(child.gameObject, to, map, created);
			return clone;
		}

		// Types whose fields are the engine's own bookkeeping, copied by hand above.
		static readonly HashSet<Type> coreTypes = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(GameObject), typeof(ScriptableObject) };
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
		static readonly object Skip = new object();

		// Serialized fields as Unity has them: public or [SerializeField], not static, readonly, [NonSerialized] or
		// delegates. The stand-ins' own types (this assembly) keep all their state, as the engine's built-ins do.
		static FieldInfo[] SerializedFields(Type type)
		{
			FieldInfo[] result;
			if (fieldCache.TryGetValue(type, out result)) return result;
			List<FieldInfo> fields = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object) && !coreTypes.Contains(t); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (f.IsPublic || f.IsDefined(typeof(SerializeField), true) || t.Assembly == typeof(Object).Assembly) fields.Add(f);
				}
			}
			return fieldCache[type] = fields.ToArray();
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in SerializedFields(from.GetType()))
			{
				object value = CopyValue(f.GetValue(from), map, 0);
				if (value != Skip) f.SetValue(to, value);
			}
		}

		static object NewInstance(Type type)
		{
			return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(type, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null) return null;
			if (value is Object o)
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Type type = value.GetType();
			// A struct comes back boxed and is copied whole. An Object reference inside it
			// therefore still points into the original hierarchy instead of the clone, and its
			// non-serialized fields are copied as well. Unity, in contrast, remaps references
			// inside serializable structs.
			if (type.IsValueType || value is string) return value;
			// Object references are remapped at any depth, because that check comes first. Any
			// other value eight or more levels below the copied field becomes Skip: a field keeps
			// the value the new instance started with, and an array or list element keeps the
			// original's reference, shared rather than copied. Unity's own limit on nesting is a
			// depth of 10.
			if (depth > 7) return Skip;
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					object item = CopyValue(array.GetValue(i), map, depth + 1);
					copy.SetValue(item == Skip ? array.GetValue(i) : item, i);
				}
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object element in (IList)value)
				{
					object item = CopyValue(element, map, depth + 1);
					list.Add(item == Skip ? element : item);
				}
				return list;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && !(type.Namespace ?? "").StartsWith("System"))
			{
				object copy = NewInstance(type);
				foreach (FieldInfo f in SerializedFields(type))
				{
					object item = CopyValue(f.GetValue(value), map, depth + 1);
					if (item != Skip) f.SetValue(copy, item);
				}
				return copy;
			}
			return Skip;
		}
	}
}
