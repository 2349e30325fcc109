/*
 * Checks the narrator library by building a NarratorManager with NarratorExample.Create,
 * registering four phrases and queuing clips with priorities from 0 to 100. RunUntilSilent then
 * lets time pass until nothing is left to play. Heard gives the clip order, while Printed gives
 * the start times. The tests cover the example's own run, waiting at equal or lower priority, how
 * long a queued phrase stays, and refused input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using bralevia.AudioGame.Narrator;

/// <summary>The narrator library, put on an object and called as its example does.</summary>
public class NarratorTests : Session
{
    [Fact]
    public void ExampleIsHeardByPriorityWithCutInAndFallback()
    {
        // The example's entry point runs with an empty argument array, just as a program start
        // would.
        typeof(NarratorExample).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
        Assert.Equal(new[] { "Alarm_English", "Enemy_English", "Radar_English", "Alarm_English", "Radar_English", "Welcome_Italian", "Enemy_English" }, Heard());
        // The log line shows the alarm starting at 2.30 s.
        Assert.Contains("    2.30 audio Narrator: Alarm_English", Printed);
    }

    [Fact]
    public void EqualOrLowerPriorityWaitsForThePhraseBeingHeard()
    {
        NarratorManager narrator = Narrator(SystemLanguage.English);
        narrator.PlayClip("radar", 50f);
        Play("wait 0.3");
        // Enemy has the same priority as the playing radar and welcome has a lower one, so both
        // wait and play in the order they were queued.
        narrator.PlayClip("enemy", 50f);
        narrator.PlayClip("welcome", 10f);
        NarratorExample.RunUntilSilent(narrator);
        Assert.Equal(new[] { "Radar_English", "Enemy_English", "Welcome_English" }, Heard());
        // Enemy starts at 1.00 s, once radar has ended.
        Assert.Contains("    1.00 audio Narrator: Enemy_English", Printed);
    }

    [Fact]
    public void QueuedPhraseLivesFiveToTenSecondsByThePriorityOfItsParts()
    {
        NarratorManager narrator = Narrator(SystemLanguage.English);
        narrator.PlayClip(new[] { "alarm", "alarm", "alarm", "alarm", "alarm", "alarm", "alarm" }, 100f);
        Play("wait 0.1");
        // Priority 60 from its part: it lives 8 s, so it is still queued when the next phrase comes.
        narrator.PlayClip("enemy");
        Play("wait 6");
        narrator.PlayClip("welcome");
        NarratorExample.RunUntilSilent(narrator);
        // Skip(7) passes over the seven alarms. Enemy, queued at 0.1 s, is still heard after
        // welcome is queued at 6.1 s.
        Assert.Equal(new[] { "Enemy_English", "Welcome_English" }, Heard().Skip(7));
    }

    [Fact]
    public void UnknownPhrasesAndBadPrioritiesAreRefused()
    {
        NarratorManager narrator = Narrator(SystemLanguage.Italian);
        Assert.Throws<KeyNotFoundException>(() => narrator.RegisterAudioPhrase("missing"));
        Assert.Throws<KeyNotFoundException>(() => narrator.PlayClip("missing"));
        // An empty name is refused with ArgumentNullException rather than a missing-key error.
        Assert.Throws<ArgumentNullException>(() => narrator.PlayClip(string.Empty));
        // Priorities above 100 or below 0 are refused, and none of the refused calls play
        // anything.
        Assert.Throws<ArgumentException>(() => narrator.PlayClip("alarm", 101f));
        Assert.Throws<ArgumentException>(() => narrator.PlayClip("alarm", -1f));
        Assert.Empty(Heard());
    }

    static NarratorManager Narrator(SystemLanguage language)
    {
        // The language picks the clip suffix, as with Welcome_Italian in the example.
        NarratorManager narrator = NarratorExample.Create(language);
        foreach (string phrase in new[] { "welcome", "radar", "enemy", "alarm" })
        {
            narrator.RegisterAudioPhrase(phrase);
        }
        return narrator;
    }
}
