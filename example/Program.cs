using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The host's start: loads the first scene, then reads one command a line from standard input,
/// each running at least one frame, until the input ends or the game quits.
/// </summary>
public static class Program
{
	const string Usage = "commands: tap NAME | tap X Y | touch NAME... | esc | wait SECONDS | look";

	public static void Main()
	{
		Scenes.Register();
		Application.LoadLevel(0);
		Host.Frame();
		Console.WriteLine(Usage);
		string line;
		while (!Application.isQuitting && (line = Console.ReadLine()) != null)
			Run(line);
	}

	public static void Run(string line)
	{
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		var command = words.FirstOrDefault();
		var frames = 1;
		if (command == "tap" && words.Length == 3 && float.TryParse(words[1], CultureInfo.InvariantCulture, out var x) && float.TryParse(words[2], CultureInfo.InvariantCulture, out var y))
			Input.Click(new Vector3(x, y, 0));
		else if (command == "tap" && words.Length == 2 || command == "touch" && words.Length > 1)
		{
			var named = words.Skip(1).Select(GameObject.Find).ToArray();
			if (named.Contains(null))
			{
				Console.WriteLine("no active object named " + words[Array.IndexOf(named, null) + 1]);
				return;
			}
			if (command == "tap")
				Input.Click(named[0].transform.position);
			else
				Input.SetTouches(named.Select(o => new Touch(o.transform.position, TouchPhase.Began)).ToArray());
		}
		else if (command == "esc")
			Input.Press(KeyCode.Escape);
		else if (command == "wait" && words.Length == 2 && double.TryParse(words[1], CultureInfo.InvariantCulture, out var seconds))
			frames = Math.Max(1, (int)Math.Ceiling(seconds / Host.frameLength));
		else if (command != "look")
		{
			Console.WriteLine(Usage);
			return;
		}
		for (var i = 0; i < frames; i++)
			Host.Frame();
		if (command == "look")
			Look();
	}

	/// <summary>The scene's name, then each active object, with its text where it has one.</summary>
	static void Look()
	{
		Console.WriteLine(Application.loadedLevelName);
		foreach (var shown in Host.objects.Where(o => o.activeInHierarchy))
		{
			var text = shown.GetComponent<TextMesh>();
			Console.WriteLine(text == null ? shown.name : shown.name + ": " + text.text.Replace("\n", " / "));
		}
	}
}
