// Stand-in for the UnityEngine scripting API (engine not available): GameObject, a named node holding components,
// with activation, component look-up (children, inactive ones and interfaces included) and SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal bool isPrefab;
		internal bool dontDestroyOnLoad;
		readonly Transform transformValue;

		/// <summary>
		/// Any string is accepted as a tag here, while Unity throws when a tag that is not defined
		/// in the tag manager is set.
		/// </summary>
		internal string tag = "Untagged";
		/// <summary>
		/// Any int is kept as the layer in this stub, while Unity only accepts layers 0 to 31 and
		/// reports an error otherwise.
		/// </summary>
		public int layer;

		public GameObject(string name)
		{
			objectName = name;
			PlayerLoop.objects.Add(this);
			transformValue = (Transform)AddComponentRaw(typeof(Transform));
		}

		public Transform transform { get { return transformValue; } }
		public bool activeSelf { get { return activeSelfValue; } }

		public bool activeInHierarchy
		{
			get { return activeSelfValue && (transformValue.parentTransform == null || transformValue.parentTransform.gameObject.activeInHierarchy); }
		}

		internal bool IsPrefab { get { return transformValue.root.gameObject.isPrefab; } }

		public void SetActive(bool value)
		{
			if (activeSelfValue == value) return;
			activeSelfValue = value;
			PlayerLoop.RefreshHierarchy(this);
		}

		// ---- components ----

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (!require.m_Type0.IsAbstract && GetComponent(require.m_Type0) == null) AddComponent(require.m_Type0);
			Component component = AddComponentRaw(componentType);
			PlayerLoop.Added(component);
			return component;
		}

		internal Component AddComponentRaw(Type componentType)
		{
			Component component = (Component)Activator.CreateInstance(componentType, true);
			component.gameObjectValue = this;
			components.Add(component);
			if (!(component is Transform)) PlayerLoop.components.Add(component);
			return component;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)(object)c);
		}

		internal Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			List<Component> found = new List<Component>();
			CollectInChildren(type, includeInactive, found);
			return found.ToArray();
		}

		void CollectInChildren(Type type, bool includeInactive, List<Component> found)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in components)
				if (type.IsInstanceOfType(c)) found.Add(c);
			foreach (Transform child in transformValue.children)
				child.gameObject.CollectInChildren(type, includeInactive, found);
		}

		// Unity 4 shortcuts (the first component of that kind, or null).
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }

		// ---- messages ----

		internal void SendMessage(string methodName) { SendMessage(methodName, SendMessageOptions.RequireReceiver); }

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			bool received = false;
			if (activeInHierarchy)
				foreach (Component c in components.ToArray())
					received |= PlayerLoop.SendMessageTo(c, methodName, null);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}
}
