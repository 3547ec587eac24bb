using System;

namespace MazeHost
{
	/// <summary>The start: dotnet run --project host -- [--lang en|ja] [--screen 1080x1920] [--dpi 480] [--prefs FILE], then typed commands.</summary>
	public static class Program
	{
		public static void Main(string[] args)
		{
			Game game = new Game(args, Console.Out);
			string line;
			while (!game.HasQuit && (line = Console.ReadLine()) != null) game.Command(line);
		}
	}
}
