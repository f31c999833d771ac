/*
 * Shows or hides a joystick object, with inverseObjects always set the opposite way. While
 * isVisible is false the joystick is forced off every frame. Otherwise an open menu shows it, a
 * running event or map change hides it, and any other state shows it. Showing and hiding go
 * through delayed Invoke calls, and each one cancels the pending opposite call, so brief flips do
 * not make it flicker.
 */
using UnityEngine;
using System.Collections.Generic;

public class HideJoyStick : MonoBehaviour {
	public GameObject target;
	public List<GameObject> inverseObjects;
	public float activeDelay = 0.15f;
	public float deactiveDelay = 0.15f;
	public bool isVisible = true;
	public GameObject menu;

	/// <summary>
	/// Hides at once and restores visibility after time seconds, replacing any earlier timed
	/// restore.
	/// </summary>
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

		if (menu.activeSelf) {
			InvokeActive();
			return;
		}

		if (EventManager.isRunEvent || Singleton<GameManager>.instance.isChangingMap) {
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
