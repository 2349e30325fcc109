using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh run of the game as the start plays it: play's scene builders and command reader, the
/// printed lines captured, the saves in a temporary file.
/// </summary>
public abstract class Session : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly string prefsFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");

    protected Session()
    {
        PlayerPrefs.FilePath = prefsFile;
        Host.Reset();
        Host.Output = output;
        UnityEngine.Random.InitState(7);
        // As in a new process, the first menu sets the language again.
        typeof(LoadSpaceEncounterData_global).GetField("created", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        SpaceEncounter_global.language = Language.Inglese;
        Scenes.Register();
    }

    public void Dispose()
    {
        Host.Output = Console.Out;
        File.Delete(prefsFile);
    }

    protected string Printed => output.ToString();

    protected int Mark() => output.GetStringBuilder().Length;

    protected void Play(params string[] commands)
    {
        foreach (string command in commands)
        {
            Commands.Execute(command);
        }
    }

    /// <summary>The clips heard since the mark, in order.</summary>
    protected List<string> Heard(int since = 0) =>
        Printed.Substring(since).Split('\n').Select(l => l.Trim().Split(' ', 3))
            .Where(w => w.Length == 3 && w[1] == "audio").Select(w => w[2].Split(": ")[1].Replace(" (loop)", "")).ToList();

    /// <summary>The clips were heard since the mark in this order, others between them.</summary>
    protected void AssertHeard(int since, params string[] clips)
    {
        List<string> heard = Heard(since);
        int at = 0;
        foreach (string clip in clips)
        {
            at = heard.IndexOf(clip, at);
            Assert.True(at >= 0, clip + " not heard in order among: " + string.Join(", ", heard));
            at++;
        }
    }

    /// <summary>Lets time pass until the text is printed, or fails after maxSeconds.</summary>
    protected void WaitFor(string text, float maxSeconds = 60f)
    {
        int since = Mark();
        for (float waited = 0f; !Printed.Substring(since).Contains(text); waited += 0.1f)
        {
            Assert.True(waited < maxSeconds, text + " not printed within " + maxSeconds + " s, after:\n" + Printed.Substring(Math.Max(since, Printed.Length - 3000)));
            Play("wait 0.1");
        }
    }

    /// <summary>The save that the menu would have written, then the game level built from it.</summary>
    protected void StartLevel(int mode, int ship, int level, int points = 0, bool tutorialHeard = true)
    {
        PlayerPrefs.SetInt("GameModeStartedGame", mode);
        PlayerPrefs.SetString("GamemodeSave" + mode, SaveText(mode, ship, level, points));
        PlayerPrefs.SetInt("TutorialGame", tutorialHeard ? 1 : 0);
        Host.LoadScene("GameLevelSG");
    }

    /// <summary>Through the level's intro: enter once the start confirmation and its pause end, then play begins.</summary>
    protected void BeginPlay()
    {
        WaitFor("ConfirmStartMission0_0");
        Play("wait 2.4", "enter");
        WaitFor("Spawnato nemico");
    }

    /// <summary>A save as the game writes it, at the start of the level.</summary>
    protected static string SaveText(int mode, int ship, int level, int points = 0)
    {
        Save save = new Save();
        save.SetSave(mode, ship, level, 0, 0, points, 0, 0);
        StringWriter writer = new StringWriter();
        new XmlSerializer(typeof(Save)).Serialize(writer, save);
        return writer.ToString();
    }

    protected static Save SavedGame(int mode)
    {
        string text = PlayerPrefs.GetString("GamemodeSave" + mode);
        return text.Length == 0 ? null : (Save)new XmlSerializer(typeof(Save)).Deserialize(new StringReader(text));
    }

    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
}
