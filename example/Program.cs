// The start: plays the engine's part (the scene table in Scenes.cs, frames, input) and runs the game.
// Reads one command a line on standard input: "tap NAME", "back", "wait SECONDS", "drag X Y DX DY" (a finger
// pressed at screen pixel X, Y from the bottom left and moved by DX, DY: the map's drag; by 0 0 it holds the finger
// there); after each it echoes the command and prints the scene's name, the texts now shown and any URL opened. At
// the end of input it stops.
using System;
using System.Globalization;

public static class Program
{
	public static void Main()
	{
		// The build's language (DataManager.language): GAME_LANGUAGE=cn runs the Chinese build.
		if (Environment.GetEnvironmentVariable("GAME_LANGUAGE") == "cn") DataManager.language = languages.cn;
		Host.Start("Intro");
		Console.WriteLine(Host.Describe());
		// The intro fades its logo and loads the main menu by itself.
		Host.Wait(5f);
		Console.WriteLine(Host.Describe());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0) continue;
			// The command heads what it printed, so that a piped session reads as a log.
			Console.WriteLine("> " + line);
			int space = line.IndexOf(' ');
			string command = space < 0 ? line : line.Substring(0, space);
			string argument = space < 0 ? "" : line.Substring(space + 1).Trim();
			switch (command)
			{
			case "tap":
				if (!Host.Tap(argument)) Console.WriteLine("no object shown named " + argument);
				break;
			case "back":
				Host.Back();
				break;
			case "drag":
				string[] numbers = argument.Split(' ', StringSplitOptions.RemoveEmptyEntries);
				float[] n = new float[4];
				for (int i = 0; i < 4; i++) n[i] = i < numbers.Length ? float.Parse(numbers[i], CultureInfo.InvariantCulture) : 0f;
				Host.Drag(new UnityEngine.Vector3(n[0], n[1], 0f), new UnityEngine.Vector3(n[2], n[3], 0f));
				break;
			case "wait":
				Host.Wait(float.Parse(argument, CultureInfo.InvariantCulture));
				break;
			default:
				Console.WriteLine("commands: tap NAME, back, wait SECONDS, drag X Y DX DY");
				continue;
			}
			Console.WriteLine(Host.Describe());
		}
	}
}
