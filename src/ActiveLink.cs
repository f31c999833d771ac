/*
 * Keeps every linked object's active state in step with this component being enabled and, each
 * frame, with whether target is active in the hierarchy.
 */
using UnityEngine;

public class ActiveLink : MonoBehaviour {
	public GameObject[] linkObjects;
	public GameObject target;

	void Start () {

	}
	
	void OnEnable(){
		foreach(GameObject go in linkObjects){
			go.SetActive(true);
		}
	}

	void OnDisable(){
		foreach(GameObject go in linkObjects){
			go.SetActive(false);
		}
	}

	void Update () {
		if( target.activeInHierarchy == false ) {
			foreach(GameObject go in linkObjects){
				go.SetActive(false);
			}
			return;
		}

		foreach(GameObject go in linkObjects){
			go.SetActive(true);
		}
	}
}
