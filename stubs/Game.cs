// Stand-in for the game with MelonLoader: loads each mod DLL named on the command line, then plays
// the player's commands read one a line from standard input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using BoneLib;
using BoneLib.BoneMenu;
using Il2CppSLZ.Marrow;
using MelonLoader;
using UnityEngine;

/// <summary>
/// Loads each mod named in the arguments, then runs each input line through Run, which swaps the
/// rig, updates mods in 1/64-second frames or presses a menu element, and prints the rig's state,
/// or the help on unknown commands and errors.
/// </summary>
public static class Game
{
    // A power of two, so that a second of frames adds up to exactly 1.
    private const float Frame = 1f / 64;
    private const string Help = "commands: spawn [vitality], despawn, damage N, wait SECONDS, press PAGE/ELEMENT [+|-]";
    public static readonly List<MelonMod> Mods = new List<MelonMod>();

    public static void Main(string[] args)
    {
        foreach (string path in args)
        {
            Load(path);
        }
        for (string line; (line = Console.ReadLine()) != null;)
        {
            try
            {
                Console.WriteLine(Run(line));
            }
            catch (Exception)
            {
                Console.WriteLine(Help);
            }
        }
    }

    public static void Load(string path)
    {
        Type type = Assembly.LoadFrom(Path.GetFullPath(path)).GetCustomAttribute<MelonInfoAttribute>().SystemType;
        var mod = (MelonMod)Activator.CreateInstance(type);
        Mods.Add(mod);
        mod.OnInitializeMelon();
    }

    public static string Run(string line)
    {
        string[] words = line.Trim().Split(' ', 2);
        string argument = words.Length > 1 ? words[1] : "";
        string pressed = "";
        RigManager rig = Player.RigManager;
        switch (words[0])
        {
            case "spawn":
                Player.RigManager = rig = new RigManager();
                rig.avatar._vitality = argument == "" ? 1f : float.Parse(argument);
                break;
            case "despawn":
                Player.RigManager = rig = null;
                break;
            case "damage":
                if (rig != null)
                {
                    rig.health.curr_Health -= float.Parse(argument);
                }
                break;
            case "wait":
                for (int frames = (int)Math.Round(float.Parse(argument) / Frame); frames > 0; frames--)
                {
                    // Unity's Time.deltaTime is read-only, but this stub sets it each frame.
                    Time.deltaTime = Frame;
                    Mods.ForEach(mod => mod.OnUpdate());
                }
                break;
            case "press":
                int direction = argument.EndsWith(" -") ? -1 : 1;
                string[] path = argument.TrimEnd('+', '-', ' ').Split('/', 2);
                Element element = Page.Root.Pages.First(page => page.Name == path[0]).Elements.First(e => e.ElementName == path[1]);
                element.Press(direction);
                pressed = element + Environment.NewLine;
                break;
            default:
                return Help;
        }
        return pressed + (rig == null ? "no rig" : $"health {rig.health.curr_Health}/{rig.health.max_Health}, vitality {rig.avatar._vitality}");
    }
}
