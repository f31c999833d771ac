using UnityEngine;

/// <summary>
/// Holds per-cloud settings only; nothing here moves or scales the sprite.
/// </summary>
public class FieldCloud : MonoBehaviour {

	public FieldClouds fieldClouds;

	public tk2dSprite sprite;

	public float speed;

	public float scale;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


}
