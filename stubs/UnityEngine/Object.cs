// Stand-in for Unity's Object (UnityEngine): base of everything in the scene. A destroyed
// object compares equal to null (== / != / implicit bool as Unity overloads them).
// Instantiate copies objects as Unity's serializer would (see ObjectCopy); Destroy takes effect
// at the end of the frame (Engine.Step).
using System;

namespace UnityEngine
{
	public class Object
	{
		static int nextInstanceID = 1;
		readonly int instanceID = nextInstanceID++;
		string objectName = "";

		// Set when the destruction has taken place; the object then equals null.
		internal bool engineDestroyed;

		// A null name is kept as "", as in Unity.
		public virtual string name
		{
			get { return objectName; }
			set { objectName = value ?? ""; }
		}

		internal int GetInstanceID()
		{
			return instanceID;
		}

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.engineDestroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a);
			bool bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public override bool Equals(object other)
		{
			if (other is Object) return this == (Object)other;
			return other == null && IsNull(this);
		}

		public override int GetHashCode()
		{
			return instanceID;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		// Copies a GameObject (with its whole tree) or a Component (with its GameObject's tree,
		// returning the copy's component); Awake/OnEnable run on the copy if it is active.
		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)ObjectCopy.Instantiate(original);
		}

		// Destroyed at the end of the current frame.
		public static void Destroy(Object obj)
		{
			Engine.MarkDestroy(obj);
		}

		// The first live, active object of type T (components of active objects, in creation order).
		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)Engine.FindObjectOfType(typeof(T));
		}
	}
}
