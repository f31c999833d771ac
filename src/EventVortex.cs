/*
 * Each frame on a field map, outside events and battle, collects the current map's events named
 * with "vortex" and pairs them by list position with the vortexOpen flags. Open vortices are fully
 * visible and compete for the direction arrow. Closed ones fade in as the player nears and open
 * within near range, recording the event ID and the level from the name. SetVortex or ResetVortex
 * replaces the whole flag array.
 */
using System.Collections.Generic;
using UnityEngine;

public class EventVortex : MonoBehaviour {
	public bool gradation = true;

	public float distance = 3;
	public float near = 0.5f;
	public int vortexCount {
		get { return 76; }
	}

	public List<EventObject> vortex;
	public EventObject touchVortex;

	public EventObject closestVortex;
	public float closestDistance;
	public int id;
	public int level;

	public bool[] vortexOpen;
	public string soundName;

	public bool useVortexArrow;
	public Transform arrow;
	public float arrowDistance;

	public void SetVortex(bool[] vortexOpen) {
		this.vortexOpen = vortexOpen;
	}

	public void ResetVortex() {
		// A new all-false array of vortexCount entries. AllOpen, run every frame while
		// GameManager.isFuture holds, sets each entry true.
		vortexOpen = new bool[vortexCount];
	}

	public void AllOpen() {
		for(int i = 0; i < vortexOpen.Length; i++) {
			vortexOpen[i] = true;
		}
	}

	// Use this for initialization
	void Start () {
		ResetVortex();
	}
	
	// Update is called once per frame
	void Update () {
		if(!TileMapManager.isFieldMap) {
			arrow.gameObject.SetActive(false);
			return;
		}
		if(EventManager.instance.currentEventObjectList == null) return;
		if(EventManager.isRunEvent) return;
		if(BattleManager.instance.isBattleEnabled) return;
		if(GameManager.isFuture) {
			AllOpen();
		}

		if(!useVortexArrow) {
			arrow.gameObject.SetActive(false);
		}

		// Entry i of vortexOpen belongs to the i-th matching event in list order, so the loop
		// stops at the shorter of the two.
		vortex = EventManager.instance.currentEventObjectList.eventObjects.FindAll(f => f.eventName.Contains("vortex") == true);
		touchVortex = null;

		id = 0;
		level = 0;

		closestVortex = null;
		closestDistance = -1;

		for(int i = 0; i < vortexOpen.Length; i++) {
			if(i >= vortex.Count) break;
			EventObject e = vortex[i];
			Vector3 playerPosition = PlayerManager.instance.tileMapPlayer.transform.position;
			Vector3 position = e.transform.position;
			float d = Vector2.Distance(playerPosition, position);

			if(vortexOpen[i]) {
				e.characterSprite.sprite.color = new Color(1, 1, 1, 1);

				// The first open vortex is always taken. A later one replaces it only if it is no
				// farther and on page 0. First at 4.0 on page 1, then one at 2.0 on page 0
				// replaces it; one at 1.0 on page 1 would not.
				if(closestVortex == null || (closestDistance >= d && e.currentPageIndex == 0)) {
					closestVortex = e;
					closestDistance = d;
				}
				continue;
			}

			// A closed vortex is invisible at or beyond distance, and opens once within near.
			if(d >= distance) {
				e.characterSprite.sprite.color = new Color(1, 1, 1, 0);
			}
			else {
				if(d <= near) {
					touchVortex = e;

					id = e.eventID;
					// The name is split on '-' and the second part becomes the level; "vortex-3"
					// gives 3.
					level = e.eventName.Split('-')[1].ToInt();

					vortexOpen[i] = true;

					GameManager.instance.PlaySound (soundName);
				}
				if(gradation) {
					float opacity = 0f;
					if(d <= near) {
						opacity = 1;
					}
					else {
						// Opacity falls linearly with distance: with distance 3, d = 1.5 gives
						// 0.5.
						opacity = 1f - d / distance;
					}
					e.characterSprite.sprite.color = new Color(1f, 1f, 1f, opacity);
				}
				else {
					e.characterSprite.sprite.color = new Color(1, 1, 1, 1);
				}
			}
		}

		if(closestVortex != null && useVortexArrow) {
			arrow.gameObject.SetActive(true);

			Vector3 playerPosition = PlayerManager.instance.tileMapPlayer.transform.position;
			Vector3 vortexPosition = closestVortex.transform.position;

			// The arrow turns toward the closest open vortex and sits arrowDistance units along
			// that direction in local space.
			Vector3 upVector = (vortexPosition - playerPosition);
			upVector.Normalize();

			float arrowAngle = Mathf.Rad2Deg * Mathf.Atan2(upVector.y, upVector.x);
			arrow.eulerAngles = new Vector3(0, 0, arrowAngle);
			arrow.localPosition = new Vector3(upVector.x * arrowDistance, upVector.y * arrowDistance, 0.0f);
		}
		else {
			arrow.gameObject.SetActive(false);
		}
	}
}
