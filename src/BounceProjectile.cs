/*
 * Pushes this object's rigidbody away from triggers whose shared material is named "Weapons", but
 * only from 0.5 s after each enable; disabling clears the flag and cancels the pending arming
 * call.
 */
using UnityEngine;

public class BounceProjectile : MonoBehaviour {
	[SerializeField]
	private Projectile projectile;
	
	[SerializeField]
	private bool collide;

	[SerializeField]
	private float weaponReflectionPower = 200f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnDisable () {
		collide = false;

		if (IsInvoking("OnCollide")) {
			CancelInvoke("OnCollide");
		}
	}

	void OnEnable () {
		collide = false;
		Invoke("OnCollide", 0.5f);
	}

	void OnCollide () {
		collide = true;
	}

	void OnTriggerEnter2D (Collider2D other) {
		if (!collide) {
			return;
		}

		if (other.sharedMaterial == null || other.sharedMaterial.name != "Weapons") {
			return;
		}

		// The direction points from the weapon's centre toward this object and is normalized, so
		// the force magnitude is exactly weaponReflectionPower.
		Vector3 normal = transform.position - other.transform.position;
		normal.Normalize();

		GetComponent<Rigidbody2D>().AddForce(normal * weaponReflectionPower);
	}
}
