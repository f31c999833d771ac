// Stand-in for UniRx's BoolReactiveProperty: a bool the inspector can set, read and written
// through Value.
using System;
using UnityEngine;

namespace UniRx
{
	[Serializable]
	public class BoolReactiveProperty
	{
		[SerializeField] bool value;

		public bool Value
		{
			get { return value; }
			set { this.value = value; }
		}
	}
}
