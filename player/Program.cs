// Does the Unity player's part: loads "Base", runs frames (the log prints as it goes) until Application.Quit
// or the game seconds given (default 60), then prints what would be on screen.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 60f;
		Player.Start();
		Player.RunFor(seconds);
		Console.WriteLine(Player.Dump());
	}
}
