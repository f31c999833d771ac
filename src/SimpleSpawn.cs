using UnityEngine;

/// <summary>
/// Spawns one pooled object by name where this object stands (the battle's kill particles).
/// </summary>
public class SimpleSpawn : MonoBehaviour
{
	public string spawnName;

	public void Spawn()
	{
		SpawnObject spawnObject = Singleton<SpawnManager>.instance.Spawn(spawnName);
		if (spawnObject == null)
		{
			return;
		}

		spawnObject.transform.position = transform.position;
	}
}
