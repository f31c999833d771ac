/*
 * Turns space-separated text into a command name plus arguments and raises OnCommand. Error logs
 * to the Unity console when debugLog is set and raises OnErorr. Alias runs a stored command by its
 * key.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Rewired;
public class CommandManager : Singleton<CommandManager>
{

	public Dictionary<string,CommandAliase> alias;

	public bool debugLog = false;

	public event Action<string,string[]> OnCommand;
	public event Action<string> OnErorr;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void Error(string message)
	{
		if(debugLog)
		{
			Debug.LogError(message);
		}
		
		if(OnErorr != null)
		{
			OnErorr(message);
		}
	}

	public void Command(string command)
	{
		string[] commandSplit = command.Split(' ');
		string cmdName = commandSplit[0];
		// For "spawn 3 red", cmdName is "spawn" and value holds "3" and "red"; doubled spaces
		// yield empty arguments.
		string[] value = new string[commandSplit.Length-1];
		Array.Copy(commandSplit, 1, value, 0, value.Length);

		if(OnCommand != null)
		{
			OnCommand(cmdName, value);
		}

	}

	public void Alias(string aliaseName)
	{
		// Unknown alias names are ignored without an error.
		if(alias.ContainsKey(aliaseName))
		{
			alias[aliaseName].Command();
		}
	}
}
