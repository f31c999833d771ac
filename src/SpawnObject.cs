using System;
using UnityEngine;

/// <summary>
/// Marks an object that SpawnManager hands out and takes back. Despawn returns it to the pool by
/// deactivating it; the pool hands out inactive objects again.
/// </summary>
public class SpawnObject : MonoBehaviour {

	/// <summary>
	/// Raised each time the pool hands this object out, after it is active and configured.
	/// </summary>
	public event Action OnSpawn;

	/// <summary>
	/// True while the object is out of the pool; false once despawned or otherwise deactivated.
	/// </summary>
	public bool isEnabled { get; private set; }

	void OnEnable () {
		isEnabled = true;
	}

	void OnDisable () {
		isEnabled = false;
	}

	/// <summary>
	/// Called by SpawnManager when it hands the object out.
	/// </summary>
	public void Spawn () {
		if (OnSpawn != null) {
			OnSpawn ();
		}
	}

	/// <summary>
	/// isEnabled is cleared before deactivating, so a Despawn called again from an OnDisable
	/// handler during the deactivation does nothing.
	/// </summary>
	public void Despawn () {
		if (!isEnabled) {
			return;
		}
		isEnabled = false;
		gameObject.SetActive (false);
	}
}
