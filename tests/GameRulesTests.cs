/*
 * Checks the scoring, rank and save rules by driving a real level through the Session helpers,
 * with no menu involved. WinLevel writes a start-of-level save, waits through the intro, reports
 * one destroyed enemy and a win to the scene's GameGestor, then lets time pass until the end menu
 * opens. The tests then read stored points and rank from PlayerPrefs, the save written after esc,
 * and the clips the mission's end speaks. The number test calls VocalGestorGame directly and reads
 * only the number clips between its opening and closing phrases.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules that the level's jobs rest on, through GameGestor and VocalGestorGame as the enemies call them.</summary>
public class GameRulesTests : Session
{
    /// <summary>Enemies worth value shot down, then the level won: the mission's end speaks the rank.</summary>
    [Theory]
    [InlineData(0, 0, 5, 1, new[] { "PromozioneIntro0_0", "Grado1_0", "PromozioneEsc0_0" })]
    [InlineData(0, 0, 4, 0, new[] { "ActualGrado0_0", "Grado0_0", "PointsBeforeIntro0_0", "Number10_0", "PointsBeforeEsc0_0" })]
    [InlineData(300, 0, 5, 2, new[] { "PromozioneIntro0_0", "Grado2_0", "PromozioneEsc0_0" })]
    [InlineData(0, 1, 0, 1, new[] { "ActualGrado0_0", "Grado1_0", "PointsBeforeIntro0_0", "Number3_0", "Number100_0", "PointsBeforeEsc0_0" })]
    [InlineData(400, 2, 5, 2, new[] { "ActualGrado0_0", "Grado2_0", "Pause", "NextGalaxy0_0" })]
    public void RankRisesToTheHighestThresholdReachedAndNeverFalls(int storedPoints, int storedRank, int value, int rank, string[] spoken)
    {
        PlayerPrefs.SetInt("Punti", storedPoints);
        PlayerPrefs.SetInt("GradoPlayer", storedRank);
        GameGestor game = WinLevel(mode: 0, level: 0, points: 0, value);
        // The stored total grows by ten per unit of value, so 300 stored plus value 5 gives 350.
        Assert.Equal(storedPoints + value * 10, PlayerPrefs.GetInt("Punti"));
        // In the rows with stored rank 1 or 2, the rank never drops even when few points are
        // earned. The remaining-points clips (10 after 40 points, 300 after 0) fit a first
        // threshold of 50 and a second of 300.
        Assert.Equal(rank, PlayerPrefs.GetInt("GradoPlayer"));
        AssertHeard(0, spoken);
        // The level's own save counts only this mission's points, not the stored total.
        Assert.Equal(value * 10, game.actualSave.Punti);
        // Rank 2 rows expect no points-before phrase, only a promotion or the next-galaxy phrase.
        if (rank == 2)
        {
            Assert.DoesNotContain("PointsBeforeIntro0_0", Heard());
        }
    }

    /// <summary>Esc after a win: the next level with the mission's points, or no save after the mode's last level.</summary>
    [Theory]
    [InlineData(0, 0, 1)]
    [InlineData(0, 1, -1)]
    [InlineData(2, 1, 2)]
    [InlineData(2, 2, -1)]
    public void EscAfterAWinSavesTheNextLevelOrClearsTheSave(int mode, int level, int next)
    {
        // Twenty starting points plus value 5 times ten gives the 70 checked below.
        WinLevel(mode, level, points: 20, value: 5);
        Play("esc");
        WaitFor("MenuMusic0", 5f);
        Save save = SavedGame(mode);
        // The value -1 marks the mode's last level: level 1 in mode 0 and level 2 in mode 2. After
        // those levels, the mode's save must be gone.
        if (next == -1)
        {
            Assert.Null(save);
            return;
        }
        Assert.Equal(next, save.Level.id);
        Assert.Equal(70, save.Punti);
        // Killed enemies, wave and enemy index are checked together as a sum of zero, so the next
        // level starts fresh.
        Assert.Equal(0, save.nNemiciDistrutti + save.Level.ActualWave + save.Level.ActualEnemy);
    }

    /// <summary>
    /// Each row gives a number and its clips in order. For example, 345 is spoken as 3, 100, 40, 5,
    /// with Mila marking thousands and OverMilion replacing anything past a million.
    /// </summary>
    [Theory]
    [InlineData(0, new[] { "0" })]
    [InlineData(17, new[] { "17" })]
    [InlineData(45, new[] { "40", "5" })]
    [InlineData(345, new[] { "3", "100", "40", "5" })]
    [InlineData(2500, new[] { "2", "Mila", "5", "100" })]
    [InlineData(12345, new[] { "12", "Mila", "3", "100", "40", "5" })]
    [InlineData(25000, new[] { "20", "5", "Mila" })]
    [InlineData(20000, new[] { "20", "Mila" })]
    [InlineData(30500, new[] { "30", "Mila", "5", "100" })]
    [InlineData(345000, new[] { "3", "100", "40", "5", "Mila" })]
    [InlineData(300500, new[] { "3", "100", "Mila", "5", "100" })]
    [InlineData(1234567, new[] { "OverMilion" })]
    public void NumbersAreSpokenInNumberClips(int number, string[] words)
    {
        StartLevel(mode: 3, ship: 1, level: 2);
        // The short wait lets the level's objects exist before Find looks them up.
        Play("wait 0.1");
        Find<VocalGestorGame>().FinalWaveInfinitePointsNumber(number, 0);
        int spoken = Mark();
        WaitFor("Points0_0", 10f);
        // Only the clips between HaveTotalized and Points are compared, each wrapped as Number…_0.
        Assert.Equal(words.Select(w => "Number" + w + "_0"), Heard(spoken).SkipWhile(c => c != "HaveTotalized0_0").Skip(1).TakeWhile(c => c != "Points0_0"));
    }

    GameGestor WinLevel(int mode, int level, int points, int value)
    {
        StartLevel(mode, ship: 1, level, points);
        BeginPlay();
        GameGestor game = Find<GameGestor>();
        game.EnemyDestroyed(value, false);
        game.Level_Win();
        // Time passes in 0.1 s steps until the end menu has started, so its phrases and saved
        // values are in place for the asserts.
        while (!game.endMenuStarted)
        {
            Play("wait 0.1");
        }
        return game;
    }
}
