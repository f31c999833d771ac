// The scene's developer mode (--dev, see Scene.cs): the developer console, the game's command
// manager behind it with the scene's aliases, the events' state labels, the enemies' behaviour
// labels, and what the tk2d widgets of the variables view did on a click, answering the game's
// input instead (no mouse here).
using System.Collections.Generic;
using UnityEngine;

static partial class Scene
{
	// The command lines that each alias of the command manager stands for.
	static readonly Dictionary<string, string[]> Aliases = new Dictionary<string, string[]>
	{
		{ "rich", new[] { "gold 1000" } },
		{ "debug", new[] { "state on", "switch 0 on", "item potion 5" } },
	};

	static readonly Dictionary<string, string> Usages = new Dictionary<string, string>
	{
		{ "gold", "gold AMOUNT" },
		{ "item", "item NAME COUNT" },
		{ "switch", "switch INDEX on|off" },
		{ "variable", "variable INDEX VALUE" },
		{ "state", "state on|off" },
	};

	static void BuildDeveloper(CommandManager commands, EventManager eventManager, ControllerManager controllerManager)
	{
		Make<Console>("Console", root);

		commands.debugLog = true;
		foreach (KeyValuePair<string, string[]> alias in Aliases)
			commands.alias[alias.Key] = new CommandAliase { commands = alias.Value };
		commands.OnCommand += RunCommand;

		// Each event shows its id, name and page while the event manager displays states.
		GameObject eventPrefab = eventManager.eventFactory.eventPrefab.gameObject;
		EventObjectStateView stateView = Add<EventObjectStateView>(eventPrefab);
		stateView.displayObject = Obj("State", eventPrefab.transform, false);
		stateView.eventText = Text("Text", stateView.displayObject.transform);

		// Each enemy shows the behaviour event it runs.
		foreach (SpawnObject prefab in spawnManager.prefabs)
		{
			BattleBehaviour behaviour = prefab.GetComponent<BattleBehaviour>();
			if (behaviour == null) continue;
			UIEnemyDebug enemyDebug = Make<UIEnemyDebug>("BehaviourText", prefab.transform);
			enemyDebug.battleBehaviour = behaviour;
			enemyDebug.uiText = Add<UnityEngine.UI.Text>(enemyDebug.gameObject);
		}

		// The variables view: a click on a row's toggle button flipped it before the row was used;
		// here using the row (the Use action) is that click. Its arrow buttons, left and right
		// here, step through the global and local sets.
		UIVariablesController variables = uiManager.GetMenu("UIVariables").GetComponent<UIVariablesController>();
		variables.menu.OnUseMenuItem += item =>
		{
			foreach (tk2dUIToggleButton toggle in item.GetComponentsInChildren<tk2dUIToggleButton>()) toggle.IsOn = !toggle.IsOn;
		};
		controllerManager.OnRight += () => { if (TakesInput(variables)) variables.NextVariables(); };
		controllerManager.OnLeft += () => { if (TakesInput(variables)) variables.PreviousVariables(); };
	}

	static bool TakesInput(UIVariablesController variables)
	{
		BasicMenuController controller = variables.GetComponent<BasicMenuController>();
		return variables.gameObject.activeInHierarchy && variables.menu.isEnabled && !controller.isActiveDelay;
	}

	// The game's developer commands as the command manager hands them over (name, arguments); a
	// wrong one is reported through the command manager's Error.
	static void RunCommand(string name, string[] args)
	{
		CommandManager commands = CommandManager.instance;
		Variables global = GameManager.instance.gameData.globalVariables;
		ItemInventory inventory = ItemManager.instance.itemInventory;
		int index, value;
		switch (name)
		{
			case "gold":
				if (args.Length != 1 || !int.TryParse(args[0], out value)) break;
				GameManager.OnChangeInfo(inventory.ChangeGold(value));
				return;
			case "item":
				if (args.Length != 2 || ItemManager.instance.GetItem(args[0]) == null || !int.TryParse(args[1], out value)) break;
				GameManager.OnChangeInfo(inventory.ChangeItem(args[0], value));
				return;
			case "switch":
				if (args.Length != 2 || !int.TryParse(args[0], out index) || (args[1] != "on" && args[1] != "off") || !global.IsDefinedSwitch(index)) break;
				global.SetSwitch(args[1] == "on", index);
				return;
			case "variable":
				if (args.Length != 2 || !int.TryParse(args[0], out index) || !int.TryParse(args[1], out value) || !global.IsDefinedValue(index)) break;
				global.SetVariables(value, index);
				return;
			case "state":
				if (args.Length != 1 || (args[0] != "on" && args[0] != "off")) break;
				EventManager.instance.isDisplayState = args[0] == "on";
				return;
			default:
				commands.Error("Unknown command: " + name + " (" + string.Join(", ", Usages.Keys) + ")");
				return;
		}
		commands.Error("Usage: " + Usages[name]);
	}
}

// The console's way to the game's command manager (developer mode only: the scene switches the
// manager off otherwise).
static class DeveloperCommands
{
	[ConsoleCommand("Runs a command line of the game (gold, item, switch, variable, state)", ConsoleCommandCategory.General)]
	static void Command(string line)
	{
		Manager().Command(line);
	}

	[ConsoleCommand("Runs the command lines of an alias of the game's commands", ConsoleCommandCategory.General)]
	static void Alias(string name)
	{
		CommandManager commands = Manager();
		if (!commands.alias.ContainsKey(name))
		{
			commands.Error("Unknown alias: " + name + " (" + string.Join(", ", commands.alias.Keys) + ")");
			return;
		}
		commands.Alias(name);
	}

	static CommandManager Manager()
	{
		CommandManager commands = CommandManager.instance;
		if (commands == null || !commands.gameObject.activeInHierarchy) throw new System.InvalidOperationException("the command manager runs in developer mode only");
		return commands;
	}
}
