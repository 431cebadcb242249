using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The host: starts the player on the city scene and runs the engine's frame loop. Each line on standard input
/// names the keys and buttons held for the next 30 frames (half a second); an empty line holds
/// nothing; "quit" or the end of input stops. After each line one status line is printed.
/// "-- footik" runs the foot IK solver's example instead.
/// </summary>
public static class Program
{
    const int FramesPerLine = 30;
    static readonly string[] Buttons = { "Jump", "Attack", "Neck", "Mount", "Human", "Menu", "ResetObject" };

    public static void Main(string[] args)
    {
        if (args.Length > 0 && args[0] == "footik")
        {
            FootIkExample.Run();
            return;
        }

        CityScene.Parts scene = null;
        CityScene.Play(parts => scene = parts);
        // The scene settles for two seconds: a first play's opening cutscene ends and the Menu
        // button starts to answer.
        EngineHost.Step(120);
        Console.WriteLine(Status(scene));

        var held = new HashSet<string>();
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            var names = new HashSet<string>(line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Where(Known));
            foreach (string name in held.Except(names))
            {
                Hold(name, false);
            }
            foreach (string name in names.Except(held))
            {
                Hold(name, true);
            }
            if (names.Contains("Attack") && !held.Contains("Attack"))
            {
                scene.PlayAttackEvent();
            }
            held = names;
            EngineHost.Step(FramesPerLine);
            scene.ReturnHumanToIdle();
            Console.WriteLine(Status(scene));
        }
        EngineHost.Quit();
    }

    static bool Known(string name)
    {
        if (Buttons.Contains(name) || Enum.TryParse(name, out KeyCode _))
        {
            return true;
        }
        Console.WriteLine("not a key or button: " + name);
        return false;
    }

    static void Hold(string name, bool hold)
    {
        if (Buttons.Contains(name))
        {
            if (hold) EngineHost.HoldButton(name); else EngineHost.ReleaseButton(name);
            return;
        }
        KeyCode key = Enum.Parse<KeyCode>(name);
        if (hold) EngineHost.HoldKey(key); else EngineHost.ReleaseKey(key);
    }

    static string Status(CityScene.Parts scene)
    {
        return FormattableString.Invariant($"[{Time.time:F1} s] state {DeeeerManager.CurrentSTATEValue}, position {DeeeerManager.DPosition}, money {scene.Money.Money}, clock {TimeManager.Hour:00}:{TimeManager.Minute:00}, time scale {Time.timeScale}, listener volume {AudioListener.volume}, enemy HP {scene.Enemy.HP}");
    }
}
