// The scene's developer mode (--dev, see Scene.cs): the developer console joined to the game's
// command manager, the scene's alias, the events' state labels, the enemies' behaviour labels,
// and what the tk2d widgets of the variables view did on a click, answering the game's input
// instead (no mouse here).
using UnityEngine;

static partial class Scene
{
	static void BuildDeveloper(CommandManager commands, EventManager eventManager, ControllerManager controllerManager)
	{
		Make<Console>("Console", root);

		// The scene's alias, and the command manager's output: nothing in the game takes its
		// commands, so the scene logs each one as the manager hands it on (name, arguments).
		commands.alias["debug"] = new CommandAliase { commands = new[] { "state on", "switch 0 on" } };
		commands.OnCommand += (name, args) => Debug.Log("command " + name + " " + string.Join(" ", args));

		// Each event shows its id, name and page while the event manager displays states, as it
		// does in developer mode.
		eventManager.isDisplayState = true;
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
}

// The console's way to the game's command manager.
static class DeveloperCommands
{
	[ConsoleCommand("Hands a command line to the game's command manager", ConsoleCommandCategory.General)]
	static void Command(string line)
	{
		CommandManager.instance.Command(line);
	}

	[ConsoleCommand("Runs the command lines of an alias of the game's command manager", ConsoleCommandCategory.General)]
	static void Alias(string name)
	{
		CommandManager.instance.Alias(name);
	}
}
