using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The battle's object pool. Prefabs are registered by their names in prefabs; Spawn hands out an
/// inactive copy of the named prefab, or makes a new copy when every copy is in use.
/// </summary>
public class SpawnManager : Singleton<SpawnManager> {

	public List<SpawnObject> prefabs;

	private Dictionary<string, List<SpawnObject>> pool = new Dictionary<string, List<SpawnObject>> ();

	/// <summary>
	/// The object is active when set runs, so set can rely on OnEnable having reset it; then its
	/// SpawnSetters' Set run, OnSpawn follows, and lateSet and the SpawnSetters' LateSet come last.
	/// Returns null when no prefab has the name.
	/// </summary>
	public SpawnObject Spawn (string name, Action<GameObject> set = null, Action<GameObject> lateSet = null) {
		List<SpawnObject> list;
		if (!pool.TryGetValue (name, out list)) {
			list = new List<SpawnObject> ();
			pool.Add (name, list);
		}

		// Copies destroyed with their parent are dropped from the pool.
		list.RemoveAll ((s) => s == null);
		SpawnObject spawnObject = list.Find ((s) => !s.gameObject.activeSelf);

		if (spawnObject == null) {
			SpawnObject prefab = prefabs.Find ((p) => p != null && p.name == name);
			if (prefab == null) {
				Debug.LogError ("SpawnManager: no prefab named " + name);
				return null;
			}
			spawnObject = Instantiate<SpawnObject> (prefab);
			spawnObject.name = name;
			spawnObject.transform.SetParent (transform, false);
			list.Add (spawnObject);
		}

		spawnObject.gameObject.SetActive (true);

		if (set != null) {
			set (spawnObject.gameObject);
		}
		SpawnSetter[] setters = spawnObject.GetComponents<SpawnSetter> ();
		foreach (SpawnSetter setter in setters) {
			setter.Set (spawnObject.gameObject);
		}
		spawnObject.Spawn ();
		if (lateSet != null) {
			lateSet (spawnObject.gameObject);
		}
		foreach (SpawnSetter setter in setters) {
			setter.LateSet (spawnObject.gameObject);
		}
		return spawnObject;
	}

	/// <summary>
	/// Returns every object in use to the pool, as at the end of a battle.
	/// </summary>
	public void AllDespawn () {
		// Snapshots, since a despawned object's OnDisable may spawn another.
		foreach (List<SpawnObject> list in new List<List<SpawnObject>> (pool.Values)) {
			foreach (SpawnObject spawnObject in list.ToArray ()) {
				if (spawnObject != null) {
					spawnObject.Despawn ();
				}
			}
		}
	}
}
