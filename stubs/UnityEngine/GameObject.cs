// Stand-in for Unity's GameObject (UnityEngine): a named scene object holding a Transform and
// other components. `new GameObject(name)` registers it in the scene (Engine.objects).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		bool isActiveSelf = true;
		int layerIndex;
		// Set by Engine.MakePrefab: the tree below is an asset, outside the scene.
		internal bool isPrefabRoot;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Engine.Register(this);
		}

		// For ObjectCopy: a bare object that gets its components later.
		internal GameObject(string name, bool active)
		{
			this.name = name;
			isActiveSelf = active;
		}

		public Transform transform { get; internal set; }
		public string tag { get; set; } = "Untagged";

		// Unity's GameObject is its own gameObject.
		public GameObject gameObject
		{
			get { return this; }
		}

		public int layer
		{
			get { return layerIndex; }
			set
			{
				if (value < 0 || value > 31)
					Debug.LogError("A game object can only be in one layer. The layer needs to be in the range [0...31]");
				else
					layerIndex = value;
			}
		}

		public bool activeSelf
		{
			get { return isActiveSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				// A prefab is not in the scene, so it is never active in the hierarchy.
				if (!isActiveSelf || engineDestroyed || isPrefabRoot) return false;
				Transform parent = transform == null ? null : transform.parent;
				return ReferenceEquals(parent, null) || parent.gameObject.activeInHierarchy;
			}
		}

		// Deactivating runs OnDisable (and stops coroutines) down the tree; activating runs Awake
		// (first time) and OnEnable on what becomes active.
		public void SetActive(bool value)
		{
			if (isActiveSelf == value) return;
			List<GameObject> tree = new List<GameObject>();
			Engine.CollectTree(this, tree);
			List<GameObject> before = tree.FindAll(g => g.activeInHierarchy);
			isActiveSelf = value;
			if (value)
			{
				foreach (GameObject g in tree)
					if (!before.Contains(g) && g.activeInHierarchy) Engine.Activate(g);
			}
			else
			{
				foreach (GameObject g in before)
					if (!g.activeInHierarchy) Engine.Deactivate(g);
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		// Adds a new component; its serialized fields are filled as Unity's serializer leaves them,
		// then Awake and OnEnable run if the object is active.
		public Component AddComponent(Type componentType)
		{
			// As in Unity, a UI component (UnityEngine.UI) turns the Transform into a RectTransform.
			if (componentType.Namespace == "UnityEngine.UI" && !(transform is RectTransform)) UseRectTransform();
			Component c = (Component)Activator.CreateInstance(componentType, true);
			SerializedFields.Fill(c);
			Attach(c);
			if (activeInHierarchy && c is MonoBehaviour)
				Engine.Awaken((MonoBehaviour)c);
			return c;
		}

		void UseRectTransform()
		{
			Transform old = transform;
			RectTransform rt = new RectTransform();
			rt.gameObject = this;
			rt.localPosition = old.localPosition;
			rt.localRotation = old.localRotation;
			rt.localScale = old.localScale;
			rt.parentTransform = old.parentTransform;
			if (!ReferenceEquals(old.parentTransform, null))
			{
				List<Transform> siblings = old.parentTransform.children;
				siblings[siblings.IndexOf(old)] = rt;
			}
			foreach (Transform child in old.children)
			{
				child.parentTransform = rt;
				rt.children.Add(child);
			}
			components[components.IndexOf(old)] = rt;
			old.engineDestroyed = true;
			transform = rt;
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			if (c is Transform && transform == null) transform = (Transform)c;
			if (c is MonoBehaviour) Engine.RegisterBehaviour((MonoBehaviour)c);
			if (c is AudioSource) Engine.audioSources.Add((AudioSource)c);
			if (c is Collider2D) Engine.colliders.Add((Collider2D)c);
			if (c is Rigidbody2D) Engine.bodies.Add((Rigidbody2D)c);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T && !c.engineDestroyed) return (T)(object)c;
			return default(T);
		}

		internal Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.engineDestroyed) return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
				if (c is T && !c.engineDestroyed) list.Add((T)(object)c);
			return list.ToArray();
		}

		// Searches this object and its children, depth first, active objects only.
		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>(false);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<GameObject> tree = new List<GameObject>();
			Engine.CollectTree(this, tree);
			List<T> list = new List<T>();
			foreach (GameObject g in tree)
				if (includeInactive || g.activeInHierarchy) list.AddRange(g.GetComponents<T>());
			return list.ToArray();
		}

		// Searches this object and its parents, nearest first, active objects only.
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; !ReferenceEquals(t, null); t = t.parent)
			{
				if (!t.gameObject.activeInHierarchy) continue;
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}
	}
}
