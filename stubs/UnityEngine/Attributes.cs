// Stand-in for Unity's inspector attributes (UnityEngine): SerializeField marks a non-public
// field that Unity serializes (SerializedFields, ObjectCopy read it); Header only titles fields
// in the inspector.
using System;

namespace UnityEngine
{
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header)
		{
		}
	}
}
