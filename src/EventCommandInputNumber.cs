/*
 * Asks the player for a number through the input window and stores it in an int variable.
 */
using UnityEngine;

public class EventCommandInputNumber : EventCommand {

	public int variableIndex; // 変数
	public int digits; // 桁数
	public bool global	= false;

	public EventCommandInputNumber() {
	}

	/// <summary>
	/// Callback from the input window. It writes the number, ends the command and closes the
	/// message window.
	/// </summary>
	private void InputNumber(UIInputNumbers inputNumbers) {
		Variables variables = null;
		int value = inputNumbers.number;
		if (this.global == true) {
			variables = GameManager.instance.gameData.globalVariables;
		} else {
			variables = this.eventObject.localVariables;
		}
		variables.SetIntVariable(this.variableIndex, value);

		this.isEnded = true;

		UIMessageWindowController.instance.CloseMessage();
	}

	public override void SetCommandData(EventCommandData data) {
		this.data = data;
		
		this.variableIndex	= (int)data.intParameters[0];
		this.digits 		= (int)data.intParameters[1];

		this.global = data.global;
	}
	
	public override void Start() {
		UIMessageWindowController.ShowInputNumberWindow(this.InputNumber);
		// Stays unfinished until InputNumber is called.
		this.isEnded = false;
	}
	
	public override void Update() {}
}
