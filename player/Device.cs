// The start: does the Unity player's part. It loads the first scene, runs frames, and takes the
// device's input as commands, one a line (see README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Device
{
	public static void Start()
	{
		SceneManager.LoadScene(nameof(SplashController));
		Engine.RunFrame();
	}

	public static void Main()
	{
		Start();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			var output = Run(line);
			if (output != "")
			{
				Console.WriteLine(output);
			}
		}
		// As Unity does on quit.
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Runs one command and gives what it prints.
	/// </summary>
	public static string Run(string line)
	{
		var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return "";
		}
		switch (words[0])
		{
			case "tap" when words.Length == 2:
				var button = Find(words[1])?.GetComponent<Button>();
				if (button == null || !button.enabled)
				{
					return "no button " + words[1];
				}
				if (!button.interactable)
				{
					return words[1] + " is not interactable";
				}
				button.onClick.Invoke();
				break;
			case "wait" when words.Length == 2:
				Engine.RunFrames(float.Parse(words[1], CultureInfo.InvariantCulture));
				return "";
			case "slide" when words.Length == 3:
				var slider = Find(words[1])?.GetComponent<Slider>();
				if (slider == null)
				{
					return "no slider " + words[1];
				}
				slider.value = float.Parse(words[2], CultureInfo.InvariantCulture);
				break;
			case "send" when words.Length == 3:
				var target = Find(words[1]);
				if (target == null)
				{
					return "no object " + words[1];
				}
				target.SendMessage(words[2]);
				break;
			case "back":
				Input.Press(KeyCode.Escape);
				break;
			case "look":
				return Look();
			default:
				return "commands: tap NAME, wait SECONDS, slide NAME VALUE, send NAME METHOD, back, look";
		}
		Engine.RunFrame();
		return "";
	}

	/// <summary>
	/// The newest active object whose name, or path ending, is the given one; "(Clone)" may be left
	/// out.
	/// </summary>
	private static GameObject Find(string name)
	{
		return Engine.Objects.Where(o => o.activeInHierarchy && (Path(o) == name || Path(o).EndsWith("/" + name))).LastOrDefault();
	}

	private static string Path(GameObject o)
	{
		var name = o.name.Replace("(Clone)", "");
		return o.transform.parent == null ? name : Path(o.transform.parent.gameObject) + "/" + name;
	}

	/// <summary>
	/// The active texts with what they show, then the active buttons, by the shortest name that
	/// taps them.
	/// </summary>
	private static string Look()
	{
		var shown = Engine.Objects.Where(o => o.activeInHierarchy).ToList();
		var lines = new List<string>();
		foreach (var o in shown)
		{
			var text = o.GetComponent<Text>();
			if (text != null && !string.IsNullOrEmpty(text.text))
			{
				lines.Add(Short(o, 2) + ": " + text.text.Replace("\n", " "));
			}
		}
		var buttons = shown.Where(o => o.GetComponent<Button>() != null && o.GetComponent<Button>().enabled).ToList();
		lines.Add("buttons: " + string.Join(" ", buttons.Select(o =>
			buttons.Count(b => b.name == o.name) > 1 ? Short(o, 2) : Short(o, 1))));
		return string.Join("\n", lines);
	}

	private static string Short(GameObject o, int parts)
	{
		var path = Path(o).Split('/');
		return string.Join("/", path.Skip(Math.Max(0, path.Length - parts)));
	}
}
