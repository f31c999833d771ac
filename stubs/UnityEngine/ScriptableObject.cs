// Stand-in for Unity's ScriptableObject (UnityEngine): a data object outside the scene.
// CreateInstance fills its serialized fields as Unity's serializer leaves them.
using System;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}

		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject o = (ScriptableObject)Activator.CreateInstance(type, true);
			SerializedFields.Fill(o);
			return o;
		}
	}
}
