using UnityEngine;

public class GlobeSpawn : MonoBehaviour {
    public SpawnObject spawnObject; //Always necessary

	public Timer timer; //Always necessary

	public string spawnType = "Globe";
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		timer.UpdateTimer();
		
		if (timer.isFinished) {
            // A one-shot placeholder: when the timer ends it frees itself and spawns the real
            // pickup at its position.
            spawnObject.Despawn();

			SpawnObject globeSpawnObject = Singleton<SpawnManager>.instance.Spawn(spawnType);
			globeSpawnObject.transform.position = transform.position;
		}
	}
	
	void OnEnable () {
		timer.StartTimer();
	}
}
