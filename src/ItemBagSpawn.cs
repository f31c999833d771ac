/*
 * Waits for timer, then despawns itself and spawns an object of spawnType at its position. If that
 * object has an ItemBag, it copies value, itemID and type onto it.
 */
using UnityEngine;

public class ItemBagSpawn : MonoBehaviour {
    public SpawnObject spawnObject; //Always necessary

	public Timer timer; //Always necessary

	public int value;

	public int itemID;
	public int type;

	public string spawnType = "ItemBag";
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		timer.UpdateTimer();
		
		if (timer.isFinished) {
            spawnObject.Despawn();
			
			SpawnObject itemBagSpawnObject = Singleton<SpawnManager>.instance.Spawn(spawnType);
			itemBagSpawnObject.transform.position = transform.position;

			ItemBag itemBag = itemBagSpawnObject.GetComponent<ItemBag>();
			// A spawn type without an ItemBag component is still placed, but gets no item data.
			if (itemBag != null) {
				itemBag.value = value;
				itemBag.itemID = itemID;
				itemBag.type = type;
			}
		}
	}
	
	void OnEnable () {
		timer.StartTimer();
	}
}
