/*
 * Spawns enemies each frame while GameGestor reports the game as started, not paused and not over.
 * Outside gamemode 3 it walks the loaded waves in order, gated by per-wave and per-enemy timers,
 * and calls Level_Win once every wave is used up; in gamemode 3 it keeps replacing the finished
 * wave with a random one. It shares the on-screen count, enemy list and isLastDestroyed flag with
 * GameGestor, which resets that flag when the flagged last enemy dies or escapes.
 * SetAllSpawnerData must run before spawning begins, and SetSaveData can resume from a saved wave
 * and enemy.
 */
using UnityEngine;


// spawner dei nemici
public class SpawnerEnemyGestor : MonoBehaviour {

    //wave attuale
    public WaveData[] waves;

    // dati dei nemici
    private EnemyLoadedData[] enemiesData;

    //dati delle armi
    private WeaponData[] weaponsData;

    /// <summary>
    /// Indexed by each enemy's type value when instantiating.
    /// </summary>
    private GameObject[] enemiesPrefabs;
    /// <summary>
    /// Indexed by the entries of an enemy's MoveType array to pick its path.
    /// </summary>
    public WaypointsData[] waypoints;

    private GameGestor gameg;

    private float maxX;

    private string[] wavetypes;

    /// <summary>
    /// Random.Range with ints excludes the upper bound, so a generated wave has 10 to 14 enemies.
    /// </summary>
    private const int NminEnemy = 10;
    private const int NmaxEnemy = 15;

    /// <summary>
    /// Read by GameGestor.SaveCreator when saving a level left unfinished.
    /// </summary>
    public int currentWave;             // wave attuale
    public int currentEnemy;            // nemico attuale

    private float PrevTime;
    /// <summary>
    /// Time the current wave was entered; the wave's deltaTimeBeforeStart is counted from here.
    /// </summary>
    private float EndWaveT;
    /// <summary>
    /// Time of the previous spawn; each enemy's deltaTimeSpawn is counted from here.
    /// </summary>
    private float PrevEnemyT;

    void Awake() {
        // GameGestor must sit on the same GameObject, as Update reads it every frame.
        gameg = gameObject.GetComponent<GameGestor>();
    }

    void Update () {
        // Level_Win sets isOver, so this guard stops further calls to it on later frames.
        if(gameg.isStarted && !gameg.isPause && !gameg.isOver)
        {
            // gamemode 3: modalità infinita
            if (gameg.actualSave.Gamemode != 3)
            {
                EnemySpawnerNotInfinite();
            }
            else
            {
                EnemySpawnerInfinite();
            }
        }
}

    // spawner in modalità non infinita
    void EnemySpawnerNotInfinite()
    {
        // Once the last wave is finished, currentWave equals waves.Length and the else branch ends
        // the level.
        if (currentWave < waves.Length)
        {
            if (Time.time > waves[currentWave].deltaTimeBeforeStart + EndWaveT)
            {
                if (currentEnemy < waves[currentWave].Enemies.Length)
                {
                    // Example: with deltaTimeSpawn 3 and PrevEnemyT 10 the enemy may spawn once
                    // Time.time passes 13, and only while fewer enemies than its type's
                    // NmaxInScreen are on screen.
                    if (Time.time > waves[currentWave].Enemies[currentEnemy].deltaTimeSpawn + PrevEnemyT &&
                        gameg.nNemiciOnScreen < enemiesData[waves[currentWave].Enemies[currentEnemy].id].NmaxInScreen)
                    {
                        if (waves[currentWave].Enemies[currentEnemy].isLast)
                        {
                            // The enemy flagged last waits until the screen is empty, so it always
                            // spawns alone.
                            if (gameg.nNemiciOnScreen < 1)
                            {
                                gameg.LastEnemySpawned();
                                SpawnSingleEnemy(waves[currentWave].Enemies[currentEnemy].id, waves[currentWave].Enemies[currentEnemy].StartPosition);
                                // Incremented only after SpawnSingleEnemy, which reads the wave
                                // entry at currentEnemy.
                                currentEnemy++;
                                PrevEnemyT = Time.time;
                                Debug.LogFormat("Spawnato nemico n°{0} della wave n°{1}.", currentEnemy, currentWave);
                            }
                        }
                        else
                        {
                            SpawnSingleEnemy(waves[currentWave].Enemies[currentEnemy].id, waves[currentWave].Enemies[currentEnemy].StartPosition);
                            currentEnemy++;
                            PrevEnemyT = Time.time;
                            Debug.LogFormat("Spawnato nemico n°{0} della wave n°{1}.", currentEnemy, currentWave);

                        }

                    }
                }
                else if (gameg.isLastDestroyed)
                {
                    // Advancing needs both every enemy spawned and the flagged last one destroyed
                    // or escaped.
                    currentWave += 1;
                    currentEnemy = 0;
                    EndWaveT = Time.time;
                    // Gives the first enemy of the new wave 2 extra seconds on top of its own
                    // deltaTimeSpawn.
                    PrevEnemyT = Time.time + 2f;
                    gameg.Vocal.SetUpBetweenWavesGamePhrases(currentWave);
                    // Cleared so the next wave cannot advance until its own last enemy is gone.
                    gameg.isLastDestroyed = false;

                    Debug.Log("Sono passato alla wave successiva (n°:" + currentWave + ") su un totale di: " + waves.Length + " waves");
                }
            }
        }
        else
        {
            gameg.Level_Win();
        }
    }


    // spawner in modalità infinita, generazione infinita di waves
    void EnemySpawnerInfinite() {
        if(Time.time > waves[currentWave].deltaTimeBeforeStart + EndWaveT) {
            if(currentEnemy < waves[currentWave].Enemies.Length) {
                if(Time.time > waves[currentWave].Enemies[currentEnemy].deltaTimeSpawn + PrevEnemyT &&
                   gameg.nNemiciOnScreen < enemiesData[waves[currentWave].Enemies[currentEnemy].id].NmaxInScreen) {
                    if (waves[currentWave].Enemies[currentEnemy].isLast)
                    {
                        // Unlike the finite spawner, this mode does not wait for an empty screen
                        // before the last enemy.
                        gameg.LastEnemySpawned();
                    }

                    SpawnSingleEnemy(waves[currentWave].Enemies[currentEnemy].id, waves[currentWave].Enemies[currentEnemy].StartPosition);
                    Debug.Log("Spawnato nemico n°:" + currentEnemy + " della wave n°:" + currentWave);
                    currentEnemy += 1;
                    PrevEnemyT = Time.time;
                }
            }
            else if (gameg.isLastDestroyed)
            {
                // The whole array is replaced with one wave, so currentWave returns to 0 each
                // time.
                waves = new WaveData[1];
                waves[0] = GenerateWave();
                currentEnemy = 0;
                currentWave = 0;
                EndWaveT = Time.time;
                PrevEnemyT = Time.time + 10f;

                gameg.isLastDestroyed = false;

                // The generated wave type holds a decimal index, parsed back to a number for the
                // voice lines.
                int t = int.Parse(waves[0].wavetype);
                gameg.Vocal.FinalWaveInfinitePointsNumber(gameg.actualSave.Punti, t);

                Debug.Log("Sono passato alla wave successiva nella modalità infinita");
            }

        }
    }

    // randomizzazione della wave se infinita
    WaveData GenerateWave() {
        WaveData result = new WaveData();
        try {
            // Stores an index from 0 to WavesName.Length - 1 as text.
            result.wavetype = string.Empty + Random.Range(0, gameg.Vocal.WavesName.Length);
        }catch(System.Exception e) {
            Debug.LogError(e);
            result.wavetype = "Greys0";
        }
        result.deltaTimeBeforeStart = 10;
        // Each generated wave waits 10 seconds after the previous one ends.
        result.Enemies = new EnemyData[Random.Range(NminEnemy, NmaxEnemy)];
        for (int i = 0; i< result.Enemies.Length; i++) {
            // Only the final entry is flagged isLast, which drives the wave-advance check.
            result.Enemies[i] = GenerateEnemyDataForSpawn(i == result.Enemies.Length - 1);
        }

        return result;
    }

    // randomizzazione del nemico se spawner infinita
    EnemyData GenerateEnemyDataForSpawn(bool isLast) {
        // Example: with maxX 20, x falls in -15 to 15; z is an integer 40 to 44 and deltaTimeSpawn
        // 0 to 4.
        return new EnemyData
        {
            id = Random.Range(0,enemiesData.Length),
            StartPosition = new Vector3(Random.Range(-maxX + 5f, maxX - 5f),
                                        0f,
                                        Random.Range(40, 45)),
            deltaTimeSpawn = Random.Range(0, 5),
            isLast = isLast

        };
    }

    // spawn di un singolo nemico
    void SpawnSingleEnemy(int enemyId, Vector3 startPos)
    {
        EnemyLoadedData ed = enemiesData[enemyId];
        // nemico in gioco
        GameObject enemySingle = Instantiate(enemiesPrefabs[ed.type], startPos, Quaternion.Euler(0,180,0));
        enemySingle.name = "Enemy" + ed.id;
        enemySingle.tag = "Enemy";
        enemySingle.layer = 8;

        // comportamento del nemico
        EnemyBehaviour enmScript = enemySingle.GetComponent<EnemyBehaviour>();

        //oggetto arma del nemico
        GameObject enemyWeapon = new GameObject();
        // The weapon object copies the enemy's pose and is parented to it, so it moves with the
        // enemy.
        enemyWeapon.transform.position = enemySingle.transform.position;
        enemyWeapon.transform.rotation = enemySingle.transform.rotation;
        enemyWeapon.name = "Enemy_Weapon";
        enemyWeapon.transform.SetParent(enemySingle.transform);

        //assegnazione dei dati all'arma del nemico
        WeaponBehaviour weaponScript = enemyWeapon.AddComponent<WeaponBehaviour>();
        weaponScript.SetWeaponData(weaponsData[ed.Weapon]);
        weaponScript.isPlayer = false;

        // assegno l'arma al nemico
        enmScript.weapon = weaponScript;

        // assegno i dati al nemico
        ed.isLast = waves[currentWave].Enemies[currentEnemy].isLast;
        // ed.isLast comes from the wave entry at currentEnemy, so callers must spawn before
        // advancing currentEnemy.
        enmScript.SetEnemyData(ed);

        // Picks one of the enemy's movement sets at random; the integer upper bound is excluded,
        // so the index stays in range.
        enmScript.SetEnemyWaypoints(waypoints[ed.MoveType[Random.Range(0, ed.MoveType.Length)]].points, startPos);

        //assegno le audiosources al nemico
        enmScript.audioMove = enemySingle.AddComponent<AudioSource>();
        enmScript.audioChangeMove = enemySingle.AddComponent<AudioSource>();
        enmScript.audioExplosion = enemySingle.AddComponent<AudioSource>();

        // assegno le audiosources all'arma del nemico
        enmScript.weapon.audioWeapon = enemyWeapon.AddComponent<AudioSource>();
        // Called after all four audio sources, the weapon's included, have been assigned.
        enmScript.SetEnemyAudioSource();

        // GameGestor uses this list to pause enemy audio and clears it when the level fails.
        gameg.nNemiciOnScreen++;
        gameg.enemiesList.Add(enmScript);


        //controllo anche qua se l'ultimo nemico è stato spawnato per modificare il valore isLastDestroyed
        if (waves[currentWave].Enemies[currentEnemy].isLast)
        {
            gameg.LastEnemySpawned();
        }
        else
        {
            // Any non-last spawn keeps the wave from advancing until its flagged last enemy has
            // spawned and gone.
            gameg.isLastDestroyed = false;
        }


    }


    #region SETTING_METHODS
    // setto i dati allo spawner del nemico
    public void SetAllSpawnerData(WaveData[] w, EnemyData[] nemici, WeaponData[] armi, WaypointsData[] puntiMov, GameObject[] prefabs, int Gamemode, float MaxX)
    {
        // Bounds the random x of generated enemies in gamemode 3.
        maxX = MaxX;

        enemiesData = new EnemyLoadedData[nemici.Length];

        for (int i = 0; i < nemici.Length; i++)
        {
            // Each incoming enemy record is wrapped at the same index, so wave ids index
            // enemiesData directly.
            enemiesData[i] = new EnemyLoadedData(nemici[i]);
        }

        weaponsData = armi;

        enemiesPrefabs = prefabs;

        waypoints = puntiMov;

        waves = w;


    }

    // setto i dati di un salvataggio
    public void SetSaveData(int CurrentWave, int CurrentEnemy) {
        // EndWaveT and PrevEnemyT are left unchanged, so resumed timing still counts from their
        // current values.
        currentWave = CurrentWave;
        currentEnemy = CurrentEnemy;
    }

    #endregion

}

// salvataggio dei dati dei livelli
public class LevelSaveData
{
    //id del livello
    public int id;

    public int ActualWave;
    public int ActualEnemy;

}
