// Part of the stand-in for Unity's Object.Instantiate (UnityEngine): copies a GameObject tree
// with all its components. Each copied component is made with its constructor, then gets the
// original's field values: references to Objects inside the copied tree point to the copies,
// [Serializable] class instances and lists/arrays are copied by value as Unity's serializer
// does, delegates are not copied, other values are copied as they are (but a field Unity does
// not serialize keeps the fresh object its constructor made, as in Unity). The copy is a root
// object in the scene at the original's world position and rotation; Awake/OnEnable then run on
// its active objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class ObjectCopy
	{
		class ReferenceComparer : IEqualityComparer<object>
		{
			public new bool Equals(object a, object b) { return ReferenceEquals(a, b); }
			public int GetHashCode(object o) { return RuntimeHelpers.GetHashCode(o); }
		}

		const int MaxDepth = 7;
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		internal static Object Instantiate(Object original)
		{
			if (ReferenceEquals(original, null) || original.engineDestroyed)
				throw new ArgumentException("The Object you want to instantiate is null.");
			Dictionary<object, object> map = new Dictionary<object, object>(new ReferenceComparer());

			ScriptableObject asset = original as ScriptableObject;
			if (asset != null)
			{
				ScriptableObject copy = (ScriptableObject)Activator.CreateInstance(asset.GetType(), true);
				CopyFields(asset, copy, map, 0);
				copy.name = asset.name + "(Clone)";
				return copy;
			}

			GameObject root = original is Component ? ((Component)original).gameObject : (GameObject)original;
			List<GameObject> tree = new List<GameObject>();
			Engine.CollectTree(root, tree);

			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			foreach (GameObject g in tree)
			{
				GameObject clone = new GameObject(g.name, g.activeSelf);
				clone.tag = g.tag;
				clone.layer = g.layer;
				map[g] = clone;
				foreach (Component c in g.components)
				{
					Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
					map[c] = nc;
					pairs.Add(new KeyValuePair<Component, Component>(c, nc));
				}
			}
			((GameObject)map[root]).name = root.name + "(Clone)";

			foreach (KeyValuePair<Component, Component> p in pairs)
			{
				CopyFields(p.Key, p.Value, map, 0);
				Behaviour b = p.Key as Behaviour;
				if (b != null) ((Behaviour)p.Value).enabled = b.enabled;
				Transform t = p.Key as Transform;
				if (t != null)
				{
					Transform nt = (Transform)p.Value;
					nt.localPosition = t.localPosition;
					nt.localRotation = t.localRotation;
					nt.localScale = t.localScale;
				}
			}

			foreach (GameObject g in tree)
			{
				GameObject clone = (GameObject)map[g];
				foreach (Component c in g.components) clone.Attach((Component)map[c]);
				if (!ReferenceEquals(g, root))
				{
					Transform parentCopy = (Transform)map[g.transform.parentTransform];
					clone.transform.parentTransform = parentCopy;
					parentCopy.children.Add(clone.transform);
				}
				Engine.Register(clone);
			}

			GameObject rootCopy = (GameObject)map[root];
			rootCopy.transform.localPosition = root.transform.position;
			rootCopy.transform.localRotation = root.transform.rotation;

			foreach (GameObject g in tree)
			{
				GameObject clone = (GameObject)map[g];
				if (clone.activeInHierarchy) Engine.Activate(clone);
			}
			return (Object)map[original];
		}

		// All instance fields below the engine's base classes (Transform's own state is copied apart).
		static FieldInfo[] FieldsOf(Type type)
		{
			FieldInfo[] fields;
			if (fieldCache.TryGetValue(type, out fields)) return fields;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && !SerializedFields.IsEngineBase(t) && t != typeof(Transform); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!f.IsLiteral) list.Add(f);
				}
			}
			fields = list.ToArray();
			fieldCache[type] = fields;
			return fields;
		}

		static void CopyFields(object source, object target, Dictionary<object, object> map, int depth)
		{
			FieldInfo[] serialized = SerializedFields.Of(source.GetType());
			foreach (FieldInfo f in FieldsOf(source.GetType()))
			{
				if (f.IsInitOnly) continue;
				object fresh = f.GetValue(target);
				bool isSerialized = Array.IndexOf(serialized, f) >= 0;
				f.SetValue(target, CopyValue(f.GetValue(source), fresh, isSerialized, map, depth));
			}
		}

		static object CopyValue(object value, object fresh, bool isSerialized, Dictionary<object, object> map, int depth)
		{
			if (value == null) return null;
			Type t = value.GetType();
			if (value is Object)
			{
				object mapped;
				return map.TryGetValue(value, out mapped) ? mapped : value;
			}
			if (t.IsValueType || value is string) return value;
			// Unity never copies delegates (event handlers stay with the original).
			if (value is Delegate) return fresh;
			if (depth < MaxDepth)
			{
				Array array = value as Array;
				if (array != null && array.Rank == 1)
				{
					Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
					for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), null, true, map, depth + 1), i);
					return copy;
				}
				if (SerializedFields.IsList(t))
				{
					IList copy = (IList)Activator.CreateInstance(t);
					foreach (object item in (IList)value) copy.Add(CopyValue(item, null, true, map, depth + 1));
					return copy;
				}
				if (SerializedFields.IsSerializableClass(t))
				{
					object copy = Activator.CreateInstance(t, true);
					CopyFields(value, copy, map, depth + 1);
					return copy;
				}
			}
			return !isSerialized && fresh != null ? fresh : value;
		}
	}
}
