// Runs the start (the host program) with a fresh data folder, types commands into it and returns what it printed.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	public static string NewDataFolder()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	// Types the commands into a host started on the data folder (a new one when none is given); returns its output.
	public static string RunIn(string data, params string[] commands)
	{
		ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + typeof(HostProgram).Assembly.Location + "\" --data \"" + (data ?? NewDataFolder()) + "\"")
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			UseShellExecute = false,
		};
		using (Process p = Process.Start(start))
		{
			foreach (string c in commands)
				p.StandardInput.WriteLine(c);
			p.StandardInput.Close();
			string output = p.StandardOutput.ReadToEnd();
			string errors = p.StandardError.ReadToEnd();
			p.WaitForExit();
			return output + errors;
		}
	}

	public static string Run(params string[] commands)
	{
		return RunIn(null, commands);
	}
}
