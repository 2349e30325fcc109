/*
 * Plays the game level end to end through the inherited Session helpers and checks it three ways:
 * the lines the stub UI Text prints whenever its text changes, the clip names that Heard returns,
 * and scene objects found by tag or by type. Each test starts a level with a game mode, a ship and
 * a level number, and sometimes starting points or the tutorial flag. It then feeds timed key
 * inputs to Play, or waits with WaitFor for a printed line. A value from Mark is passed to Heard
 * or AssertHeard where only the clips after that point matter. Saved progress is read back through
 * PlayerPrefs and SavedGame.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The game level's jobs, played from a save through the start's scenes and commands.</summary>
public class GameLevelTests : Session
{
    [Fact]
    public void LevelIsBuiltFromTheSaveAndTheIntroIsSpoken()
    {
        // Ship 1 on level 0 with the tutorial not yet heard, so the tutorial clip is expected in
        // the intro below.
        StartLevel(mode: 0, ship: 1, level: 0, tutorialHeard: false);
        Play("wait 0.1");
        foreach (string hud in new[] { "Grado: Cadet", "Galassia: Andromeda", "Nemici: Enemies", "Vita: Shields",
                                       "Punti: Points: 0", "NemiciDistrutti: Destroyed: 0", "NemiciFuggiti: Escaped: 0" })
        {
            // Each HUD Text prints its object's name, a colon and the shown text, so "Punti:
            // Points: 0" is the Text named Punti showing "Points: 0".
            Assert.Contains("text " + hud, Printed);
        }
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        Assert.Equal(player.transform, Find<WeaponBehaviour>().transform.parent);
        Assert.Equal(player.transform, Find<VocalGestorGame>().transform.parent);
        // Ship 1 starts with 8 life points, and the camera's vPos is expected to equal the same 8.
        Assert.Equal(8f, player.GetComponent<PlayerBehaviour>().Life);
        Assert.Equal(8f, Find<CameraBehaviour>().vPos);
        // Three sets of 121 star copies, 363 in all; they are counted by name, which Instantiate
        // builds as the prefab's name plus "(Clone)", and by tag, which each copy takes from the
        // template's default "Untagged".
        Assert.Equal(3 * 121, GameObject.FindGameObjectsWithTag("Untagged").Count(o => o.name == "Stella(Clone)"));

        BeginPlay();
        // The intro's clips: arming, the tutorial (heard because tutorialHeard is false), the
        // galaxy and mission prompts, then the first radar contact.
        AssertHeard(0, "Arm1", "TutorialGame0_0", "Pause", "Galaxy0_0", "EscArrived0_0", "Pause", "ConfirmStartMission0_0",
            "OnRadarEnter0_0", "Scouts_0");
        // Once the intro is over, the level counts as started.
        Assert.True(Find<GameGestor>().isStarted);
    }

    [Fact]
    public void ShipMovesWithinTheLevelsBounds()
    {
        StartLevel(mode: 0, ship: 1, level: 0);
        BeginPlay();
        Transform player = GameObject.FindGameObjectWithTag("Player").transform;
        int turn = Mark();
        // Half a second of right arrow from the centre takes the ship to x = 8.
        Play("right 0.5");
        Assert.Equal(8f, player.position.x, 2);
        Assert.Equal("Turn0", Heard(turn).First());

        // At the pace seen above, two more seconds would carry the ship well past 15, so 15 is the
        // right-hand bound where it stops.
        Play("right 2");
        Assert.Equal(15f, player.position.x, 2);
        int back = Mark();
        // Turning back from the bound covers the same 8 units in half a second, from 15 to 7, and
        // plays the turn clip again.
        Play("left 0.5");
        Assert.Equal(7f, player.position.x, 2);
        Assert.Contains("Turn0", Heard(back));
        // The camera has followed the ship to the right.
        Assert.True(Find<CameraBehaviour>().transform.position.x > 0f);
    }

    [Fact]
    public void EnemiesFlyTheirPathsEscapeAndTheNextWaveIsAnnounced()
    {
        StartLevel(mode: 0, ship: 1, level: 1);
        BeginPlay();
        Play("wait 1");
        // One second into level 1, the first enemy is at x = -4 and between 30 and 33 units ahead
        // on z.
        Vector3 enemy = Find<EnemyBehaviour>().transform.position;
        Assert.Equal(-4f, enemy.x, 2);
        Assert.InRange(enemy.z, 30f, 33f);

        WaitFor("Escaped: 1", 15f);
        Assert.Contains("EnemyEscaped0_0", Heard());
        // The wave's last enemy waits for an empty screen.
        Assert.True(Printed.IndexOf("NEMICO FUGGITO!") < Printed.IndexOf("Spawnato nemico n°2 della wave n°0"));

        WaitFor("Escaped: 2", 15f);
        int next = Mark();
        // Once both enemies of wave 0 have escaped, the first enemy of wave 1 spawns with a new
        // radar announcement.
        WaitFor("Spawnato nemico n°1 della wave n°1", 10f);
        AssertHeard(next, "OnRadarEnter0_0", "Hunters_0");
    }

    [Fact]
    public void LockedEnemyIsShotDownForTenTimesItsValue()
    {
        StartLevel(mode: 0, ship: 1, level: 0);
        BeginPlay();
        Play("wait 0.1");
        // The enemy is locked on shortly after play begins, before any shot is fired.
        Assert.Contains("LockIn", Heard());

        Play("wait 0.5", "fire 0.3");
        WaitFor("NEMICO DISTRUTTO", 3f);
        Play("wait 0.1");
        // One kill scores 50 points and counts as one destroyed.
        Assert.Contains("text Punti: Points: 50", Printed);
        Assert.Contains("text NemiciDistrutti: Destroyed: 1", Printed);
        AssertHeard(0, "Cannon0", "EnemyDestroyed0_0");
        Assert.Contains("EnemyExplosion0", Heard());
        // No enemy is left in the scene after the kill.
        Assert.Null(Find<EnemyBehaviour>());
    }

    [Fact]
    public void WeaponOverheatsThenCoolsAndIsReady()
    {
        StartLevel(mode: 0, ship: 0, level: 0);
        BeginPlay();
        GameGestor game = Find<GameGestor>();
        int firing = Mark();
        Play("fire 1");
        // One second of fire with ship 0 fills the gun bar to at least 0.85 and brings the
        // overheat warning.
        Assert.InRange(game.GunBar.fillAmount, 0.85f, 1f);
        Assert.Contains("WeaponsHot0_0", Heard(firing));

        // While it cools no shot leaves, even with fire held.
        int cooling = Mark();
        Play("fire 1");
        Assert.DoesNotContain("Laser0", Heard(cooling));
        // After a second with fire held, the bar is partway down, so cooling has gone on while
        // fire was held.
        Assert.InRange(game.GunBar.fillAmount, 0.01f, 0.99f);
        Play("wait 1");
        // One more second empties the bar, and the ready clip follows.
        Assert.Equal(0f, game.GunBar.fillAmount);
        AssertHeard(cooling, "WeaponsReady0_0");
    }

    [Fact]
    public void EnemyShotsHitTheShipOrAreDodged()
    {
        StartLevel(mode: 0, ship: 1, level: 0);
        BeginPlay();
        GameGestor game = Find<GameGestor>();
        Play("wait 10");
        // The count runs over the whole session: more than three radar pings in ten seconds.
        Assert.True(Heard().Count(clip => clip == "Radar") > 3);
        // Three of ship 1's 8 life points are gone, so the bar is 5/8 = 0.625; the shield report
        // speaks it with the clips for 60 and 2, then percent.
        Assert.Equal(5f / 8f, game.LifeBar.fillAmount, 3);
        AssertHeard(0, "ShieldHit0", "PlayerHit0_0", "ShieldsPercentageIntro0_0", "Number60_0", "Number2_0", "Percentage0_0");

        // The next enemy's first shot: leaving its band dodges it.
        WaitFor("Spawnato nemico n°2", 10f);
        Play("right 0.5");
        Assert.Contains("COLPO NEMICO EVITATO", Printed);
        // The dodged shot gets its collider back a moment later and is gone three seconds after the dodge.
        BulletBehaviour dodged = Find<BulletBehaviour>();
        Play("wait 0.2");
        Assert.NotNull(dodged.GetComponent<BoxCollider>());
        Play("wait 2.8");
        // dodged still holds its reference, so Assert.Null would fail; == goes through the engine
        // Object's operator, which treats a destroyed object as null.
        Assert.True(dodged == null);
        Assert.Contains("ColpoEvitatoPlayer0_0", Heard());
        // The dodged shot left the life bar at 5/8.
        Assert.Equal(5f / 8f, game.LifeBar.fillAmount, 3);
    }

    [Fact]
    public void DefeatEndsTheLevelAndEscRestartsTheMission()
    {
        StartLevel(mode: 0, ship: 0, level: 0);
        BeginPlay();
        // Ship 0 on level 0 is expected to lose within 40 s, with one enemy escaped and the life
        // bar empty.
        WaitFor("Livello Fallito!", 40f);
        Assert.Contains("text NemiciFuggiti: Escaped: 1", Printed);
        Assert.Equal(0f, Find<GameGestor>().LifeBar.fillAmount);
        int lose = Mark();
        WaitFor("ReturnToMainMenu0_0", 10f);
        // After the loss come a pause, the ship-destroyed line, the explosion and the prompt to
        // return to the menu; the game-over music is checked separately, with no place asserted
        // among them.
        AssertHeard(lose, "Pause", "PlayerDestroyed0_0", "Explosion0", "Pause", "ReturnToMainMenu0_0");
        Assert.Contains("MusicaGameOver0", Heard());

        // Esc after the prompt leads back to the menu within 4 s.
        Play("wait 1.2", "esc", "wait 4");
        Assert.NotNull(Find<MenuGestor>());
        Save save = SavedGame(0);
        Assert.Equal(0, save.Level.id);
        // The save is back at level 0, with wave, enemy, escapes and points adding up to 0, so all
        // of them are zero unless one is negative.
        Assert.Equal(0, save.Level.ActualWave + save.Level.ActualEnemy + save.nNemiciFuggiti + save.Punti);
    }

    [Fact]
    public void VictorySpeaksTheScoreAndEnterJumpsToTheNextLevel()
    {
        StartLevel(mode: 0, ship: 1, level: 0);
        BeginPlay();
        Play("wait 0.5", "fire 0.3");
        WaitFor("Spawnato nemico n°2", 15f);
        Play("wait 0.5", "fire 0.3");
        int end = Mark();
        WaitFor("Livello Completato!", 5f);
        WaitFor("ReturnToMainMenuSave0_0", 40f);
        // Two kills at 50 each give the 100 points spoken, with 2 destroyed and 0 escaped; the
        // rank rises to 1 and the next galaxy is offered.
        AssertHeard(end, "MusicaWin0", "HaveTotalized0_0", "Number100_0", "Points0_0", "HaveDestroyed0_0", "Number2_0", "EnemyShips0_0",
            "HaveEscaped0_0", "Number0_0", "EnemyShips0_0", "PromozioneIntro0_0", "Grado1_0", "PromozioneEsc0_0",
            "NextGalaxy0_0", "GoToNextMission0_0", "ReturnToMainMenuSave0_0");
        // The score and the new rank are written to PlayerPrefs.
        Assert.Equal(100, PlayerPrefs.GetInt("Punti"));
        Assert.Equal(1, PlayerPrefs.GetInt("GradoPlayer"));

        int jump = Mark();
        Play("wait 1.2", "enter");
        WaitFor("Galassia: Orion Nebula", 10f);
        // Enter jumps to level 1 after a spoken 3, 2, 1 countdown, and the 100 points carry into
        // slot 0's save.
        AssertHeard(jump, "HyperSpaceReady0_0", "Galaxy1_0", "Number3_0", "Number2_0", "Number1_0", "HyperSpace0");
        Assert.Equal(1, Find<GameGestor>().actualSave.Level.id);
        Assert.Equal(100, SavedGame(0).Punti);
    }

    [Fact]
    public void PauseFreezesTheEnemiesAndEnterResumes()
    {
        StartLevel(mode: 0, ship: 1, level: 0);
        BeginPlay();
        EnemyBehaviour enemy = Find<EnemyBehaviour>();
        WaitFor("COLPO NEMICO IN ARRIVO", 5f);
        BulletBehaviour shot = Find<BulletBehaviour>();
        int pause = Mark();
        // Esc pauses while the right arrow is still held.
        ((HashSet<KeyCode>)typeof(Input).GetField("held", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Add(KeyCode.RightArrow);
        Play("esc");
        WaitFor("PauseIntroSave0_0", 3f);
        AssertHeard(pause, "Pause", "PauseIntroSave0_0");
        // While paused, the enemy's engine sound stops, and for a whole second neither the enemy
        // nor its shot moves and the ship takes no hit.
        Assert.False(enemy.audioMove.isPlaying);
        float z = enemy.transform.position.z;
        Vector3 shotAt = shot.transform.position;
        Play("wait 1");
        Assert.Equal(z, enemy.transform.position.z);
        Assert.Equal(shotAt, shot.transform.position);
        Assert.Equal(1f, Find<GameGestor>().LifeBar.fillAmount);

        Play("wait 1.2", "enter", "wait 0.5");
        // Enter resumes: the sound is back and the enemy moves on toward lower z.
        Assert.True(enemy.audioMove.isPlaying);
        Assert.True(enemy.transform.position.z < z);
        // shot == null uses the engine Object's operator, which is true once the shot has been
        // destroyed; otherwise the shot must have moved.
        Assert.True(shot == null || !shot.transform.position.Equals(shotAt));
    }

    [Fact]
    public void EscInPauseSavesTheMissionAndCaricaResumesIt()
    {
        // Slot 0 starts with 30 points.
        StartLevel(mode: 0, ship: 1, level: 0, points: 30);
        BeginPlay();
        WaitFor("Escaped: 1", 15f);
        Play("wait 0.5", "esc");
        WaitFor("PauseIntroSave0_0", 3f);
        Play("wait 1.2", "esc");
        WaitFor("MenuMusic0", 5f);
        Save save = SavedGame(0);
        // Level 0, wave 0, enemy 2, the starting 30 points and one escape are what esc in pause
        // saved.
        Assert.Equal(new[] { 0, 0, 2, 30, 1 }, new[] { save.Level.id, save.Level.ActualWave, save.Level.ActualEnemy, save.Punti, save.nNemiciFuggiti });

        // A fixed sequence of keys through the menus loads the saved mission; the spawner resumes
        // at enemy 2, as saved.
        Play("wait 6", "tab", "enter", "wait 1.2", "tab", "wait 1.2", "enter", "wait 1.2", "enter", "wait 8");
        Assert.Equal(2, Find<SpawnerEnemyGestor>().currentEnemy);
        // Only text after the last "Grado:" line is searched, so the points and escapes must come
        // from the rebuilt HUD and not from the first run.
        Assert.Contains("text Punti: Points: 30", Printed.Substring(Printed.LastIndexOf("Grado:")));
        Assert.Contains("text NemiciFuggiti: Escaped: 1", Printed.Substring(Printed.LastIndexOf("Grado:")));
    }

    [Fact]
    public void EndlessModeGeneratesWavesAndSpeaksThePoints()
    {
        // In mode 3 on level 2, no galaxy Text line is printed.
        StartLevel(mode: 3, ship: 1, level: 2);
        BeginPlay();
        Assert.DoesNotContain("text Galassia", Printed);
        Play("wait 0.5", "fire 0.3");
        WaitFor("HaveTotalized0_0", 40f);
        int wave = Mark();
        Play("wait 5");
        // The spoken total is 80 points, followed by a pause and the next radar contact.
        Assert.Equal(new[] { "Number80_0", "Points0_0", "Pause", "OnRadarEnter0_0" }, Heard(wave).Take(4));
        WaitFor("Spawnato nemico n°:0 della wave n°:0", 20f);
        // The generated wave 0 holds 10 to 14 enemies, and its last one is flagged isLast.
        Assert.InRange(Find<SpawnerEnemyGestor>().waves[0].Enemies.Length, 10, 14);
        Assert.True(Find<SpawnerEnemyGestor>().waves[0].Enemies.Last().isLast);
    }

    [Fact]
    public void BattleModeOffersNoSaveAtItsEnd()
    {
        StartLevel(mode: 1, ship: 1, level: 0);
        BeginPlay();
        // In mode 1 the galaxy Text is hidden; the stub's IsActive is false when the Text is
        // destroyed or inactive in the hierarchy.
        Assert.False(Find<GameGestor>().galaxyTxt.IsActive());
        Play("esc");
        // In this mode the pause offers no save.
        WaitFor("PauseIntroNoSave0_0", 3f);
        Play("wait 1.2", "enter", "wait 0.5", "fire 0.3");
        WaitFor("Spawnato nemico n°2", 15f);
        Play("wait 0.5", "fire 0.3");
        int end = Mark();
        WaitFor("Livello Completato!", 5f);
        WaitFor("ReturnToMainMenu0_0", 40f);
        // The ending offers neither the next mission nor a save.
        Assert.DoesNotContain("GoToNextMission0_0", Heard(end));
        Assert.DoesNotContain("ReturnToMainMenuSave0_0", Heard(end));

        // The mode 1 save string is kept so the last check can show that leaving leaves it
        // unchanged.
        string saved = PlayerPrefs.GetString("GamemodeSave1");
        // There is no next mission: enter does nothing, esc leaves.
        Play("wait 1.2", "enter", "wait 4");
        // Four seconds after enter, the menu has still not appeared.
        Assert.Null(Find<MenuGestor>());
        Play("esc", "wait 4");
        Assert.NotNull(Find<MenuGestor>());
        // Leaving with esc kept GamemodeSave1 as it was.
        Assert.Equal(saved, PlayerPrefs.GetString("GamemodeSave1"));
    }
}
