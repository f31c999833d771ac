using UnityEngine;

/// <summary>
/// Base of the components that configure an object handed out by the pool: Set runs while it is
/// being spawned and LateSet once the spawn is done. Each returns whether the object was set up.
/// </summary>
public abstract class SpawnSetter : MonoBehaviour {

	public abstract bool Set (GameObject go);

	public abstract bool LateSet (GameObject go);
}
