/*
 * Builds max clouds from the prefab at Awake, as children of this object. Each cloud gets a random
 * scale and position, and again on every enable. Each frame the clouds drift along x with the wind
 * and are kept inside limit.
 */
using UnityEngine;
using System.Collections.Generic;

public class FieldClouds : MonoBehaviour {
	public FieldCloud prefab;

	public List<FieldCloud> clouds;

	public float wind = 12f;
	public float minScale = 1f;
	public float maxScale = 2f;

	public RandomVector random;
	public LimitedVector limit;

	public int max = 12;

	public Vector3 CloudPosition (Vector3 position) {
		return limit.Limit(position);
	}

	public void SetRandomCloud (FieldCloud cloud) {
		cloud.fieldClouds = this;

		cloud.scale = Random.Range(minScale, maxScale);
		cloud.sprite.scale = new Vector3(cloud.scale, cloud.scale, 1f);

		cloud.transform.localPosition = random.random;

		// Larger clouds move slower. With maxScale 2, a cloud of scale 1.5 gets speed 0.25, and
		// one at exactly maxScale does not move.
		cloud.speed = 1f - (cloud.scale / maxScale);
	}

	public void MoveCloud (FieldCloud cloud) {
		Vector3 position = cloud.transform.localPosition;
		position.x += wind * cloud.speed * Time.deltaTime;

		// Bigger clouds get a smaller z; for example, scale 2 gives z 0.8.
		position.z = 1f - (cloud.scale * 0.1f);

		position = CloudPosition(position);

		cloud.transform.localPosition = position;
	}

	FieldCloud Create () {
		FieldCloud newCloud = Instantiate<FieldCloud>(prefab);
		newCloud.transform.parent = transform;
		newCloud.gameObject.SetActive(true);

		SetRandomCloud(newCloud);
		return newCloud;
	}

	void OnEnable () {
        clouds.ForEach(c => SetRandomCloud(c));
    }

	void Awake () {
		for (int i=0;i<max;i++) {
			clouds.Add(Create());
		}
	}

	void Update () {
        clouds.ForEach(c => MoveCloud(c));
    }
}
