/*
 * Finds a component on this collider's object, or on parent if it is not found here.
 */
using UnityEngine;

public class ColliderType : MonoBehaviour {
	[Header("Components")]
	public GameObject parent;
	[Header("Variables")]
	public string type;

	public T GetColliderComponent<T> () where T : Component {
		T component = GetComponent<T> ();
		if (component == null && parent != null) {
			return parent.GetComponent<T> ();
		}

		return component;
	}
}
