/*
 * Shows or hides a menu button, with inverseObjects always set the opposite way. While isVisible
 * is false the button is forced off every frame. Otherwise it goes through delayed Invoke calls,
 * and each one cancels the pending opposite call, so a quick change of player or game state does
 * not make it flicker.
 */
using UnityEngine;
using System.Collections.Generic;

public class HideMenuButton : MonoBehaviour {
	public GameObject target;
	public List<GameObject> inverseObjects;
	public float activeDelay = 0.15f;
	public float deactiveDelay = 0.15f;
	public bool isVisible = true;

	public void Hide( float time ){
		if (IsInvoking ("EndHide")) {
			CancelInvoke("EndHide");
		}

		Hide ();
		Invoke ("EndHide", time);
	}

	public void Hide( ){
		isVisible = false;
	}

	/// <summary>
	/// Skips restoring while another EndHide is still scheduled.
	/// </summary>
	void EndHide(){
		if (IsInvoking ("EndHide")) {
			return;
		}

		isVisible = true;
	}

	public void Visible () {
		if (IsInvoking ("EndHide")) {
			CancelInvoke("EndHide");
		}

		isVisible = true;
	}

	void Start () {
	
	}

	void Update () {
		if (!isVisible) {
			target.SetActive (false);
			inverseObjects.ForEach ( (o) =>{
				o.SetActive(true);
			});
			return;
		}

		PlayerChacterController player = Singleton<GameManager>.instance.player;

		// The button is hidden while the player's controller object is inactive, an event runs,
		// the map is changing or the player is moving.
		if (!player.controller.gameObject.activeSelf || EventManager.isRunEvent || Singleton<GameManager>.instance.isChangingMap || player.controller.isMoving) {
			InvokeDeactive();
			return;
		}

		InvokeActive ();
	}

	void InvokeActive(){
		if (IsInvoking ("Deactive")) {
			CancelInvoke("Deactive");
		}

		if (target.activeSelf) {
			return;
		}

		if (!IsInvoking ("Active")) {
			Invoke ("Active",activeDelay);
		}
	}
	
	void InvokeDeactive(){
		if (!target.activeSelf) {
			return;
		}
		
		if (!IsInvoking ("Deactive")) {
			Invoke ("Deactive",deactiveDelay);
		}
	}

	void Active(){
		if (IsInvoking ("Deactive")) {
			CancelInvoke("Deactive");
		}

		target.SetActive (true);

		inverseObjects.ForEach ( (o) =>{
			o.SetActive(false);
		});
	}

	void Deactive(){
		if (IsInvoking ("Active")) {
			CancelInvoke("Active");
		}

		target.SetActive (false);

		inverseObjects.ForEach ( (o) =>{
			o.SetActive(true);
		});
	}
}
