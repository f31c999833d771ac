using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Developer mode: the developer console, the game's command manager and its
/// aliases, the variables view.</summary>
public class ConsoleTests
{
	[Fact]
	public void ConsoleCommandsAliasesAndTheVariablesViewWorkFromTheStart()
	{
		var lines = new List<string> { "console SystemInfo", "console FPS", "wait 1", "screen", "press Use", "wait 10", "type Hero", "press Use", "wait 3s", "press Use", "wait 10", "press Use", "wait 30",
			"console Command gold 1000", "console Alias debug", "press Menu", "wait 10" };
		// Down to the last entry of the main menu, the variables view; its cursor starts on switch 0.
		for (int i = 0; i < 7; i++) lines.AddRange(new[] { "axis Move Vertical -1", "axis Move Vertical 0" });
		lines.AddRange(new[] { "press Use", "wait 10", "press Use", "wait 2", "screen" });

		string output = HostRun.Run(lines.ToArray());

		Assert.Contains("Data Path: " + CoreRulesTests.AssetsPath(), output);
		// The FPS window's first reading is the frame's own time (1/60 s), not a tenth of it.
		Assert.Contains("\"16.7 ms (60 fps)\"", output.Substring(0, output.IndexOf("> press Use")));
		// What the command manager handed on, the alias's lines in order.
		Assert.Contains("command gold 1000\n", output);
		Assert.Contains("command state on\ncommand switch 0 on\n", output);
		// Switch 0 turned by the Use action on its row.
		Assert.Contains("UIManager/UIVariables: > 0 (on) | 1 (off) | 2 (off) | 3 (off)", output);
	}

	[Fact]
	public void AnAliasSendsItsLinesInOrderSplitOnSingleSpacesAndAnUnknownOneNothing()
	{
		Engine.Reset();
		CommandManager commands = new GameObject("CommandManager").AddComponent<CommandManager>();
		commands.alias = new Dictionary<string, CommandAliase> { { "setup", new CommandAliase { commands = new[] { "gold 5", "switch 1  on", "state" } } } };
		var received = new List<string>();
		commands.OnCommand += (name, args) => received.Add(name + "(" + string.Join(",", args) + ")");

		commands.Alias("setup");
		commands.Alias("none");

		Assert.Equal(new[] { "gold(5)", "switch(1,,on)", "state()" }, received);
	}
}
