// Stand-in for the developer console (Console): the in-game console. It registers every static
// method marked [ConsoleCommand] in the loaded assemblies, runs typed lines (Execute: the command
// and its arguments, converted to the method's parameter types, the last string parameter
// taking the rest of the line), keeps the output (each line also printed to standard output, and
// while ForwardUnityConsole is set every Debug log message), shows its last lines while Visible,
// and keeps the watch windows, updated and drawn each frame. It is a scene object, made on first
// use of Instance when the scene has none.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

public class Console : MonoBehaviour
{
	static Console instance;
	// How many lines of output the open console shows.
	const int ShownLines = 8;
	static bool forwardUnityConsole;

	public static bool Visible { get; set; }

	public Dictionary<string, ConsoleCommand> commandDic = new Dictionary<string, ConsoleCommand>(StringComparer.OrdinalIgnoreCase);
	public readonly List<string> output = new List<string>();
	public readonly List<ConsoleWatchWindow> windows = new List<ConsoleWatchWindow>();

	static Console()
	{
		ForwardUnityConsole = true;
	}

	public static Console Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new GameObject("Console").AddComponent<Console>();
			}
			return instance;
		}
	}

	public static bool ForwardUnityConsole
	{
		get { return forwardUnityConsole; }
		set
		{
			if (value == forwardUnityConsole)
			{
				return;
			}
			forwardUnityConsole = value;
			if (value)
			{
				Application.logMessageReceived += HandleLog;
			}
			else
			{
				Application.logMessageReceived -= HandleLog;
			}
		}
	}

	static void HandleLog(string condition, string stackTrace, LogType type)
	{
		if (instance != null)
		{
			instance.output.Add(type == LogType.Log ? condition : type + ": " + condition);
		}
	}

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
		RegisterCommands();
	}

	void RegisterCommands()
	{
		Assembly own = typeof(ConsoleCommandAttribute).Assembly;
		foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
		{
			// Only an assembly built against the console can hold commands (and the others' own
			// attributes need not load).
			if (assembly != own && !Array.Exists(assembly.GetReferencedAssemblies(), a => a.Name == own.GetName().Name))
			{
				continue;
			}
			Type[] types;
			try
			{
				types = assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				types = Array.FindAll(e.Types, t => t != null);
			}
			foreach (Type type in types)
			{
				foreach (MethodInfo method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					ConsoleCommandAttribute attribute = method.GetCustomAttribute<ConsoleCommandAttribute>();
					if (attribute == null)
					{
						continue;
					}
					string shortCommand = commandDic.ContainsKey(method.Name) ? string.Empty : method.Name;
					ConsoleCommand command = new ConsoleCommand(method, attribute.description, attribute.category, shortCommand);
					commandDic[command.FullCommand] = command;
					if (shortCommand != string.Empty)
					{
						commandDic[shortCommand] = command;
					}
				}
			}
		}
	}

	public void ClearOutput()
	{
		output.Clear();
	}

	public void AddWindow(ConsoleWatchWindow window)
	{
		windows.Add(window);
	}

	// Adds a line to the output and prints it.
	public void Log(string text)
	{
		output.Add(text);
		System.Console.WriteLine(text);
	}

	// Runs a typed line: "Command arg1 arg2 ...", an argument with spaces in double quotes.
	public void Execute(string line)
	{
		Log("> " + line);
		List<string> words = Split(line);
		if (words.Count == 0)
		{
			return;
		}
		ConsoleCommand command;
		if (!commandDic.TryGetValue(words[0], out command))
		{
			Log("Unknown command: " + words[0]);
			return;
		}
		ParameterInfo[] parameters = command.method.GetParameters();
		List<string> arguments = words.GetRange(1, words.Count - 1);
		if (parameters.Length > 0 && arguments.Count > parameters.Length && parameters[parameters.Length - 1].ParameterType == typeof(string))
		{
			string rest = string.Join(" ", arguments.GetRange(parameters.Length - 1, arguments.Count - parameters.Length + 1));
			arguments.RemoveRange(parameters.Length - 1, arguments.Count - parameters.Length + 1);
			arguments.Add(rest);
		}
		if (arguments.Count > parameters.Length)
		{
			Log("Too many arguments: " + command.GetDefaultHelpCommand(words[0]));
			return;
		}
		object[] values = new object[parameters.Length];
		for (int i = 0; i < parameters.Length; i++)
		{
			if (i >= arguments.Count)
			{
				if (!parameters[i].HasDefaultValue)
				{
					Log("Missing arguments: " + command.GetDefaultHelpCommand(words[0]));
					return;
				}
				values[i] = parameters[i].DefaultValue;
				continue;
			}
			try
			{
				values[i] = Convert(arguments[i], parameters[i].ParameterType);
			}
			catch (Exception)
			{
				Log("Argument " + parameters[i].Name + ": \"" + arguments[i] + "\" is not a " + parameters[i].ParameterType.Name);
				return;
			}
		}
		object result;
		try
		{
			result = command.method.Invoke(null, values);
		}
		catch (TargetInvocationException e)
		{
			Exception cause = e.InnerException ?? e;
			Log(cause.GetType().Name + ": " + cause.Message);
			return;
		}
		if (command.method.ReturnType != typeof(void))
		{
			Log(result == null ? "null" : result.ToString());
		}
	}

	static object Convert(string text, Type type)
	{
		if (type == typeof(string))
		{
			return text;
		}
		if (type.IsEnum)
		{
			return Enum.Parse(type, text, true);
		}
		if (type == typeof(bool))
		{
			if (text == "1")
			{
				return true;
			}
			if (text == "0")
			{
				return false;
			}
			return bool.Parse(text);
		}
		return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}

	static List<string> Split(string line)
	{
		List<string> words = new List<string>();
		StringBuilder word = new StringBuilder();
		bool quoted = false;
		bool any = false;
		foreach (char c in line)
		{
			if (c == '"')
			{
				quoted = !quoted;
				any = true;
			}
			else if (c == ' ' && !quoted)
			{
				if (any)
				{
					words.Add(word.ToString());
				}
				word.Clear();
				any = false;
			}
			else
			{
				word.Append(c);
				any = true;
			}
		}
		if (any)
		{
			words.Add(word.ToString());
		}
		return words;
	}

	void Update()
	{
		foreach (ConsoleWatchWindow window in windows.ToArray())
		{
			window.OnUpdate();
		}
	}

	// While open the console shows its last lines of output; the watch windows are always shown.
	void OnGUI()
	{
		if (Visible)
		{
			string[] lines = string.Join("\n", output).Split('\n');
			int shown = Math.Min(lines.Length, ShownLines);
			GUI.Label(new Rect(0, 0, Screen.width, Screen.height / 2), string.Join("\n", lines, lines.Length - shown, shown));
		}
		for (int i = 0; i < windows.Count; i++)
		{
			windows[i].Draw(i);
		}
	}
}
