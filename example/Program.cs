// The host: does Unity's part for the game here. It builds the scenes (Scenes.cs), runs frames
// and lets a person tap through the game with typed commands, one a line (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
	static void Main(string[] args)
	{
		string prefs = null;
		bool development = false;
		int width = 640, height = 1136;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--prefs") prefs = args[++i];
			else if (args[i] == "--development") development = true;
			else if (args[i] == "--screen")
			{
				var size = args[++i].Split('x');
				width = int.Parse(size[0]);
				height = int.Parse(size[1]);
			}
		}

		Host.Start(prefs, development, width, height);
		Host.SceneBuilder = Scenes.Build;
		ScriptableObject.CreateInstance<NoImmersiveMode>();
		Host.LoadScene("Top");
		Frames(1);

		string line;
		while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
		{
			var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			if (words[0] == "quit") break;
			int frames = 1;
			try { frames = Run(words); }
			catch (Exception e) { Console.WriteLine("exception: " + e.GetType().Name + ": " + e.Message); }
			Frames(frames);
		}
	}

	/// <summary> Runs frames, and after a scene load the new scene's first frame, as a person sees it before the next tap. </summary>
	static void Frames(int count)
	{
		for (int i = 0; i < count && !Host.QuitRequested; i++)
			while (Host.Frame() && !Host.QuitRequested) { }
	}

	/// <summary> Carries out one command and gives the number of frames to run after it. </summary>
	static int Run(string[] words)
	{
		switch (words[0])
		{
			case "tap":
				var target = Find(words[1], words.Length > 2 ? int.Parse(words[2]) : 1);
				if (target != null) Tap(target);
				break;
			case "slide":
				var slider = Find(words[1], 1);
				if (slider != null) slider.GetComponent<Slider>().value = float.Parse(words[2], CultureInfo.InvariantCulture);
				break;
			case "back":
				Host.Back();
				break;
			case "wait":
				return Math.Max(1, (int)Math.Round(double.Parse(words[1], CultureInfo.InvariantCulture) * 30));
			case "dialog":
				if (!Host.PressDialog(words[1] == "yes")) Console.WriteLine("no dialog is open");
				break;
			case "allow":
			case "deny":
				if (!Host.AnswerPermission(words[0] == "allow")) Console.WriteLine("no permission prompt is open");
				break;
			case "pause":
			case "resume":
				Host.Pause(words[0] == "pause");
				break;
			case "show":
				foreach (var root in Host.Roots.Where(r => r.activeSelf)) Show(root, 0);
				break;
			default:
				Console.WriteLine("unknown command: " + words[0]);
				break;
		}
		return 1;
	}

	static IEnumerable<GameObject> Shown(GameObject g)
	{
		return new[] { g }.Concat(Host.Children(g).Where(c => c.activeSelf).SelectMany(Shown));
	}

	static GameObject Find(string name, int nth)
	{
		var found = Host.Roots.Where(r => r.activeSelf).SelectMany(Shown).Where(g => g.name == name).Skip(nth - 1).FirstOrDefault();
		if (found == null) Console.WriteLine("no active object " + name + " " + nth);
		return found;
	}

	static void Tap(GameObject target)
	{
		var button = target.GetComponent<Button>();
		var toggle = target.GetComponent<Toggle>();
		if (button != null && button.interactable) button.onClick.Invoke();
		else if (toggle != null && toggle.interactable) toggle.isOn = !toggle.isOn;
		else Console.WriteLine(target.name + " is disabled");
	}

	static void Show(GameObject g, int depth)
	{
		var parts = new List<string> { new string(' ', depth * 2) + g.name };
		var text = g.GetComponent<Text>();
		if (text != null) parts.Add("\"" + text.text + "\"");
		var toggle = g.GetComponent<Toggle>();
		if (toggle != null) parts.Add(toggle.isOn ? "on" : "off");
		var slider = g.GetComponent<Slider>();
		if (slider != null) parts.Add("value " + slider.value.ToString(CultureInfo.InvariantCulture));
		var image = g.GetComponent<Image>();
		if (image != null && image.sprite) parts.Add("sprite " + image.sprite.name);
		var button = g.GetComponent<Button>();
		if (button != null && !button.interactable) parts.Add("(disabled)");
		var renderer = g.GetComponent<Renderer>();
		if (renderer != null)
		{
			var texture = renderer.material.mainTexture;
			var t = g.transform;
			parts.Add("texture " + (texture ? texture.GetType().Name + " " + texture.width + "x" + texture.height : "none"));
			parts.Add("position " + t.localPosition + " scale " + t.localScale + " rotation " + t.localRotation);
		}
		Console.WriteLine(string.Join(" ", parts));
		foreach (var child in Host.Children(g).Where(c => c.activeSelf)) Show(child, depth + 1);
	}
}
