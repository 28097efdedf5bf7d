// The start: loads the menu, then takes typed lines (a button name, "level N", "complete", "fail",
// "reward", "quit") and after each one plays frames until the screen settles and prints it.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

Scenes.Start();
Show();
for (string line; (line = Console.ReadLine()) != null && line.Trim() != "quit";)
{
	Scenes.Click(line.Trim());
	Scenes.Play(Show);
	Show();
}

static void Show()
{
	var panels = UnityEngine.Object.FindObjectsOfType<GameObject>()
		.Where(g => g.name.StartsWith("obj_") && g.transform.parent && !g.transform.parent.parent).Select(g => g.name);
	var texts = UnityEngine.Object.FindObjectsOfType<Text>().Select(t => t.name + ": " + t.text);
	var music = UnityEngine.Object.FindObjectsOfType<AudioSource>().First(s => s.name == "BGSource");
	Console.WriteLine($"[{Engine.Scene}] state {StaticVariables.mGameState}; shown: {string.Join(", ", panels)}");
	Console.WriteLine("  " + string.Join(" | ", texts));
	Console.WriteLine($"  music {music.clip?.name} at {music.volume:0.00}, listener volume {AudioListener.volume}");
}
