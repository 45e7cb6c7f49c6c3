// Stand-in for the Unity player's start: `dotnet run --project stubs/Player [-- --data DIR]` plays the
// game from the title. Commands come from standard input, one a line (see PlayerHost.cs); after each
// the text renderer's output is printed. Ends at `quit` or end of input. The data folder (the
// device's persistent data: PlayerPrefs, screenshots) is --data DIR, else $HOTEL_PLAYER_DATA, else
// ./player-data. The game's Debug lines go to player.log in that folder.
using System;
using System.IO;

static class Program
{
	static int Main(string[] args)
	{
		string data = Environment.GetEnvironmentVariable("HOTEL_PLAYER_DATA");
		for (int i = 0; i < args.Length; i++)
			if (args[i] == "--data" && i + 1 < args.Length)
				data = args[++i];
		if (string.IsNullOrEmpty(data))
			data = "player-data";
		data = Path.GetFullPath(data);

		Console.OutputEncoding = new System.Text.UTF8Encoding(false);
		Console.InputEncoding = new System.Text.UTF8Encoding(false);

		var player = new PlayerHost();
		Console.WriteLine(player.Start(data));
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line == "quit")
				break;
			if (line.Length == 0)
				continue;
			Console.WriteLine("> " + line);
			Console.WriteLine(player.Do(line));
		}
		player.Stop();
		return 0;
	}
}
