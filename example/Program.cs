using System;

namespace Example
{
	/// <summary>
	/// The console host: starts the game at scene 0 and runs the commands typed on standard input,
	/// one a line, until the game quits or the input ends. --cheat and --debug set GameLogic's
	/// cheatOn and debugOn in the Game scene.
	/// </summary>
	public static class Program
	{
		public static void Main(string[] args)
		{
			var runner = new Runner(Array.IndexOf(args, "--cheat") >= 0, Array.IndexOf(args, "--debug") >= 0);
			Console.Write(runner.Report());
			string line;
			while (!runner.Quit && (line = Console.ReadLine()) != null)
				Console.Write(runner.Run(line));
		}
	}
}
