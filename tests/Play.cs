// Runs the start (the host program) with a fresh data folder, types commands into it and returns what it printed.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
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
			Environment = { ["SERVER_MAP"] = Server.Map },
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

	// A data folder as earlier runs left it: saved PlayerPrefs ("key = 1", "key = \"text\"").
	public static string Saved(params string[] prefs)
	{
		string data = NewDataFolder();
		File.WriteAllLines(Path.Combine(data, "PlayerPrefs.txt"), prefs.Select(p => p.Split(" = "))
			.Select(p => p[0] + (p[1].StartsWith("\"") ? "\tstring\t" + p[1].Trim('"') : "\tint\t" + p[1])));
		return data;
	}

	// What each `screen` showed (with the logs up to the next one), in order.
	public static string[] Screens(string output)
	{
		return output.Split("scene: ").Skip(1).ToArray();
	}

	public static string Run(params string[] commands)
	{
		return RunIn(null, commands);
	}
}

// The stand-in servers (stubs/Servers) on a free port of this machine, and the setting that points the game at them
// (while no server runs, the game's requests go to a port where nothing listens: the server is down).
public sealed class Server : IDisposable
{
	static int port = FreePort();
	readonly Process process;

	public static string Map
	{
		get { return string.Join(",", new[] { "203.0.113.10:8090", "tournaments.example:8080", "downloads.example", "tickets.example" }.Select(h => h + "=127.0.0.1:" + port)); }
	}

	public Server(string dataFolder = null)
	{
		port = FreePort();
		string dll = Path.Combine(AppContext.BaseDirectory, "Servers.dll");
		process = Process.Start(new ProcessStartInfo("dotnet", "\"" + dll + "\" " + port + (dataFolder == null ? "" : " \"" + dataFolder + "\"")) { RedirectStandardOutput = true, UseShellExecute = false });
		process.StandardOutput.ReadLine();
	}

	static int FreePort()
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int p = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return p;
	}

	public void Dispose()
	{
		process.Kill();
		process.WaitForExit();
		port = FreePort();
	}
}
