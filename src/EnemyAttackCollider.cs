/*
 * Each frame copies the base object's box collider offset to the attack collider, with its size
 * shrunk by 0.065 per axis; for example, a 1×1 base gives a 0.935×0.935 attack box.
 */
using UnityEngine;

public class EnemyAttackCollider : MonoBehaviour {

    public GameObject baseObject;

    public BoxCollider2D baseCollider; //Always necessary
    public BoxCollider2D attackCollider;

	// Update is called once per frame
	void Update () {
        baseCollider = baseObject.GetComponent<BoxCollider2D>();

        Vector2 size = baseCollider.size;
        size.x = size.x - 0.065f;
        size.y = size.y - 0.065f;

        attackCollider.size = size;
        attackCollider.offset = baseCollider.offset;
	}
}
