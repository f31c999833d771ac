// The stand-in's frame loop (not a Unity type): what the Unity player does around the scripts.
//
// API for the host and the tests:
//   Engine.Step(deltaTime = 1/60)  runs one frame in Unity's order: advance Time (deltaTime scaled
//       by Time.timeScale), Start for new scripts, FixedUpdate, Update, due Invoke calls,
//       coroutines, audio positions, the Physics2D step with its trigger/collision messages,
//       LateUpdate, OnGUI, then the destruction of what Destroy marked (OnDisable, OnDestroy), and the
//       end of one-frame input. FixedUpdate and physics run once a frame, and not at all while
//       Time.timeScale is 0.
//   Engine.Reset()  removes every object from the scene (without calling their scripts) and resets
//       Time, Input, pending invokes, coroutines and contacts, so a test starts clean.
//   Engine.objects  all live GameObjects of the scene (active or not) in creation order,
//       read-only; the host lists the scene from it (Object.FindObjectOfType finds active ones by type).
//   Engine.MakePrefab(root)  makes a GameObject tree a prefab asset outside the scene, for
//       Instantiate (see there).
//   Engine.hasQuit  true once Application.Quit took effect (after OnApplicationQuit): stop the loop.
//   Input.SetKey(KeyCode, bool held) / Input.PressKey(KeyCode)  keys for the next frame.
// Messages (Awake, Start, Update, OnTriggerEnter2D, Invoke targets, ...) are found by name,
// public or private, once per type. An exception in a script is logged like Unity does
// (standard output and Application.logMessageReceived, LogType.Exception) and the frame goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		class Invocation
		{
			public MonoBehaviour owner;
			public string methodName;
			public float time;
		}

		static readonly List<GameObject> liveObjects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<AudioSource> audioSources = new List<AudioSource>();
		internal static readonly List<Collider2D> colliders = new List<Collider2D>();
		internal static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
		static readonly List<Invocation> invocations = new List<Invocation>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		static int frame;
		// Game time is a sum of float steps: a wait due within this margin is due now, so that, for
		// example, 0.1 s takes 6 frames of 1/60 s and not 7.
		const float TimeMargin = 1e-5f;

		internal static bool quitRequested;

		// True once Application.Quit has taken effect; the host ends its loop.
		public static bool hasQuit { get; private set; }

		public static IReadOnlyList<GameObject> objects
		{
			get { return liveObjects.FindAll(g => !InPrefab(g)).AsReadOnly(); }
		}

		public static void Step(float deltaTime = 1f / 60f)
		{
			frame++;
			GUI.BeginFrame();
			Time.Advance(deltaTime);
			RunStarts();
			// With time stopped (timeScale 0) there is no fixed step: no FixedUpdate, no physics.
			if (Time.deltaTime > 0f) RunPhase("FixedUpdate");
			RunStarts();
			RunPhase("Update");
			RunInvokes();
			RunCoroutines();
			foreach (AudioSource a in audioSources.ToArray()) a.Advance(Time.unscaledDeltaTime);
			if (Time.deltaTime > 0f) Physics2D.Simulate(Time.deltaTime);
			RunPhase("LateUpdate");
			// What the scripts draw with GUI (GUI.drawnLabels keeps it until the next frame).
			RunPhase("OnGUI");
			RunDestroys();
			Input.EndFrame();
			if (quitRequested && !hasQuit)
			{
				foreach (MonoBehaviour b in behaviours.ToArray()) SendLifecycle(b, "OnApplicationQuit");
				hasQuit = true;
			}
		}

		// Turns the object (with its tree) into a prefab asset, as the host builds the prefabs that
		// the code instantiates: it leaves the scene (no messages, updates, physics or finding; it
		// is not in Engine.objects) but keeps its own active flags, so Instantiate makes active,
		// awake copies of it. Best called right after creating the root, before adding scripts, so
		// no Awake runs on the asset itself.
		public static void MakePrefab(GameObject root)
		{
			List<GameObject> tree = new List<GameObject>();
			CollectTree(root, tree);
			foreach (GameObject g in tree)
				if (g.activeInHierarchy) Deactivate(g);
			root.isPrefabRoot = true;
		}

		static bool InPrefab(GameObject g)
		{
			for (Transform t = g.transform; !ReferenceEquals(t, null); t = t.parentTransform)
				if (t.gameObject.isPrefabRoot) return true;
			return false;
		}

		public static void Reset()
		{
			foreach (GameObject g in liveObjects)
			{
				g.engineDestroyed = true;
				foreach (Component c in g.components) c.engineDestroyed = true;
			}
			liveObjects.Clear();
			behaviours.Clear();
			audioSources.Clear();
			colliders.Clear();
			bodies.Clear();
			invocations.Clear();
			foreach (Coroutine c in coroutines) c.done = true;
			coroutines.Clear();
			destroyQueue.Clear();
			Physics2D.Reset();
			Time.Reset();
			Input.Reset();
			frame = 0;
			quitRequested = false;
			hasQuit = false;
		}

		internal static void Register(GameObject g)
		{
			liveObjects.Add(g);
		}

		internal static void RegisterBehaviour(MonoBehaviour b)
		{
			behaviours.Add(b);
		}

		// ---- lifecycle ----

		internal static void Awaken(MonoBehaviour b)
		{
			if (b.engineAwoken || b.engineDestroyed) return;
			b.engineAwoken = true;
			SendLifecycle(b, "Awake");
			if (b.enabled && b.gameObject.activeInHierarchy && !b.engineDestroyed) SendLifecycle(b, "OnEnable");
		}

		// The object became active in the hierarchy.
		internal static void Activate(GameObject g)
		{
			foreach (Component c in g.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || !g.activeInHierarchy) continue;
				if (!b.engineAwoken) Awaken(b);
				else if (b.enabled) SendLifecycle(b, "OnEnable");
			}
		}

		// The object stopped being active in the hierarchy: OnDisable, and its coroutines end.
		internal static void Deactivate(GameObject g)
		{
			foreach (Component c in g.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || b.engineDestroyed) continue;
				StopCoroutines(b, null);
				if (b.engineAwoken && b.enabled) SendLifecycle(b, "OnDisable");
			}
		}

		// After a SetParent: activates or deactivates the moved tree if its parent changed that.
		internal static void HierarchyChanged(GameObject root, bool wasActive)
		{
			bool isActive = root.activeInHierarchy;
			if (wasActive == isActive) return;
			List<GameObject> tree = new List<GameObject>();
			CollectTree(root, tree);
			foreach (GameObject g in tree)
			{
				if (!ActiveWithin(g, root)) continue;
				if (isActive) Activate(g);
				else Deactivate(g);
			}
		}

		// Whether g and its parents up to root are active themselves.
		static bool ActiveWithin(GameObject g, GameObject root)
		{
			for (Transform t = g.transform; !ReferenceEquals(t, null); t = t.parentTransform)
			{
				if (!t.gameObject.activeSelf) return false;
				if (ReferenceEquals(t.gameObject, root)) return true;
			}
			return true;
		}

		// The object and all below it, parents before children.
		internal static void CollectTree(GameObject g, List<GameObject> list)
		{
			list.Add(g);
			if (ReferenceEquals(g.transform, null)) return;
			foreach (Transform t in g.transform.children) CollectTree(t.gameObject, list);
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (b.engineStarted || !b.engineAwoken || b.engineDestroyed || !b.isActiveAndEnabled) continue;
				b.engineStarted = true;
				object result = Call(b, FindMethod(b.GetType(), "Start", 0), null);
				IEnumerator routine = result as IEnumerator;
				if (routine != null) StartCoroutine(b, routine);
			}
		}

		static void RunPhase(string message)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (!b.engineStarted || b.engineDestroyed || !b.isActiveAndEnabled) continue;
				MethodInfo m = FindMethod(b.GetType(), message, 0);
				if (m != null) Call(b, m, null);
			}
		}

		// ---- messages ----

		internal static void SendLifecycle(MonoBehaviour b, string message)
		{
			MethodInfo m = FindMethod(b.GetType(), message, 0);
			if (m != null) Call(b, m, null);
		}

		// A physics message goes to every script of the object, enabled or not, as in Unity.
		internal static void SendPhysicsMessage(GameObject g, string methodName, object value)
		{
			foreach (Component c in g.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || b.engineDestroyed) continue;
				MethodInfo m = FindMethod(b.GetType(), methodName, -1);
				if (m != null) Call(b, m, m.GetParameters().Length == 1 ? new object[] { value } : null);
			}
		}

		// The most derived instance method of that name (parameterCount -1: 0 or 1 parameter).
		internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
		{
			Dictionary<string, MethodInfo> methods;
			if (!methodCache.TryGetValue(type, out methods))
			{
				methods = new Dictionary<string, MethodInfo>();
				methodCache[type] = methods;
			}
			string key = name + "/" + parameterCount;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int n = m.GetParameters().Length;
					if (parameterCount >= 0 ? n == parameterCount : n <= 1)
					{
						if (found == null || n > found.GetParameters().Length) found = m;
					}
				}
			}
			methods[key] = found;
			return found;
		}

		internal static object Call(MonoBehaviour b, MethodInfo m, object[] args)
		{
			if (m == null) return null;
			try
			{
				if (args != null)
				{
					Type p = m.GetParameters()[0].ParameterType;
					if (args[0] == null && p.IsValueType) args[0] = Activator.CreateInstance(p);
				}
				return m.Invoke(b, args);
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException ?? e);
			}
			catch (ArgumentException e)
			{
				LogException(e);
			}
			return null;
		}

		internal static void LogException(Exception e)
		{
			System.Console.WriteLine(e.ToString());
			Application.Log(e.GetType().Name + ": " + e.Message, e.StackTrace, LogType.Exception);
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour owner, string methodName, float delay)
		{
			invocations.Add(new Invocation { owner = owner, methodName = methodName, time = Time.time + delay });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string methodName)
		{
			invocations.RemoveAll(i => ReferenceEquals(i.owner, owner) && (methodName == null || i.methodName == methodName));
		}

		internal static bool IsInvoking(MonoBehaviour owner, string methodName)
		{
			return invocations.Exists(i => ReferenceEquals(i.owner, owner) && i.methodName == methodName);
		}

		static void RunInvokes()
		{
			List<Invocation> due = invocations.FindAll(i => i.time <= Time.time + TimeMargin);
			due.Sort((a, b) => a.time.CompareTo(b.time));
			foreach (Invocation i in due)
			{
				if (!invocations.Remove(i) || i.owner.engineDestroyed) continue;
				MethodInfo m = FindMethod(i.owner.GetType(), i.methodName, 0);
				if (m == null)
					Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.methodName + " couldn't be called.");
				else
					Call(i.owner, m, null);
			}
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(owner, routine);
			coroutines.Add(c);
			Resume(c);
			return c;
		}

		// Stops the owner's coroutines running that routine (all of them if routine is null).
		internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine c in coroutines)
			{
				if (ReferenceEquals(c.owner, owner) && (routine == null || ReferenceEquals(c.routine, routine))) c.done = true;
			}
			coroutines.RemoveAll(c => c.done);
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.engineDestroyed)
				{
					c.done = true;
					continue;
				}
				if (frame < c.resumeFrame || Time.time + TimeMargin < c.resumeTime) continue;
				if (c.waitFor != null && !c.waitFor.done) continue;
				Resume(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		// Runs the coroutine until it waits again or ends.
		static void Resume(Coroutine c)
		{
			c.waitFor = null;
			c.resumeTime = 0f;
			while (c.stack.Count > 0 && !c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					LogException(e);
					more = false;
					c.stack.Clear();
				}
				if (c.done) return;
				if (!more)
				{
					if (c.stack.Count > 0) c.stack.Pop();
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator)
				{
					c.stack.Push((IEnumerator)current);
					continue;
				}
				Coroutine other = current as Coroutine;
				if (other != null)
				{
					if (other.done) continue;
					c.waitFor = other;
					return;
				}
				WaitForSeconds wait = current as WaitForSeconds;
				if (wait != null) c.resumeTime = Time.time + wait.seconds;
				c.resumeFrame = frame + 1;
				return;
			}
			c.done = true;
			// Those that yielded this coroutine go on at once.
			foreach (Coroutine waiting in coroutines.ToArray())
				if (ReferenceEquals(waiting.waitFor, c) && !waiting.done) Resume(waiting);
		}

		// ---- destruction ----

		internal static void MarkDestroy(Object target)
		{
			if (ReferenceEquals(target, null) || target.engineDestroyed) return;
			destroyQueue.Add(target);
		}

		// Also what OnDisable/OnDestroy destroy in turn.
		static void RunDestroys()
		{
			while (destroyQueue.Count > 0)
			{
				Object next = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				DestroyNow(next);
			}
		}

		static void DestroyNow(Object target)
		{
			if (target.engineDestroyed) return;
			GameObject g = target as GameObject;
			if (g != null)
			{
				if (g.activeInHierarchy)
				{
					List<GameObject> active = new List<GameObject>();
					CollectTree(g, active);
					foreach (GameObject a in active)
						if (a.activeInHierarchy) Deactivate(a);
				}
				List<GameObject> tree = new List<GameObject>();
				CollectTree(g, tree);
				foreach (GameObject t in tree)
				{
					foreach (Component c in t.components.ToArray()) DestroyComponent(c, false);
					t.engineDestroyed = true;
					liveObjects.Remove(t);
				}
				Transform parent = g.transform.parentTransform;
				if (!ReferenceEquals(parent, null)) parent.children.Remove(g.transform);
				return;
			}
			Component component = target as Component;
			if (component is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
				return;
			}
			if (component != null) DestroyComponent(component, true);
		}

		static void DestroyComponent(Component c, bool disable)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null)
			{
				if (disable && b.engineAwoken && b.isActiveAndEnabled) SendLifecycle(b, "OnDisable");
				StopCoroutines(b, null);
				CancelInvoke(b, null);
				if (b.engineAwoken) SendLifecycle(b, "OnDestroy");
				behaviours.Remove(b);
			}
			c.engineDestroyed = true;
			if (c is AudioSource) audioSources.Remove((AudioSource)c);
			if (c is Collider2D) colliders.Remove((Collider2D)c);
			if (c is Rigidbody2D) bodies.Remove((Rigidbody2D)c);
			if (!(c is Transform)) c.gameObject.components.Remove(c);
		}

		// ---- finding ----

		internal static Object FindObjectOfType(Type type)
		{
			foreach (GameObject g in liveObjects)
			{
				if (!g.activeInHierarchy) continue;
				Component c = g.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}
	}
}
