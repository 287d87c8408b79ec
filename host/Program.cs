// The start: loads scene 0 and runs frames, reading one command a line from stdin (see Game.cs).
// Options: --data <folder> (where the game keeps PlayerPrefs and its files; a new folder starts fresh).
using System;
using System.IO;
using System.Linq;

public static class HostProgram
{
	public static int Main(string[] args)
	{
		string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "game");
		for (int i = 0; i + 1 < args.Length; i++)
			if (args[i] == "--data")
				data = Path.GetFullPath(args[i + 1]);
		Game game = new Game(data, Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Table"), "*.txt").OrderBy(f => f, StringComparer.Ordinal).ToArray());
		game.Start();
		string line;
		while (!game.Quit && (line = Console.ReadLine()) != null)
			game.Do(line);
		if (!game.Quit)
			game.Do("quit");
		return 0;
	}
}
