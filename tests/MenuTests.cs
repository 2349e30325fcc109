/*
 * Checks the main menu by loading its scene, replaying keyboard commands through Play and reading
 * the audio lines Session captured. Mark records the output length before a step, so Heard and
 * AssertHeard see only clips from there on. Waits let each phrase finish before the next key.
 * Saves are put into PlayerPrefs with SaveText before the scene loads and read back with
 * SavedGame. This checks what New game and Carica write and which level they start.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The main menu's jobs, played through the start's scenes and commands.</summary>
public class MenuTests : Session
{
    [Fact]
    public void IntroIsSpokenThenTheMenuTakesInput()
    {
        Host.LoadScene("MainMenuLevelSG_ENG");
        // The first tab comes while the intro is still playing. The missing GameMode0_0 shows that
        // input is ignored until the intro ends.
        Play("wait 2", "tab", "wait 4");
        AssertHeard(0, "MenuMusic0", "IntroVoiceOver0_0", "Pause", "IntroMenu0_0", "Pause", "TutorialMenu0_0");
        Assert.DoesNotContain("GameMode0_0", Heard());

        Play("tab");
        // Once the intro is over, the same key announces the first game mode as the latest clip.
        Assert.Equal("GameMode0_0", Heard()[^1]);
    }

    [Fact]
    public void VoiceOverHintAndTutorialComeOnTheFirstIntroOnly()
    {
        Host.LoadScene("MainMenuLevelSG_ENG");
        Play("wait 6");
        int second = Mark();
        // Loading the scene a second time should skip the voice-over and tutorial hint, leaving
        // music, menu intro and a pause.
        Host.LoadScene("MainMenuLevelSG_ENG");
        Play("wait 3");
        Assert.Equal(new[] { "MenuMusic0", "IntroMenu0_0", "Pause" }, Heard(second));
    }

    [Fact]
    public void TabAnnouncesEachOptionAndEscGoesBack()
    {
        Host.LoadScene("MainMenuLevelSG_ENG");
        Play("wait 6");
        int options = Mark();
        // Seven tabs pass through all six modes and wrap around to the first.
        Play("tab", "tab", "tab", "tab", "tab", "tab", "tab", "wait 1.2");
        Assert.Equal(new[] { "GameMode0_0", "GameMode1_0", "GameMode2_0", "GameMode3_0", "GameMode4_0", "GameMode5_0", "GameMode0_0" }, Heard(options));

        // Campaign has no save: Carica is skipped and tab stays on Nuova.
        int campaign = Mark();
        Play("enter", "wait 1.2", "tab", "wait 1.2");
        Assert.Equal(new[] { "StartNewGameMode0_0", "StartNewGameMode0_0" }, Heard(campaign));

        int back = Mark();
        // Esc replays the menu intro, and the next tab starts the mode list again from its first
        // entry.
        Play("esc", "wait 1.2", "tab");
        Assert.Equal(new[] { "IntroMenu0_0", "GameMode0_0" }, Heard(back));
    }

    [Fact]
    public void CaricaIsOfferedWhereItsModeHasASave()
    {
        // Mode 2 gets a save for ship 0 on level 1; no other mode has one.
        PlayerPrefs.SetString("GamemodeSave2", SaveText(2, 0, 1));
        Host.LoadScene("MainMenuLevelSG_ENG");
        // Three tabs reach mode 2, because the first tab announces mode 0.
        Play("wait 6", "tab", "tab", "tab", "enter", "wait 1.2");
        int tab = Mark();
        Play("tab", "wait 1.2", "tab");
        // With a save present, tab switches between Carica and New game.
        Assert.Equal(new[] { "LoadSave0_0", "StartNewGameMode2_0" }, Heard(tab));
    }

    /// <summary>
    /// firstLevels lists the levels a new game may start on; mode 1 accepts any of three.
    /// </summary>
    [Theory]
    [InlineData(0, new[] { 0 })]
    [InlineData(1, new[] { 0, 1, 2 })]
    [InlineData(2, new[] { 1 })]
    [InlineData(3, new[] { 2 })]
    public void NewGameWritesTheSaveAndStartsTheLevel(int mode, int[] firstLevels)
    {
        Host.LoadScene("MainMenuLevelSG_ENG");
        Play("wait 6");
        // The loop presses tab mode+1 times, since the first tab lands on mode 0.
        for (int i = 0; i <= mode; i++)
        {
            Play("tab");
        }
        int phrases = Mark();
        // The eleven-second waits let each ship's full description of four stats finish.
        Play("enter", "wait 1.2", "enter", "wait 1.2", "enter", "wait 1.2", "tab", "wait 11", "tab", "wait 11");
        AssertHeard(phrases, "StartNewGameMode" + mode + "_0", "GameModeStartConfirm" + mode + "_0", "SelectShipIntro0_0",
            "SpaceShipName0_0", "Velocity0_0", "Low0_0", "Shields0_0", "Low0_0", "WeaponPower0_0", "Low0_0", "WeaponRateo0_0", "High0_0",
            "SpaceShipName1_0", "Velocity0_0", "High0_0", "Shields0_0", "High0_0", "WeaponPower0_0", "Medium0_0", "WeaponRateo0_0", "Medium0_0");

        int start = Mark();
        // The first enter picks ship 1 and the second confirms. The speaker check, right then
        // left, follows before the level.
        Play("enter", "wait 3.5", "enter", "wait 8");
        AssertHeard(start, "SelectShipEsc0_0", "SpaceShipName1_0", "Confirm0_0", "RightSound0_0", "BeepR", "LeftSound0_0", "BeepL");
        Assert.Equal(mode, PlayerPrefs.GetInt("GameModeStartedGame"));
        Save save = SavedGame(mode);
        Assert.Equal(1, save.Ship);
        Assert.Contains(save.Level.id, firstLevels);
        Assert.Equal(0, save.Punti);

        GameGestor game = Find<GameGestor>();
        Assert.NotNull(game);
        // The level scene must be built from the same save the menu wrote.
        Assert.Equal(save.Level.id, game.actualSave.Level.id);
        Assert.Equal(mode, game.actualSave.Gamemode);
    }

    [Theory]
    [InlineData(0)]
    [InlineData(2)]
    public void CaricaStartsTheSavedGame(int mode)
    {
        // The save is for ship 1 on level 2 with 70 points, values the level's text and scene are
        // checked against.
        PlayerPrefs.SetString("GamemodeSave" + mode, SaveText(mode, 1, 2, points: 70));
        Host.LoadScene("MainMenuLevelSG_ENG");
        Play("wait 6");
        for (int i = 0; i <= mode; i++)
        {
            Play("tab");
        }
        int phrases = Mark();
        // Tab moves to Carica, the first enter loads it and the second confirms the mission.
        Play("enter", "wait 1.2", "tab", "wait 1.2", "enter", "wait 1.2", "enter", "wait 8");
        AssertHeard(phrases, "StartNewGameMode" + mode + "_0", "LoadSave0_0", "ConfirmStartMission0_0", "RightSound0_0");

        GameGestor game = Find<GameGestor>();
        Assert.Equal(2, game.actualSave.Level.id);
        Assert.Equal(1, game.actualSave.Ship);
        Assert.Contains("text Punti: Points: 70", Printed);
        // Level 2's galaxy name and the saved points must be shown by the started level.
        Assert.Contains("text Galassia: Magellan Cloud", Printed);
    }

    [Fact]
    public void CreditsAreSpokenThenTheMainMenuReturns()
    {
        Host.LoadScene("MainMenuLevelSG_ENG");
        // Five tabs reach the fifth entry, the credits.
        Play("wait 6", "tab", "tab", "tab", "tab", "tab");
        int credits = Mark();
        Play("enter", "wait 4", "tab");
        Assert.Equal(new[] { "Credits0_0", "Pause", "IntroMenu0_0", "Pause", "GameMode0_0" }, Heard(credits));
    }

    [Fact]
    public void ExitEndsTheProgramAfterItsConfirmation()
    {
        Host.LoadScene("MainMenuLevelSG_ENG");
        // The script has six tabs to reach the last entry, then enter, a confirming enter and a
        // long wait.
        Commands.Run(new StringReader("wait 6\ntab\ntab\ntab\ntab\ntab\ntab\nenter\nwait 1.2\nenter\nwait 30\n"));
        Assert.True(Host.HasQuit);
        Assert.Equal("Confirm0_0", Heard()[^1]);
        // The clock staying under 12 s shows the 30 s wait was not played out after the quit.
        Assert.True(Time.time < 12f);
    }

    [Fact]
    public void ItalianMenuSpeaksItsLanguage()
    {
        Host.LoadScene("MainMenuLevelSG_ITA");
        Play("wait 6", "tab");
        AssertHeard(0, "IntroVoiceOver0_1", "IntroMenu0_1", "TutorialMenu0_1", "GameMode0_1");
        // Italian clips carry the _1 suffix, and no English _0 clip may appear.
        Assert.DoesNotContain(Heard(), clip => clip.EndsWith("_0"));
    }

    [Fact]
    public void TestSceneReadsEveryDataFileWithNoMissingWaveClip()
    {
        // The test scene loads every level's data, and the printed log must show level 2, the
        // waypoints message and no error or exception words.
        Host.LoadScene("TESTloadAllLevel");
        Play("wait 0.1");
        Assert.Contains("Level N° 2, id: 2", Printed);
        Assert.Contains("Caricamento dei Waypoints avvenuto con successo", Printed);
        Assert.DoesNotContain(" error ", Printed);
        Assert.DoesNotContain(" exception ", Printed);
    }
}
