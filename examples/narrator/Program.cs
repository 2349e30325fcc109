// Example of the narrator library: the caller's part (register phrases, play them) and the engine's
// part (an object with the narrator, frames). Every clip heard prints a line.
using System.Reflection;
using UnityEngine;
using bralevia.AudioGame.Narrator;

// Italian: "welcome" has Italian clips, the other phrases are spoken in English.
NarratorManager narrator = NarratorExample.Create(SystemLanguage.Italian);
foreach (string phrase in new[] { "welcome", "radar", "enemy", "alarm" })
{
    narrator.RegisterAudioPhrase(phrase);
}

narrator.PlayClip("alarm", 100f);
Host.Wait(0.2f);
// Both wait behind the alarm, and the higher priority is heard first.
narrator.PlayClip("radar", 50f);
narrator.PlayClip("enemy", 60f);
Host.Wait(2.1f);
// Cuts in while "radar" is heard; "radar" is heard again afterwards.
narrator.PlayClip("alarm", 90f);
NarratorExample.RunUntilSilent(narrator);
// Without a priority: the highest of its phrases'.
narrator.PlayClip(new[] { "welcome", "enemy" });
NarratorExample.RunUntilSilent(narrator);

public static class NarratorExample
{
    /// <summary>An object with a NarratorManager, its fields set before it wakes, as a scene would set them.</summary>
    public static NarratorManager Create(SystemLanguage language)
    {
        GameObject narratorObject = new GameObject();
        narratorObject.name = "Narrator";
        narratorObject.SetActive(false);
        NarratorManager narrator = narratorObject.AddComponent<NarratorManager>();
        Set(narrator, "language", language);
        Set(narrator, "dataPath", "Data/Phrases");
        Set(narrator, "audioPath", "Audio");
        narratorObject.SetActive(true);
        return narrator;
    }

    /// <summary>Runs frames while the narrator speaks.</summary>
    public static void RunUntilSilent(NarratorManager narrator)
    {
        AudioSource source = narrator.GetComponent<AudioSource>();
        do
        {
            Host.Frame();
        } while (source.isPlaying);
    }

    static void Set(NarratorManager narrator, string field, object value) =>
        typeof(NarratorManager).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(narrator, value);
}
