using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>
/// Runs the start (host/) as a player would: the given lines on standard input, in a save folder
/// of its own; returns what it printed. Or builds the start's scene in this process for a test.
/// </summary>
public static class HostRun
{
	public static string RunIn(string saves, params string[] lines)
	{
		string root = Path.GetDirectoryName(CoreRulesTests.AssetsPath());
		var info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Host.dll") + "\" --dev --seed 1 --saves \"" + saves + "\"")
		{
			WorkingDirectory = root,
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
		};
		using (var process = Process.Start(info))
		{
			Task<string> output = process.StandardOutput.ReadToEndAsync();
			Task<string> error = process.StandardError.ReadToEndAsync();
			byte[] input = System.Text.Encoding.UTF8.GetBytes(string.Join("\n", lines) + "\n");
			process.StandardInput.BaseStream.Write(input, 0, input.Length);
			process.StandardInput.Close();
			if (!process.WaitForExit(120000))
			{
				process.Kill(true);
				process.WaitForExit();
				Assert.Fail("The start ran over 120 s and was stopped; it printed:\n" + output.Result + error.Result);
			}

			return output.Result + error.Result;
		}
	}

	public static string Run(params string[] lines)
	{
		string saves = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		try
		{
			return RunIn(saves, lines);
		}
		finally
		{
			if (Directory.Exists(saves)) Directory.Delete(saves, true);
		}
	}

	// The start's scene built in this process over a save folder of its own, half a second on the
	// title, New Game chosen, the name typed and entered as a player does, and three seconds on
	// the first map (the intro's message still open); then the test, and all dropped.
	public static void InNewGame(Action test)
	{
		string saves = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		try
		{
			Engine.Reset();
			Application.dataPath = CoreRulesTests.AssetsPath();
			Application.persistentDataPath = saves;
			Directory.CreateDirectory(saves);
			Assembly.Load("Host").GetType("Scene").GetMethod("Build", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, null);
			GameManager.instance.StartApp();
			Frames(30);
			Rewired.Player player = Rewired.ReInput.players.GetPlayer(0);
			player.PressButton("Use");
			Frames(10);
			UnityEngine.UI.InputField field = UnityEngine.Object.FindObjectOfType<UnityEngine.UI.InputField>();
			field.isFocused = true;
			Frames(1);
			field.text = "Hero";
			field.isFocused = false;
			Frames(1);
			player.PressButton("Use");
			Frames(180);
			test();
		}
		finally
		{
			Engine.Reset();
			if (Directory.Exists(saves)) Directory.Delete(saves, true);
		}
	}

	public static void Frames(int n)
	{
		for (int i = 0; i < n; i++) Engine.Step(1f / 60f);
	}
}
