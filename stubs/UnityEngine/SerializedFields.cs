// Part of the stand-in for Unity's serializer (UnityEngine): which fields Unity serializes, and
// the values it leaves in them when a component is added or a ScriptableObject created: a
// serialized field still null gets a new [Serializable] class instance (filled the same way), an
// empty List<T> or array, or an empty string. Fields of UnityEngine.Object types stay null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class SerializedFields
	{
		// Unity's limit on nesting of serialized classes, which also ends cycles.
		const int MaxDepth = 7;

		static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

		// The fields Unity serializes: public or [SerializeField], not static, const, readonly or
		// [NonSerialized], declared below the engine's own base classes.
		internal static FieldInfo[] Of(Type type)
		{
			FieldInfo[] fields;
			if (cache.TryGetValue(type, out fields)) return fields;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
					list.Add(f);
				}
			}
			fields = list.ToArray();
			cache[type] = fields;
			return fields;
		}

		internal static bool IsEngineBase(Type t)
		{
			return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject);
		}

		// A plain class Unity serializes inline: [Serializable], not a UnityEngine.Object, not abstract.
		internal static bool IsSerializableClass(Type t)
		{
			return t.IsClass && !t.IsAbstract && t != typeof(string) && !t.IsArray && !typeof(Object).IsAssignableFrom(t)
				&& !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false)
				&& !t.IsGenericType && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
		}

		internal static bool IsList(Type t)
		{
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		}

		internal static void Fill(object target)
		{
			Fill(target, 0);
		}

		static void Fill(object target, int depth)
		{
			foreach (FieldInfo f in Of(target.GetType()))
			{
				Type t = f.FieldType;
				object value = f.GetValue(target);
				if (value == null)
				{
					value = Default(t, depth);
					if (value != null) f.SetValue(target, value);
				}
				else if (depth < MaxDepth && IsSerializableClass(value.GetType()))
				{
					Fill(value, depth + 1);
				}
			}
		}

		static object Default(Type t, int depth)
		{
			if (t == typeof(string)) return "";
			if (t.IsArray && t.GetArrayRank() == 1) return Array.CreateInstance(t.GetElementType(), 0);
			if (IsList(t)) return Activator.CreateInstance(t);
			if (depth < MaxDepth && IsSerializableClass(t))
			{
				object o = Activator.CreateInstance(t, true);
				Fill(o, depth + 1);
				return o;
			}
			return null;
		}
	}
}
