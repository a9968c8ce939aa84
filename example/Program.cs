/*
 * Puts the level and car from the command line into PlayerPrefs, builds the race scene and runs
 * one frame. It then reads commands until input ends or a scene is loaded. A wait runs frames one
 * second at a time and prints the HUD after each second. Escape is held down for exactly one
 * frame. Any other word must be one of the buttons.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

// The start: sets the level and car as the menu scene would, builds the race scene and runs it from typed commands.
if (args.Length == 0)
{
    Console.WriteLine("usage: dotnet run --project example -- LEVEL [CAR]   then commands: wait S, escape, " + string.Join(", ", race_scene.buttons));
    return;
}
PlayerPrefs.SetInt("cur_l", int.Parse(args[0]));
PlayerPrefs.SetInt("cur_c", args.Length > 1 ? int.Parse(args[1]) : 0);
var scene = new race_scene();
// The first frame runs every behaviour's Start, so the HUD printed next shows the starting state.
host.frame();
Console.WriteLine(scene.show());
string line;
while (SceneManager.loaded < 0 && (line = Console.ReadLine()) != null)
{
    string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) continue;
    Console.WriteLine("> " + line);
    if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
    {
        for (float waited = 0; waited < seconds && SceneManager.loaded < 0; waited++)   // one line a second
        {
            host.run(Math.Min(1, seconds - waited));
            Console.WriteLine("  " + Math.Min(waited + 1, seconds) + " s: " + scene.show());
        }
        continue;
    }
    if (words[0] == "escape") { Input.pressed = KeyCode.Escape; host.frame(); }
    else if (!scene.tap(words[0])) { Console.WriteLine("unknown command"); continue; }
    Console.WriteLine(scene.show());
}
if (SceneManager.loaded >= 0)
    Console.WriteLine("scene " + SceneManager.loaded + " loaded; PlayerPrefs: " + string.Join(", ", PlayerPrefs.saved.Select(p => p.Key + "=" + p.Value)));
