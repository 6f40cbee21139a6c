using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts Game.exe under Mono as a user would, types the commands, and reads what it printed.
/// Each instance has its own saved-progress file, so a second Run is a restart of the same player.
/// </summary>
public class GameRun : IDisposable
{
	public readonly string prefsFile = Path.GetTempFileName();
	public string Output { get; private set; }

	public GameRun()
	{
		File.Delete(prefsFile);
	}

	public string Run(string commands, string args = "")
	{
		string exe = typeof(Program).Assembly.Location;
		ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + exe + "\" " + args) {
			RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false
		};
		info.EnvironmentVariables["PLAYERPREFS_FILE"] = prefsFile;
		using (Process process = Process.Start(info)) {
			process.StandardInput.Write(commands.Replace("; ", "\n") + "\n");
			process.StandardInput.Close();
			Output = process.StandardOutput.ReadToEnd();
			process.WaitForExit();
		}
		return Output;
	}

	/// <summary>The first screen, then for each command its echo, what it printed and the screen after it.</summary>
	public string[][] Screens()
	{
		return Output.Replace("\r", "").Split(new[] { "\n> " }, StringSplitOptions.None).Select(s => s.Split('\n')).ToArray();
	}

	/// <summary>What the nth command with that text printed, and the screen after it.</summary>
	public string[] After(string command, int nth = 1)
	{
		return Screens().Where(s => s[0] == command).ElementAt(nth - 1);
	}

	/// <summary>The lines of the last screen printed.</summary>
	public string[] Screen()
	{
		return Screens().Last();
	}

	public void Dispose()
	{
		File.Delete(prefsFile);
	}
}
