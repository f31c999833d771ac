/*
 * Each frame while enabled, moves the transform of every collider in layerMask within radius
 * straight toward this object at power units per second.
 */
using UnityEngine;

public class ItemMagnet : MonoBehaviour {

	public float radius;
	public float power;
	public LayerMask layerMask;

	public bool isEnabled = true;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		if(!isEnabled) return;

		Collider2D[] cols = Physics2D.OverlapCircleAll(transform.position, radius,layerMask);
	
		foreach(var col in cols)
		{
			Pull(col.transform);
		}
	}


	void Pull(Transform other)
	{
		//ベクトル
		var vector = transform.position - other.position;
		// Dropping z before normalizing keeps the full step in the 2D plane, so a depth offset
		// cannot shorten it.
		vector.z = 0;
		vector.Normalize();

		other.position += vector * power * Time.deltaTime;
	}

}
