/*
 * A singleton that supplies the gravity every MovementsObject reads and collects each object into
 * objectList.
 */
using UnityEngine;
using System.Collections.Generic;

public class MovementsManager : Singleton<MovementsManager> {
	public List<MovementsObject> objectList;
	public float gravity = -9.8f;
	
	public void AddObject(MovementsObject movementsObject) {
		objectList.Add(movementsObject);
	}

	public void RemoveObject() {

	}

	private void Start() {

	}

	private void Update() {

	}
}
