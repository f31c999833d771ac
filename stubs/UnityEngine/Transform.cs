// Stand-in for Unity's Transform (UnityEngine): position, rotation and scale in a parent
// hierarchy. World values are derived from the parent chain (position through the parents'
// rotation and scale; lossyScale as the product of the scales).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		internal Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value, true); }
		}

		// Keeps the world position, rotation and scale unless worldPositionStays is false.
		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (ReferenceEquals(newParent, parentTransform)) return;
			Vector3 p = position;
			Quaternion r = rotation;
			Vector3 s = lossyScale;
			bool wasActive = gameObject.activeInHierarchy;
			if (!ReferenceEquals(parentTransform, null)) parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (!ReferenceEquals(newParent, null)) newParent.children.Add(this);
			if (worldPositionStays)
			{
				position = p;
				rotation = r;
				Vector3 ps = ReferenceEquals(newParent, null) ? Vector3.one : newParent.lossyScale;
				localScale = new Vector3(Divide(s.x, ps.x), Divide(s.y, ps.y), Divide(s.z, ps.z));
			}
			Engine.HierarchyChanged(gameObject, wasActive);
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public IEnumerator GetEnumerator()
		{
			return new List<Transform>(children).GetEnumerator();
		}

		public Vector3 position
		{
			get { return ReferenceEquals(parentTransform, null) ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = ReferenceEquals(parentTransform, null) ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return ReferenceEquals(parentTransform, null) ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = ReferenceEquals(parentTransform, null) ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		internal Vector3 lossyScale
		{
			get { return ReferenceEquals(parentTransform, null) ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		public Vector3 right
		{
			get { return rotation * Vector3.right; }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
		}

		// A point from this transform's local space to world space.
		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 p = localPosition + localRotation * Vector3.Scale(localScale, point);
			return ReferenceEquals(parentTransform, null) ? p : parentTransform.TransformPoint(p);
		}

		// A point from world space to this transform's local space.
		internal Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = ReferenceEquals(parentTransform, null) ? point : parentTransform.InverseTransformPoint(point);
			p = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(Divide(p.x, localScale.x), Divide(p.y, localScale.y), Divide(p.z, localScale.z));
		}

		// A direction from local to world space (rotation only).
		public Vector3 TransformDirection(Vector3 direction)
		{
			return rotation * direction;
		}

		static float Divide(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}
	}
}
