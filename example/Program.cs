/*
 * The host's part: adds the scenes, loads the first, plays the input script from standard input in
 * game time and prints what the game shows.
 * dotnet run --project example -- [SCENE] [WAVESTART] < example/play.txt
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

// Reads the whole script before starting, then advances the engine one frame at a time. Before
// each frame it applies every script line whose time has been reached, so that input acts in the
// following frame. Invariant culture keeps the two-decimal time stamps and the script's float
// parsing on a dot decimal point.
CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
string first = args.Length > 0 ? args[0] : "Menu";
int wavestart = args.Length > 1 ? int.Parse(args[1]) : 1;
UnityEngine.Random.InitState(1);
string Now() => Time.time.ToString("0.00");
Engine.TextShown = (text, shown) => Console.WriteLine($"{Now()} {text.name}: {shown}");
Scenes.Add(wavestart, name => Console.WriteLine($"{Now()} scene {name}"));

var script = new List<string[]>();
string line;
while ((line = Console.ReadLine()) != null)
{
    // Everything after # is dropped, and a line needs at least a time and a name; "2.5 Fire1 1"
    // holds fire from 2.5 seconds, while blank or one-word lines are skipped.
    string[] words = line.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
    if (words.Length >= 2)
    {
        script.Add(words);
    }
}
// The last kept line's time sets how long the run goes; with no lines, end is 0 and only the load
// frame below runs.
float end = script.Count > 0 ? float.Parse(script[^1][0]) : 0;

Application.LoadLevel(first);
// LoadLevel only queues the scene, so this frame is what builds it before any input is applied.
Engine.Frame();
int next = 0;
while (next < script.Count || Time.time < end - 1e-4f)
{
    // The 1e-4 slack absorbs drift in the summed 0.02 steps, so a line stamped 1.00 still fires
    // when Time.time reads 0.9999.
    for (; next < script.Count && float.Parse(script[next][0]) <= Time.time + 1e-4f; next++)
    {
        string[] words = script[next];
        string value = words.Length > 2 ? words[2] : "";
        switch (words[1])
        {
            case "Horizontal":
            case "Vertical":
                Input.SetAxis(words[1], float.Parse(value));
                break;
            case "Fire1":
            case "Fire2":
                Input.SetButton(words[1], value == "1");
                break;
            case "mouse":
                Input.mousePosition = new Vector3(float.Parse(value), float.Parse(words[3]), 0);
                break;
            case "click":
                Engine.Objects().First(g => g.name == "PlayButton").GetComponent<PlayGame>().Play();
                break;
            case "dump":
                foreach (var group in Engine.Objects().Where(g => g.activeInHierarchy).GroupBy(g => g.name).OrderBy(g => g.Key, StringComparer.Ordinal))
                {
                    Console.WriteLine($"{Now()} dump {group.Key} x{group.Count()}");
                }
                break;
            case "quit":
                return;
            default:
                Input.PressKey(Enum.Parse<KeyCode>(words[1]));
                break;
        }
    }
    Engine.Frame();
}
