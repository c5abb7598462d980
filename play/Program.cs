// `play`: does Unity's part for the scripts of src/. Loads the scenes, runs about 30 frames a second,
// takes one command a line (click NAME, key escape, wait N, look, quit) and prints the text view.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public const float Step = 1 / 30f;

	public static void Main(string[] args)
	{
		Scenes.Register();
		Application.LoadLevel(args.Length > 0 ? args[0] : "splash");
		var lines = new BlockingCollection<string>();
		new Thread(() => { for (string l; (l = Console.ReadLine()) != null;) lines.Add(l); lines.CompleteAdding(); }) { IsBackground = true }.Start();
		for (float wait = 0; ; wait -= Step)
		{
			Thread.Sleep(33);
			Engine.Frame(Step);
			if (wait > 0 || !lines.TryTake(out var line) && !lines.IsCompleted) continue;
			var words = (line ?? "quit").Trim().Split(' ', 2);
			var arg = words.Length > 1 ? words[1] : "";
			switch (words[0])
			{
				case "": break;
				case "click": if (!Click(arg)) Console.WriteLine("nothing clickable named " + arg); break;
				case "key" when arg == "escape": Engine.Press(KeyCode.Escape); break;
				case "wait" when float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds): wait = seconds; break;
				case "look": Console.WriteLine(Engine.View() + "\n"); break;
				case "quit": return;
				default: Console.WriteLine("unknown command: " + line); break;
			}
		}
	}

	// Clicks the visible, interactable button of that name, the topmost one where several are.
	public static bool Click(string name)
	{
		var button = Engine.Visible().Select(v => v.go.GetComponent<Button>()).LastOrDefault(b => b is { interactable: true, enabled: true } && b.name == name);
		if (button is null) return false;
		Engine.Run(button.onClick.Invoke);
		return true;
	}
}
