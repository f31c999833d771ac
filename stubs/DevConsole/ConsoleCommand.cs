// Stand-in for the developer console's ConsoleCommand: a registered static method. It is typed
// by its full name ("Class.Method") or its short name (the method's name; empty when another
// command took that name first).
using System.Reflection;
using System.Text;

public class ConsoleCommand
{
	public readonly MethodInfo method;
	public readonly string description;

	public ConsoleCommand(MethodInfo method, string description, ConsoleCommandCategory category, string shortCommand)
	{
		this.method = method;
		this.description = description;
		Category = category;
		FullCommand = method.DeclaringType.Name + "." + method.Name;
		ShortCommand = shortCommand;
	}

	public ConsoleCommandCategory Category { get; private set; }
	public string FullCommand { get; private set; }
	public string ShortCommand { get; private set; }

	// The command as typed with its parameters, and its description, e.g.
	// "Log <string Text> : Prints out ...".
	public string GetDefaultHelpCommand(string command)
	{
		StringBuilder sb = new StringBuilder(command);
		foreach (ParameterInfo parameter in method.GetParameters())
		{
			sb.AppendFormat(" <{0} {1}>", parameter.ParameterType.Name, parameter.Name);
		}
		sb.Append(" : ").Append(description);
		return sb.ToString();
	}
}
