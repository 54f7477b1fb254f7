// Stand-in for the engine's player loop (engine not available): the host drives frames with Step, loads scenes
// through SceneBuilder, and every presented line goes out through Print. Script messages (Awake, OnEnable, Start,
// FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy, OnLevelWasLoaded) are called by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		internal static Action<string> Output = Console.WriteLine;
		public static Func<string, bool> SceneBuilder;
		internal static event Action EarlyUpdate;
		internal static event Action LateTick;

		/// <summary>Set by Application.Quit; the host may stop running frames.</summary>
		public static bool QuitRequested { get; internal set; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static string pendingLevel;
		static readonly List<Component> deferred = new List<Component>();
		static readonly HashSet<Component> deferredSet = new HashSet<Component>();
		static readonly List<Component> startQueue = new List<Component>();
		static int deferDepth;
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static int version;
		static readonly Dictionary<Type, KeyValuePair<int, Array>> activeCache = new Dictionary<Type, KeyValuePair<int, Array>>();

		public static void Print(string line)
		{
			if (Output != null) Output(line);
		}

		// ---- host API ----

		public static GameObject NewPrefab(string name)
		{
			GameObject prefab = new GameObject(name);
			prefab.isPrefab = true;
			return prefab;
		}

		public static void LoadScene(string name)
		{
			pendingLevel = null;
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.isPrefab && !go.dontDestroyOnLoad) DestroyNow(go);
			Print("[scene] " + name);
			Application.SetLoadedLevel(name);
			bool built = false;
			BeginDefer();
			try { built = SceneBuilder != null && SceneBuilder(name); }
			finally { EndDefer(); }
			if (!built) Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
			foreach (Component c in components.ToArray())
				if (c.awoken && !c.destroyed && c.gameObjectValue.activeInHierarchy && !c.gameObjectValue.IsPrefab)
					SendMessageTo(c, "OnLevelWasLoaded", Application.loadedLevel);
			ProcessDestroyQueue();
		}

		public static IEnumerable<T> Active<T>()
		{
			KeyValuePair<int, Array> cached;
			if (!activeCache.TryGetValue(typeof(T), out cached) || cached.Key != version)
			{
				List<T> found = new List<T>();
				foreach (Component c in components)
					if (c is T item && !c.destroyed && (!(c is Behaviour b) || b.enabledValue) && c.gameObjectValue.activeInHierarchy && !c.gameObjectValue.IsPrefab)
						found.Add(item);
				cached = new KeyValuePair<int, Array>(version, found.ToArray());
				activeCache[typeof(T)] = cached;
			}
			return (T[])cached.Value;
		}

		public static void Step(float deltaTime)
		{
			Time.BeginFrame(deltaTime);
			Input.BeginFrame();
			Raise(EarlyUpdate);
			RunStarts();
			while (Time.BeginFixedStep())
			{
				Phase(0);
				try { Physics2D.Simulate(Time.fixedDeltaTime); }
				catch (Exception e) { Debug.LogException(e); }
			}
			Time.EndFixedSteps();
			RunStarts();
			Phase(1);
			Coroutine.Run();
			RunStarts();
			Phase(2);
			Raise(LateTick);
			ProcessDestroyQueue();
			if (pendingLevel != null) LoadScene(pendingLevel);
		}

		public static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			components.Clear();
			deferred.Clear();
			deferredSet.Clear();
			startQueue.Clear();
			deferDepth = 0;
			destroyQueue.Clear();
			activeCache.Clear();
			Coroutine.running.Clear();
			pendingLevel = null;
			QuitRequested = false;
			EarlyUpdate = null;
			LateTick = null;
			Time.Reset();
			Input.Reset();
			Resources.Reset();
			Application.Reset();
			Screen.Reset();
			AudioListener.ResetStandIn();
			Social.ResetStandIn();
			GooglePlayGames.PlayGamesPlatform.ResetStandIn();
		}

		// ---- frame phases ----

		static void Raise(Action handlers)
		{
			if (handlers == null) return;
			foreach (Action handler in handlers.GetInvocationList())
			{
				try { handler(); }
				catch (Exception e) { Debug.LogException(e); }
			}
		}

		static void RunStarts()
		{
			if (startQueue.Count == 0) return;
			Component[] queue = startQueue.ToArray();
			startQueue.Clear();
			foreach (Component c in queue)
			{
				if (!c.live || c.started || c.destroyed) continue;
				if (DueForDestroy(c)) { startQueue.Add(c); continue; }
				c.started = true;
				SendMessageTo(c, "Start", null);
			}
		}

		static readonly string[] phaseNames = { "FixedUpdate", "Update", "LateUpdate" };
		static readonly Dictionary<Type, MethodInfo[]> phaseCache = new Dictionary<Type, MethodInfo[]>();

		static void Phase(int phase)
		{
			foreach (Component c in components.ToArray())
			{
				if (!c.live || !c.started || c.destroyed) continue;
				if (c.phaseMethods == null && !phaseCache.TryGetValue(c.GetType(), out c.phaseMethods))
					phaseCache[c.GetType()] = c.phaseMethods = Array.ConvertAll(phaseNames, name => FindMethod(c.GetType(), name, false));
				if (c.phaseMethods[phase] != null) Call(c, c.phaseMethods[phase], null);
			}
		}

		// ---- activation ----

		internal static void BeginDefer() { deferDepth++; }

		internal static void EndDefer()
		{
			if (--deferDepth > 0) return;
			Component[] list = deferred.ToArray();
			deferred.Clear();
			deferredSet.Clear();
			foreach (Component c in list) Refresh(c);
		}

		internal static void Defer(Component c)
		{
			version++;
			if (deferredSet.Add(c)) deferred.Add(c);
		}

		internal static void Added(Component c) { Refresh(c); }

		// Brings a component's Awake/OnEnable/OnDisable state in line with its object's activity and enabled flag.
		internal static void Refresh(Component c)
		{
			version++;
			if (c.destroyed || c is Transform) return;
			if (deferDepth > 0) { Defer(c); return; }
			GameObject go = c.gameObjectValue;
			bool active = go.activeInHierarchy && !go.IsPrefab;
			if (active && !c.awoken)
			{
				c.awoken = true;
				SendMessageTo(c, "Awake", null);
				if (c.destroyed) return;
				active = go.activeInHierarchy && !go.IsPrefab;
			}
			if (!active && c is MonoBehaviour script) script.StopAllCoroutines();
			bool live = active && (!(c is Behaviour b) || b.enabledValue);
			if (live == c.live) return;
			c.live = live;
			if (live && !c.started) startQueue.Add(c);
			SendMessageTo(c, live ? "OnEnable" : "OnDisable", null);
		}

		internal static void RefreshHierarchy(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) Refresh(c);
			foreach (Transform child in go.transform.children.ToArray()) RefreshHierarchy(child.gameObject);
		}

		// ---- destruction ----

		internal static void QueueDestroy(Object obj, float time)
		{
			destroyQueue.Add(new KeyValuePair<Object, float>(obj, time));
		}

		// A component destroyed before its first frame gets no Start.
		static bool DueForDestroy(Component c)
		{
			foreach (KeyValuePair<Object, float> entry in destroyQueue)
				if (entry.Value <= Time.time && (entry.Key == (object)c || entry.Key == (object)c.gameObjectValue)) return true;
			return false;
		}

		static void ProcessDestroyQueue()
		{
			float now = Time.time;
			List<KeyValuePair<Object, float>> due = destroyQueue.FindAll(e => e.Value <= now);
			destroyQueue.RemoveAll(e => e.Value <= now);
			foreach (KeyValuePair<Object, float> entry in due) DestroyNow(entry.Key);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			version++;
			if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
				return;
			}
			if (obj is Component component)
			{
				Disable(component);
				Ending(component);
				component.destroyed = true;
				component.gameObjectValue.components.Remove(component);
				components.Remove(component);
				return;
			}
			if (!(obj is GameObject go))
			{
				obj.destroyed = true;
				return;
			}
			List<GameObject> tree = new List<GameObject>();
			Collect(go, tree);
			foreach (GameObject g in tree)
				foreach (Component c in g.components.ToArray()) Disable(c);
			foreach (GameObject g in tree)
				foreach (Component c in g.components.ToArray()) Ending(c);
			Transform parent = go.transform.parentTransform;
			if (parent != null) parent.children.Remove(go.transform);
			foreach (GameObject g in tree)
			{
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
			}
			components.RemoveAll(c => c.destroyed);
			objects.RemoveAll(g => g.destroyed);
		}

		static void Collect(GameObject go, List<GameObject> tree)
		{
			tree.Add(go);
			foreach (Transform child in go.transform.children) Collect(child.gameObject, tree);
		}

		static void Disable(Component c)
		{
			if (c is MonoBehaviour script) script.StopAllCoroutines();
			if (!c.live) return;
			c.live = false;
			SendMessageTo(c, "OnDisable", null);
		}

		static void Ending(Component c)
		{
			if (c is MonoBehaviour script) script.StopAllCoroutines();
			if (c.awoken && !c.destroyed) SendMessageTo(c, "OnDestroy", null);
		}

		// ---- messages by reflection ----

		static readonly Dictionary<string, Dictionary<Type, MethodInfo[]>> methodCache = new Dictionary<string, Dictionary<Type, MethodInfo[]>>();

		static Dictionary<Type, MethodInfo[]> MethodTable(string name)
		{
			Dictionary<Type, MethodInfo[]> table;
			if (!methodCache.TryGetValue(name, out table)) methodCache[name] = table = new Dictionary<Type, MethodInfo[]>();
			return table;
		}

		// The most derived instance methods of that name (private and inherited ones included) taking no argument
		// and taking one.
		static MethodInfo[] Methods(Dictionary<Type, MethodInfo[]> table, Type type, string name)
		{
			MethodInfo[] found;
			if (table.TryGetValue(type, out found)) return found;
			found = new MethodInfo[2];
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					int count = m.GetParameters().Length;
					if (m.Name == name && count <= 1 && !m.ContainsGenericParameters && found[count] == null) found[count] = m;
				}
			return table[type] = found;
		}

		internal static MethodInfo FindMethod(Type type, string name, bool withArgument)
		{
			MethodInfo[] found = Methods(MethodTable(name), type, name);
			return withArgument ? found[1] ?? found[0] : found[0] ?? found[1];
		}

		internal static bool SendMessageTo(Object target, string methodName, object value)
		{
			MethodInfo method = FindMethod(target.GetType(), methodName, value != null);
			if (method == null) return false;
			Call(target, method, value);
			return true;
		}

		static void Call(Object target, MethodInfo method, object value)
		{
			object[] args = null;
			ParameterInfo[] parameters = method.GetParameters();
			if (parameters.Length == 1)
			{
				Type type = parameters[0].ParameterType;
				args = new[] { value == null && type.IsValueType ? Activator.CreateInstance(type) : value };
			}
			try
			{
				object result = method.Invoke(target, args);
				// Any message method that returns an IEnumerator is started here as a coroutine,
				// including FixedUpdate, Update and LateUpdate. Unity allows this for Start but
				// reports a script error for an Update that is a coroutine.
				if (result is IEnumerator routine && target is MonoBehaviour script) script.StartCoroutine(routine);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (ArgumentException e) { Debug.LogException(e); }
		}

		internal static void SendMessageTo(Object target, string methodName) { SendMessageTo(target, methodName, null); }
	}
}
