using UnityEngine;

public class Enemy : MonoBehaviour {

	/// <summary>
	/// Set in the Inspector; serialized even though private to other scripts.
	/// </summary>
	[SerializeField] private CharacterBehavior characterBehavior;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
