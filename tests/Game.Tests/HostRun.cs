using System;
using System.Diagnostics;
using System.IO;

/// <summary>
/// Runs the start (host/) as a player would: the given lines on standard input, in a save folder
/// of its own; returns what it printed.
/// </summary>
public static class HostRun
{
	public static string RunIn(string saves, params string[] lines)
	{
		string root = Path.GetDirectoryName(CoreRulesTests.AssetsPath());
		var info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Host.dll") + "\" --dev --saves \"" + saves + "\"")
		{
			WorkingDirectory = root,
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
		};
		using (var process = Process.Start(info))
		{
			var error = process.StandardError.ReadToEndAsync();
			byte[] input = System.Text.Encoding.UTF8.GetBytes(string.Join("\n", lines) + "\n");
			process.StandardInput.BaseStream.Write(input, 0, input.Length);
			process.StandardInput.Close();
			string output = process.StandardOutput.ReadToEnd();
			process.WaitForExit();

			return output + error.Result;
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
}
