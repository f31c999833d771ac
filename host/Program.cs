// The start: does Unity's part and no more. Points the data and save folders, builds the scene
// (Scene.cs), then runs the frame loop on commands read from standard input, one a line (README):
//   key/hold/release NAME             a Unity KeyCode pressed for one frame, held, released
//   press/hold/release ACTION         a Rewired action of player 0 ("Use", "Menu", ...)
//   axis ACTION VALUE                 a Rewired axis ("Move Horizontal", "Move Vertical"), kept
//   type TEXT                         text typed into the input field shown now (the name entry)
//   wait N / wait Ns                  N frames of 1/60 s / N seconds of game time
//   screen                            what would be drawn now (ScreenView.cs)
//   console LINE                      a line typed into the developer console
// End of input quits. Each input command runs at least one frame so that it takes effect.
using System;
using System.IO;
using System.Linq;
using Rewired;
using UnityEngine;

static class Program
{
	const float FrameTime = 1f / 60f;

	static int Main(string[] args)
	{
		string root = FindRepoRoot();
		Application.dataPath = Path.Combine(root, "Assets");
		// --saves DIR: another save folder (the tests give each run its own).
		int saves = Array.IndexOf(args, "--saves");
		Application.persistentDataPath = saves >= 0 ? Path.GetFullPath(args[saves + 1]) : Path.Combine(root, "saves");
		Directory.CreateDirectory(Application.persistentDataPath);

		// --seed N: the random numbers start from N, for repeatable runs (the tests give one).
		int seed = Array.IndexOf(args, "--seed");
		if (seed >= 0) UnityEngine.Random.InitState(int.Parse(args[seed + 1]));
		// --dev: the scene's developer mode (the command manager, the variables view).
		Scene.developerMode = args.Contains("--dev");
		Scene.Build();
		// The scene's start (what the title logo hands over to): title music and the title menu.
		Singleton<GameManager>.instance.StartApp();
		// Half a second on the title, so that its menu takes input (menus wait 0.1 s after opening).
		Frames(30);

		string line;
		while (!Engine.hasQuit && (line = System.Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			System.Console.WriteLine("> " + line);
			try
			{
				Run(line);
			}
			catch (Exception e)
			{
				System.Console.WriteLine("error: " + e.Message);
			}
		}
		if (!Engine.hasQuit)
		{
			// End of input: quit as the player would (OnApplicationQuit saves the system data).
			Application.Quit();
			Engine.Step(FrameTime);
		}
		System.Console.WriteLine("quit");
		return 0;
	}

	// The folder holding Assets/: the current folder or one above it, else the one above the
	// host's build output (host/bin/...).
	static string FindRepoRoot()
	{
		foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
		{
			for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
			{
				if (Directory.Exists(Path.Combine(d.FullName, "Assets")) && Directory.Exists(Path.Combine(d.FullName, "host"))) return d.FullName;
			}
		}
		return Directory.GetCurrentDirectory();
	}

	static void Run(string line)
	{
		int space = line.IndexOf(' ');
		string command = space < 0 ? line : line.Substring(0, space);
		string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
		Player player = ReInput.players.GetPlayer(0);
		switch (command)
		{
			case "key":
			case "hold":
			case "release":
				KeyCode key;
				if (Enum.TryParse(rest, true, out key) && (command == "key" || !IsAction(rest)))
				{
					if (command == "key") Input.PressKey(key);
					else Input.SetKey(key, command == "hold");
					System.Console.WriteLine("key " + key + (command == "key" ? " pressed" : command == "hold" ? " held" : " released"));
				}
				else if (command == "key")
				{
					throw new ArgumentException("no KeyCode " + rest);
				}
				else
				{
					player.SetButton(rest, command == "hold");
					System.Console.WriteLine("action " + rest + (command == "hold" ? " held" : " released"));
				}
				Frames(1);
				break;
			case "press":
				player.PressButton(rest);
				System.Console.WriteLine("action " + rest + " pressed");
				Frames(1);
				break;
			case "axis":
				int cut = rest.LastIndexOf(' ');
				string action = rest.Substring(0, cut).Trim();
				float value = float.Parse(rest.Substring(cut + 1), System.Globalization.CultureInfo.InvariantCulture);
				player.SetAxis(action, value);
				System.Console.WriteLine("axis " + action + " set to " + Mathf.Clamp(value, -1f, 1f));
				Frames(1);
				break;
			case "type":
				UnityEngine.UI.InputField field = Engine.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<UnityEngine.UI.InputField>()).FirstOrDefault(f => f != null);
				if (field == null) throw new InvalidOperationException("no input field shown");
				// Focused while typing, as a player clicking into the field, then left.
				field.isFocused = true;
				Frames(1);
				field.text = rest;
				field.isFocused = false;
				System.Console.WriteLine("typed \"" + rest + "\" into " + field.name);
				Frames(1);
				break;
			case "wait":
				Wait(rest);
				break;
			case "screen":
				ScreenView.Print();
				break;
			case "console":
				global::Console console = global::Console.Instance;
				// The player opens the console to type into it (the Close command hides it again).
				global::Console.Visible = true;
				int before = console.output.Count;
				console.Execute(rest);
				// The console prints its own output lines; a frame lets the command take effect.
				Frames(1);
				System.Console.WriteLine(console.output.Count < before ? "console: output cleared" : "console: " + (console.output.Count - before) + " line(s) of output");
				break;
			default:
				throw new ArgumentException("unknown command " + command + " (key, hold, release, press, axis, type, wait, screen, console)");
		}
	}

	// "hold"/"release" name a KeyCode unless the name is a Rewired action of the game.
	static bool IsAction(string name)
	{
		return Scene.actions.Contains(name);
	}

	static void Wait(string rest)
	{
		if (rest.EndsWith("s"))
		{
			float seconds = float.Parse(rest.TrimEnd('s'), System.Globalization.CultureInfo.InvariantCulture);
			float target = Time.time + seconds;
			int frames = 0;
			// Game time stands while Time.timeScale is 0 (pause): give up after ten times the frames.
			int limit = Mathf.CeilToInt(seconds / FrameTime) * 10 + 1;
			while (Time.time + 1e-5f < target && frames < limit && !Engine.hasQuit)
			{
				Engine.Step(FrameTime);
				frames++;
			}
			System.Console.WriteLine("waited " + frames + " frames, time " + Time.time.ToString("0.00") + " s" + (frames >= limit ? " (game time stood still)" : ""));
		}
		else
		{
			int n = int.Parse(rest);
			Frames(n);
			System.Console.WriteLine("waited " + n + " frames, time " + Time.time.ToString("0.00") + " s");
		}
	}

	static void Frames(int n)
	{
		for (int i = 0; i < n && !Engine.hasQuit; i++) Engine.Step(FrameTime);
	}
}
