/*
 * Equips the item at itemIndex through ItemEquipment, both in Start and whenever a UI reply
 * arrives.
 */
using UnityEngine;

using Rewired;

public class EventCommandEquipItem : EventCommand {
	
	public int 				itemIndex;
	public GameObject 		player;

	public EventCommandEquipItem(int itemIndex, GameObject player) {
		this.itemIndex 	= itemIndex;
		this.player 	= player;
	}
	
	public override void Start() {
		isEnded = true;
		TakeItem();
	}
	
	public override void Update() {
	}
	
	/// <summary>
	/// A reply from the UI equips the same index again.
	/// </summary>
	public override void SendMessage() {
		TakeItem();
	}
	
	public void DropItem() {

	}
	
	public void TakeItem() {
		Singleton<ItemEquipment>.instance.SetEquipment(itemIndex);
	}
}
