// The start of the game: sets the data folder, loads the main menu (and then a given scene) and plays the player's actions read from standard input, one a line.
using System;
using System.Globalization;
using UnityEngine.SceneManagement;

public static class Program
{
	public static void Main(string[] args)
	{
		Host.Start(args.Length > 0 ? args[0] : "data", args.Length > 1 ? int.Parse(args[1]) : 0);
		SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("[scene " + scene.buildIndex + " loaded]");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#"))
				continue;
			try
			{
				switch (words[0])
				{
					case "wait": Host.Wait(Number(words[1])); break;
					case "press": Host.Press(words[1], words[2], words.Length > 3 ? words[3] : null); break;
					case "show": Console.WriteLine(Host.Show()); break;
					case "tap": Host.Tap(string.Join(" ", words, 1, words.Length - 1)); break;
					case "walk": Host.Walk(Number(words[1]), Number(words[2]), Number(words[3])); break;
					case "swipe": Host.Swipe(Number(words[1]), Number(words[2])); break;
					default: Console.WriteLine("unknown command: " + words[0]); break;
				}
			}
			catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException)
			{
				Console.WriteLine(e.Message);
			}
		}
	}

	static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }
}
