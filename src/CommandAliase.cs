using UnityEngine;

/// <summary>
/// A name for a list of command lines: Command sends each line in order to the CommandManager, as if
/// it were typed.
/// </summary>
[System.Serializable]
public class CommandAliase
{
	public string[] commands;

	public void Command()
	{
		foreach (string command in commands)
		{
			Singleton<CommandManager>.instance.Command(command);
		}
	}
}
