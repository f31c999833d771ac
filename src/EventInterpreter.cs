using System.Collections.Generic;

/// <summary>
/// Runs the command list of an event page, or of a common event, one command at a time: each
/// command is started and then updated every frame until it has ended, so commands that end at
/// once all run in the same frame. Branch commands (conditional branch, choices, battle) write
/// their result into branch under their indent, and the branch heads after them skip the
/// commands indented below them when the result is not theirs.
/// </summary>
public class EventInterpreter {
	public List<EventCommandData> list; //実行中の命令
	public int index; //実行中の命令の位置
	public int indent; //実行中の命令のインデント
	public Dictionary<int, int> branch = new Dictionary<int, int>(); //インデント毎の分岐結果

	private EventObject eventObject;
	private EventCommand command;
	private bool isAnswered; //選択肢が選ばれた
	private bool isCommonEvent;
	private EventInterpreter commonEventInterpreter; //実行中の共通イベント
	private List<EventCommand> parallelCommands = new List<EventCommand>(); //完了を待たない移動ルート

	public bool isRunning {
		get { return list != null; }
	}

	public void StartEvent(List<EventCommandData> list, EventObject eventObject) {
		this.list = list != null ? list : new List<EventCommandData>();
		this.eventObject = eventObject;
		index = 0;
		indent = 0;
		command = null;
		commonEventInterpreter = null;
		branch.Clear();
	}

	public void Update() {
		parallelCommands.ForEach((EventCommand c) => c.Update());
		parallelCommands.RemoveAll((EventCommand c) => c.isEnded);

		while(isRunning) {
			if(commonEventInterpreter != null) {
				commonEventInterpreter.Update();
				if(commonEventInterpreter.isRunning) return;
				commonEventInterpreter = null;
				index++;
			}
			if(command != null) {
				if(!command.isEnded && !isAnswered) {
					command.Update();
					if(!command.isEnded) return;
				}
				command = null;
				index++;
				// Switches, variables and items may have changed the pages.
				EventManager.instance.RefreshEvents();
			}
			if(index >= list.Count) {
				End();
				return;
			}
			Execute(list[index]);
		}
	}

	private void Execute(EventCommandData data) {
		indent = data.indent;
		isAnswered = false;

		if(data.code == "117") { //共通イベント (1から)
			commonEventInterpreter = new EventInterpreter();
			commonEventInterpreter.isCommonEvent = true;
			commonEventInterpreter.StartEvent(EventManager.instance.commonEvent[data.intParameters[0] - 1].list, eventObject);
			return;
		}

		EventCommand command = EventManager.instance.eventFactory.CreateEventCommand(data);
		if(command == null) {
			index++;
			return;
		}
		command.eventObject = eventObject;
		command.eventInterpreter = this;
		command.indent = data.indent;
		command.SetCommandData(data);
		// The result of a choice or a battle is added when it comes.
		if(data.code == "102" || data.code == "301") branch.Remove(indent);
		command.Start();

		switch(data.code) {
		case "111":
			bool result = ((EventCommandConditionalBranch)command).conditions.TrueForAll((EventCondition c) => c.CheckCondition(eventObject));
			branch[indent] = result ? 1 : 0;
			if(!result) Skip();
			break;
		case "411":
			if(IsBranch(1)) Skip();
			break;
		case "402":
			if(!IsBranch(data.intParameters[0])) Skip();
			break;
		case "403":
			if(!IsBranch(-1)) Skip();
			break;
		case "601":
		case "602":
		case "603":
			if(!IsBranch(int.Parse(data.code) - 601)) Skip();
			break;
		case "404":
		case "412":
		case "604":
			branch.Remove(indent);
			break;
		case "119":
			string labelName = ((EventCommandJumpToLabel)command).labelName;
			int label = list.FindIndex((EventCommandData c) => c.code == "118" && c.stringParameters[0] == labelName);
			if(label >= 0) index = label;
			break;
		case "205":
			// Without wait the route goes on beside the following commands.
			if(!data.move_route.wait && !command.isEnded) {
				parallelCommands.Add(command);
				index++;
				return;
			}
			break;
		}
		this.command = command;
	}

	private bool IsBranch(int value) {
		return branch.ContainsKey(indent) && branch[indent] == value;
	}

	//インデントが深い命令を飛ばす
	private void Skip() {
		while(index + 1 < list.Count && list[index + 1].indent > indent) {
			index++;
		}
	}

	private void End() {
		EventObject eventObject = this.eventObject;
		list = null;
		command = null;
		this.eventObject = null;
		if(isCommonEvent) return;

		if(eventObject != null) eventObject.EndEvent();
		EventManager.instance.RefreshEvents();
		AutorunEvent();
	}

	//実行を止める
	public void Quit() {
		EventObject eventObject = this.eventObject;
		list = null;
		command = null;
		commonEventInterpreter = null;
		this.eventObject = null;
		parallelCommands.Clear();
		branch.Clear();
		if(eventObject != null) eventObject.EndEvent();
	}

	public void AutorunEvent() {
		if(isRunning) return;
		EventManager.instance.currentEventObjectList.AutorunEvent();
	}

	//UIからの返事 (メッセージ送り)
	public void SendMessage() {
		if(commonEventInterpreter != null) {
			commonEventInterpreter.SendMessage();
			return;
		}
		if(command != null) command.SendMessage();
	}

	/// <summary>
	/// The chosen choice (0 for the first, -1 for cancel) ends the choices and picks the branch;
	/// other commands get the value.
	/// </summary>
	public void SendMessage(int value) {
		if(commonEventInterpreter != null) {
			commonEventInterpreter.SendMessage(value);
			return;
		}
		if(command == null) return;
		if(command is EventCommandShowChoices) {
			branch[indent] = value;
			isAnswered = true;
			return;
		}
		command.SendMessage(value);
	}

	/// <summary>
	/// operation 0 adds, any other subtracts; operandType 0 takes operand as it is, any other
	/// reads the variable at operand, global or of the map (the current map for -1).
	/// </summary>
	public static int OperateValue(int operation, int operandType, int operand, bool global, int mapID = -1) {
		int value = operand;
		if(operandType != 0) {
			value = GameManager.instance.gameData.GetVariables(global, mapID).intVariables[operand];
		}
		return operation == 0 ? value : -value;
	}
}
