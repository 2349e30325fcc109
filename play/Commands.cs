using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// Reads the typed commands: tab, enter, space, esc press and release a key; left S, right S and
/// fire S hold the horizontal axis or Fire1 for S seconds; wait S lets S seconds pass. Blank lines
/// and lines starting with # are skipped. Game time passes only through commands.
/// </summary>
public static class Commands
{
    /// <summary>Runs until the input ends or the game quits; the end of the input closes the game.</summary>
    public static void Run(TextReader input)
    {
        string line;
        while (!Host.HasQuit && (line = input.ReadLine()) != null)
        {
            Execute(line);
        }
        if (!Host.HasQuit)
        {
            Application.Quit();
        }
    }

    public static void Execute(string line)
    {
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#"))
        {
            return;
        }
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float seconds = words.Length > 1 ? float.Parse(words[1], CultureInfo.InvariantCulture) : 0f;
        switch (words[0])
        {
            case "tab": Host.Press(KeyCode.Tab); break;
            case "enter": Host.Press(KeyCode.Return); break;
            case "space": Host.Press(KeyCode.Space); break;
            case "esc": Host.Press(KeyCode.Escape); break;
            case "left": Host.Hold("Horizontal", -1f, seconds); break;
            case "right": Host.Hold("Horizontal", 1f, seconds); break;
            case "fire": Host.Hold("Fire1", 1f, seconds); break;
            case "wait": Host.Wait(seconds); break;
            default: Console.Error.WriteLine("unknown command: " + line); break;
        }
    }
}
