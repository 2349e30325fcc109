using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Classe per la costruzione del livello data la selezione del giocatore (viene instanziata al lancio della scena di gioco) ==> data definitiva: 03/09/2020
/// </summary>
public class LevelBuilder : MonoBehaviour
{
    /// <summary>
    /// Variabili di appoggio per letture da xml
    /// </summary>
    private Save levelSaved;
    private LevelData actualLevel;
    private WeaponData[] WeaponsData;
    private PlayerData playerData;
    private EnemyData[] enemyDataCollection;
    private GameObject[] prefabsEnemies;
    private WaypointsData[] listaWaypoints;
    private GradiCollection gradiData;

    /// <summary>
    /// Giocatore da instanziare in gioco
    /// </summary>
    private GameObject player;
    /// <summary>
    /// Camera da instanziare in gioco
    /// </summary>
    public GameObject myCamera;
    /// <summary>
    /// Stella da instanziare in gioco
    /// </summary>
    public GameObject star;

    /// <summary>
    /// Script di gestione della creazione dei nemici
    /// </summary>
    private SpawnerEnemyGestor spawn;
    /// <summary>
    /// Script di gestione del gioco
    /// </summary>
    private GameGestor gamegestor;

    /// <summary>
    /// Informazioni variabili utili per il salvataggio
    /// </summary>
    private Save actualLevelSave;
    private int nextLevelID = -1;
    private Vector3 cameraPos = new Vector3(0f, 2f, -5f);
    private Quaternion cameraRot = Quaternion.Euler(new Vector3(8f, 0, 0));

    /// <summary>
    /// Awake
    /// </summary>
    private void Awake()
    {
        // Runs first so the game manager is locked (isOver and isPause true) before anything is
        // built; LoadEnd unlocks it as the last step.
        LoadScriptsBeforeInstance();
        LoadAllData();
        InstantiateAllObjects();
        // Order matters: the spawner and game manager get the loaded data only after the player
        // and camera exist, since SetAllData fills in the player and camera that
        // InstantiateAllObjects created.
        SetAllData();
        LoadEnd();
    }
    
    /// <summary>
    /// Metodo per caricare i componenti su questo GameObject prima di settare le variabili dei reference
    /// </summary>
    private void LoadScriptsBeforeInstance()
    {
        //Reference di tutte le componenti esterne a questo script
        spawn = gameObject.GetComponent<SpawnerEnemyGestor>();
        gamegestor = gameObject.GetComponent<GameGestor>();
        //blocco di gestione di tutti gli script del gioco per il caricamento
        gamegestor.isOver = true;
        gamegestor.isPause = true;
    }

    /// <summary>
    /// Metodo di caricamento di tutti i dati necessari da caricare per settare instanziare il livello nella scena di gioco
    /// </summary>
    private void LoadAllData()
    {
        //carico l'id del gamemode attualmente giocato
        int gamemode = PlayerPrefs.GetInt("GameModeStartedGame");
        //carico il salvataggio della partita attuale(quella selezionata dal giocatore)
        string txtGamemodeSelected = PlayerPrefs.GetString("GamemodeSave" + gamemode);
        // If the save string is missing or not valid XML, this returns null and the next line
        // throws on actualLevelSave.Level, which stops the whole Awake chain and leaves the game
        // locked.
        actualLevelSave = ReadSavedLevelData(gamemode, txtGamemodeSelected);

        //carico il livello salvato
        actualLevel = ReadLevelData(actualLevelSave.Level.id);

        //carico la nave scelta dal giocatore
        int playerID = actualLevelSave.Ship;
        playerData = ReadPlayerData(playerID);

        //carico tutti i dati degli enemies
        enemyDataCollection = ReadEnemiesData();

        //carico tutti i dati delle armi
        WeaponsData = ReadWeaponsData();

        //carico tutte le prefabs degli enemies
        prefabsEnemies = LoadAllEnemiesPrefabs();

        //Carico tutti i waypoints
        listaWaypoints = LoadAllWaypoints();

        //carico l'id del livello succesivo del gamemode subito dopo quello attuale (se l'attuale è l'ultimo, quindi il valore nel salvataggio del prossimo livello sarà -1)
        //se è VS o infinity non serve
        if (actualLevelSave.Gamemode != (int)GamemodesID.GAMEMODE_INFINITY && actualLevelSave.Gamemode != (int)GamemodesID.GAMEMODE_VS){
            // Stays -1 for the infinity and VS modes, and also for the last level of a mode; the
            // game manager receives -1 as "no next level".
            nextLevelID = NextLevelIDLoader(actualLevelSave.Gamemode, actualLevelSave.Level.id);
        }

        //carico il file xml per la gestione dei gradi
        gradiData = LoadAllGradi();

        Debug.Log("LEVEL BUILDER GAME SE - inizializzato livello " + actualLevelSave.Level.id + ", navicella selezionata dal giocatore: " + playerID);
    }

    /// <summary>
    /// Metodo per il caricamento del salvataggio attuale per la gamemode passata
    /// </summary>
    private Save ReadSavedLevelData(int gamemode, string save)
    {
        Save saveData = null;

        try{
            //LETTURA DEI DATI DALL'XML
            XmlSerializer saveContainer = new XmlSerializer(typeof(Save));

            saveData = saveContainer.Deserialize(new StringReader(save)) as Save;
        }catch (Exception e){
            Debug.LogError("ERRORE GRAVE: Errore nel caricamento del salvataggio!");
        }

        return saveData;
    }

    /// <summary>
    /// Metodo per la lettura dei dati del livello associato all'id preso in input
    /// </summary>
    private LevelData ReadLevelData(int ActualID)
    {
        bool status = false;
        LevelData data = new LevelData();
        data.id = ActualID;
        try
        {
            //LETTURA DEI DATI DALL'XML
            XmlSerializer levelsContainer = new XmlSerializer(typeof(LevelData));
            // The level file name is the level id appended to the prefix, so level 3 reads
            // "Xml/Levels/LevelsSG3". A missing asset makes levelsText null and the next line
            // throws, which lands in the catch.
            var levelsText = Resources.Load<TextAsset>("Xml/Levels/LevelsSG" + ActualID);
            string levelsString = levelsText.text;

            data = levelsContainer.Deserialize(new StringReader(levelsString)) as LevelData;

            status = true;
        }catch (Exception e){
            Debug.LogError(e);
        }

        Debug.LogFormat("Caricamento del livello (id: {0}) operazione eseguita con successo: {1}.", ActualID, status);

        // On failure this returns the placeholder LevelData with only id set, so maxX is 0 and
        // Waves is null for the later steps.
        return data;
    }

    /// <summary>
    /// Metodo per la lettura dei dati degli enemies da xml
    /// </summary>
    private EnemyData[] ReadEnemiesData()
    {
        try
        {
            //LETTURA DEI DATI DALL'XML
            XmlSerializer enemiesContainer = new XmlSerializer(typeof(EnemiesCollectorData));
            TextAsset enemyText = Resources.Load<TextAsset>("Xml/Enemy/EnemiesSG");
            string enemyString = enemyText.text;
            EnemiesCollectorData collection = enemiesContainer.Deserialize(new StringReader(enemyString)) as EnemiesCollectorData;

            Debug.LogFormat("N° nemici caricati da Xml: {0}", collection.Enemies.Length);

            return collection.Enemies;
        }
        catch(Exception e)
        {
            Debug.LogErrorFormat("Errore nel caricamento dei dati dei nemici (exception: {0})", e);
        }

        return null;
    }

    /// <summary>
    /// Metodo per il caricamento di tutte le prefabs degli enemies
    /// </summary>
    /// <returns></returns>
    private GameObject[] LoadAllEnemiesPrefabs()
    {
        GameObject[] loadedEnemies = null;

        try
        {
            // LoadAll returns an empty array rather than throwing when the folder holds no
            // prefabs, so a count of 0 here means nothing was found.
            loadedEnemies = Resources.LoadAll<GameObject>("Prefabs/Enemies");
            Debug.LogFormat("Caricamento dei prefabs dei nemici completato! ({0} nemici caricati)", loadedEnemies.Length);
        }
        catch(Exception e)
        {
            Debug.LogErrorFormat("Errore nel caricamento dei prefabs dei nemici, CARICAMENTO FALLITO (exception: {0})", e);
        }

        return loadedEnemies;
    }

    /// <summary>
    /// Metodo per la lettura dei dati della nave del giocatore
    /// </summary>
    PlayerData ReadPlayerData(int PlayerID)
    {   
        PlayerData controlledPlayerData = null;
        try
        {
            //LETTURA DEI DATI DALL'XML
            XmlSerializer playersContainer = new XmlSerializer(typeof(PlayersCollectorData));
            var playerText = Resources.Load<TextAsset>("Xml/Player/PlayerSG");
            string playerString = playerText.text;
            PlayersCollectorData collection = playersContainer.Deserialize(new StringReader(playerString)) as PlayersCollectorData;

            // PlayerID is used as an array index, not matched against an id field, so the ship
            // enum value must equal the position of the ship in PlayerSG. An out-of-range value is
            // caught and the method returns null.
            controlledPlayerData = collection.Players[PlayerID];

            Debug.Log("Caricamento dei dati del Player eseguito con successo!");
        }
        catch(Exception e)
        {
            Debug.LogErrorFormat("Errore nel caricamento dei dati dei players (exception: {0})", e);
        }

        return controlledPlayerData;
    }

    /// <summary>
    /// Metodo per la lettura dei dati delle armi
    /// </summary>
    private WeaponData[] ReadWeaponsData()
    {
        try
        {
            //LETTURA DEI DATI DALL'XML
            XmlSerializer weaponsContainer = new XmlSerializer(typeof(WeaponCollectorData));
            var weaponsText = Resources.Load<TextAsset>("Xml/Weapon/WeaponsSG");
            string weaponsString = weaponsText.text;
            WeaponCollectorData collection = weaponsContainer.Deserialize(new StringReader(weaponsString)) as WeaponCollectorData;

            Debug.LogFormat("Caricamento delle armi eseguito con successo! ({0} armi caricate)", collection.Weapons.Length);

            return collection.Weapons;
        }
        catch(Exception e)
        {
            Debug.LogErrorFormat("Errore nel caricamento dei dati delle armi (exception: {0})", e);
        }

        return null;
    }

    /// <summary>
    /// Metodo per il caricamento di tutti i waypoints per le traiettorie su ognuno degli enemies
    /// </summary>
    /// <returns></returns>
    private WaypointsData[] LoadAllWaypoints()
    {
        WaypointsData[] loadedWaypoints = null;

        try
        {
            XmlSerializer waypointsContainer = new XmlSerializer(typeof(WaypointsCollector));
            var waypointsText = Resources.Load<TextAsset>("Xml/Waypoints/WaypointsSG");
            string waypointsString = waypointsText.text;
            WaypointsCollector collection = waypointsContainer.Deserialize(new StringReader(waypointsString)) as WaypointsCollector;
            loadedWaypoints = collection.pointsList;

            Debug.LogFormat("Caricamento dei Waypoints avvenuto con successo! ({0} percorsi caricati)", loadedWaypoints.Length);
        }
        catch
        {
            Debug.LogError("Errore nel caricamento dei dati dei waypoint, CARICAMENTO FALLITO!");
        }

        return loadedWaypoints;
    }

    /// <summary>
    /// Metodo per il caricamento dei dati dei gradi da file xml
    /// </summary>
    private GradiCollection LoadAllGradi()
    {
        GradiCollection loadedGradi = null;

        try
        {
            XmlSerializer gradiContainer = new XmlSerializer(typeof(GradiCollection));
            var gradiText = Resources.Load<TextAsset>("Xml/Gradi/GradiSE");
            string gradiString = gradiText.text;
            loadedGradi = gradiContainer.Deserialize(new StringReader(gradiString)) as GradiCollection;
        }
        catch
        {
            Debug.LogError("Errore nel caricamento dei dati dei gradi, CARICAMENTO FALLITO!");
        }

        return loadedGradi;
    }

    /// <summary>
    /// Metodo per la ricerca del livello successivo al livello id corrente preso in input
    /// </summary>
    private int NextLevelIDLoader(int Gamemode, int actualLevelID)
    {
        int nextLevelIDFind = -1;
        try{
            // Only campaign and exploration have an ordered level list; any other mode returns -1
            // without reading a file.
            if (Gamemode == (int)GamemodesID.GAMEMODE_CAMPAIGN || Gamemode == (int)GamemodesID.GAMEMODE_EXPLORATION){
                 //carico i livelli della gamemode
                Gamemode gamemodeInfo = new Gamemode();
                TextAsset textXmlGamemodeInfo = Resources.Load<TextAsset>("Xml/Gamemodes/Gamemode" + Gamemode); 
                XmlSerializer gamemodeContainerLoad = new XmlSerializer(typeof(Gamemode));
                string gamemodeInfoString = textXmlGamemodeInfo.text;
                gamemodeInfo = gamemodeContainerLoad.Deserialize(new StringReader(gamemodeInfoString)) as Gamemode;

                //scorro fino a che non trovo il livello corrente e carico quello successivo, se è l'ultimo lo lascio come -1
                int i = 0;
                foreach (LevelData l in gamemodeInfo.Levels){
                    // Only the entry at index i+1 is taken, and the bound check keeps i+1 inside
                    // the array. If the same id appears more than once, the last match wins.
                    if(l.id == actualLevelID && i < gamemodeInfo.Levels.Length - 1)
                    {
                        nextLevelIDFind = gamemodeInfo.Levels[i+1].id;
                    }
                    i++;
                }
            }
        }catch (Exception e){
            Debug.LogErrorFormat("Errore nella ricerca del livello successivo (livello attuale: {0})", actualLevelID);
        }
        return nextLevelIDFind;
    }

    /// <summary>
    /// Metodo per caricare un oggetto GameObject da resources
    /// </summary>
    private GameObject LoadPrefabResources(string fileName, string folderResources)
    {
        GameObject loadedObj = null;
        try{
            loadedObj = Resources.Load<GameObject>(folderResources + fileName);
        }
        catch (Exception e){
            Debug.LogErrorFormat("Errore nel caricamento del prefab dalla cartella resources (file name: {0}, file folder: {1})", fileName, folderResources);
        }
        return loadedObj;
    }

    /// <summary>
    /// Metodo per caricare una clip audio da resources
    /// </summary>
    AudioClip LoadAudioClipResources(string fileName, string folderResources)
    {
        AudioClip loadedObj = null;
        try
        {
            loadedObj = Resources.Load<AudioClip>(folderResources + fileName);
        }
        catch (Exception e)
        {
            Debug.LogErrorFormat("Errore nel caricamento della clip audio dalla cartella resources (file name: {0}, file folder: {1})", fileName, folderResources);
        }
        return loadedObj;
    }

    /// <summary>
    /// Metodo per la creazione degli oggetti in gioco: ambiente, player e camera
    /// </summary>
    void InstantiateAllObjects()
    {
        InstatiateEnviroment();
        InstantiatePlayer();
        InstantiateCamera();
    }

    /// <summary>
    /// Metodo per instanziare l'ambiente di gioco (stelle)
    /// </summary>
    void InstatiateEnviroment()
    {
        //Instantiate Stars
        GameObject Boards = new GameObject();
        Boards.name = "Stelle";
        // The stars span the level width plus a 50-unit margin on each side, one column per unit
        // and 3 stars per column. For maxX = 100 that is 301 columns, so 903 stars.
        for (float j = -actualLevel.maxX - 50; j <= actualLevel.maxX + 50; j++)
        {
            for (int i = 0; i < 3; i++)
            {
                // x jitters by ±1 around the column. The float Range is inclusive, while the int
                // overloads for y and z exclude the upper bound, so y is in -40..19 and z in
                // 50..79, which keeps the stars behind the play area.
                GameObject asteroid = Instantiate(star, new Vector3(UnityEngine.Random.Range(j - 1f, j + 1f), UnityEngine.Random.Range(-40, 20), UnityEngine.Random.Range(50, 80)), Quaternion.identity);
                float val = UnityEngine.Random.Range(0.1f, 1.0f);
                asteroid.transform.localScale = new Vector3(val, val, val);
                asteroid.transform.SetParent(Boards.transform);
                // The stars are marked static because they never move once placed.
                asteroid.isStatic = true;
            }
        }
    }

    /// <summary>
    /// Metodo per instanziare il giocatore
    /// </summary>
    void InstantiatePlayer()
    {
        //instanzio il player
        GameObject prefPlayer = LoadPrefabResources("PlayerPrefab0", "Prefabs/Players/");
        // Every ship uses the same prefab. The chosen ship changes only the data and sounds set
        // later in SetPlayerData.
        player = Instantiate(prefPlayer, Vector3.zero, Quaternion.identity);
    }

    /// <summary>
    /// Metodo per instanziare la camera
    /// </summary>
    void InstantiateCamera()
    {
        //instanzio la camera
        myCamera = Instantiate(myCamera, cameraPos, cameraRot);
    }

    /// <summary>
    /// Metodo per settare i dati in gioco del giocatore, nemici ecc di default
    /// </summary>
    void SetAllData()
    {
        //passo tutti i dati per la generazione e creazione dello SpawnerEnemy
        spawn.SetAllSpawnerData(actualLevel.Waves, enemyDataCollection, WeaponsData, listaWaypoints, prefabsEnemies, actualLevelSave.Gamemode, actualLevel.maxX);

        //passo tutti i dati per salvare lo storico delle cose da salvare nel file xml di salvataggio
        if(actualLevelSave.Gamemode != (int)GamemodesID.GAMEMODE_VS){
            //mostro i valori per la creazione dell'ondata da salvare esattamente come fatto nello SpawnerEnemy
            spawn.SetSaveData(actualLevelSave.Level.ActualWave, actualLevelSave.Level.ActualEnemy);
        }

        // nextLevelID is -1 when there is no following level.
        gamegestor.SetGestorData(actualLevel.maxX, actualLevelSave, gradiData, nextLevelID);

        SetPlayerData();
        SetCameraData();
    }

    /// <summary>
    /// Metodo per impostare i dati del giocatore
    /// </summary>
    void SetPlayerData()
    {
        //costruisco il player
        player.name = "Player";
        player.tag = "Player";
        // Layer 10 must match the player layer set in the project's layer and physics settings.
        player.layer = 10;//layer 10 uguale al giocatore

        //Collego lo script
        PlayerBehaviour playerBeh = player.AddComponent<PlayerBehaviour>();

        //Arma del player
        GameObject gunPlayer = new GameObject();
        // The weapon and voice objects start at the player's pose, and once parented they follow
        // the ship.
        gunPlayer.transform.position = playerBeh.gameObject.transform.position;
        gunPlayer.transform.rotation = playerBeh.gameObject.transform.rotation;
        gunPlayer.name = "PlayerWeapon";
        gunPlayer.transform.parent = player.transform;
        WeaponBehaviour weaponPlayer = gunPlayer.AddComponent<WeaponBehaviour>();
        // The ship's Weapon value is an index into the WeaponsSG array, not a weapon id.
        weaponPlayer.SetWeaponData(WeaponsData[playerData.Weapon]);

        //Gestore del sonoro del player
        GameObject vox = new GameObject();
        vox.tag = "Sound";
        vox.transform.position = playerBeh.gameObject.transform.position;
        vox.transform.rotation = playerBeh.gameObject.transform.rotation;
        vox.name = "GestoreVocale";
        vox.transform.parent = player.transform;
        playerBeh.vocal = vox.AddComponent<VocalGestorGame>();

        //Set audio location
        AudioClip cpsMove = LoadAudioClipResources(playerData.SoundMove, "Sounds/Movement/");
        AudioClip cpsMoveChange = LoadAudioClipResources(playerData.SoundChangeMove, "Sounds/Movement/");
        AudioClip cpsHit = LoadAudioClipResources(playerData.SoundHit, "Sounds/Hit/");
        AudioClip cpsExplosion = LoadAudioClipResources(playerData.SoundExplosion, "Sounds/Explosion/");
        AudioClip cpsIngaggio = LoadAudioClipResources("LockIn", "Sounds/Ingaggio/");

        //Set movimento
        playerBeh.SetPlayerData(playerData.id, playerData.Life, weaponPlayer, playerData.Velocity, playerData.angVelocity, cpsMove, cpsMoveChange, cpsHit, cpsIngaggio, cpsExplosion);

        //AudioSource player movimento
        playerBeh.audioMove = player.AddComponent<AudioSource>();
        playerBeh.audioIngaggio = player.AddComponent<AudioSource>();
        playerBeh.audioExplosion = player.AddComponent<AudioSource>();
        // The weapon's AudioSource lives on the weapon child, so shot sounds play from that child
        // object.
        playerBeh.weapon.audioWeapon = playerBeh.weapon.gameObject.AddComponent<AudioSource>();
        playerBeh.SetAudioSources();
        // This is the scene's listener, so the camera prefab should not carry its own listener.
        player.AddComponent<AudioListener>();
    }

    /// <summary>
    /// Metodo per la gestione dei dati della camera
    /// </summary>
    void SetCameraData()
    {
        myCamera.name = "Camera";
        myCamera.tag = "MainCamera";
        CameraBehaviour camBhv = myCamera.AddComponent<CameraBehaviour>();
        // Camera speed is half the ship's speed, so a Velocity of 8 gives vPos = 4.
        camBhv.vPos = playerData.Velocity * 5f / 10f;
    }

    /// <summary>
    /// Metodo per la terminazione della fase di loading dei dati del livello
    /// </summary>
    void LoadEnd()
    {
        //sblocco il gioco: setto false i valori isPause e isOver del gestore del gioco
        gamegestor.isPause = false;
        gamegestor.isOver = false;

        //Fine caricamento, distruggo questo componente
        Destroy(this);
    }
}

/// <summary>
/// Classi Extra 
/// </summary>
[XmlRoot("Level")]
public class LevelData
{
    [XmlAttribute("maxX")]
    public float maxX;
    [XmlAttribute("id")]
    public int id;
    [XmlArray("LanguageNames")]
    [XmlArrayItem("LanguageName")]
    public string[] names;
    [XmlArray("Waves")]
    [XmlArrayItem("Wave")]
    public WaveData[] Waves;
}

public class WaveData
{
    [XmlAttribute("numero")]
    public int n;
    [XmlAttribute("deltaTbeforeStart")]
    public float deltaTimeBeforeStart;
    [XmlAttribute("type")]
    public string wavetype;
    [XmlArray("Enemies")]
    [XmlArrayItem("Enemy")]
    public EnemyData[] Enemies;
}


public class LoadSpaceEncounterData_global : MonoBehaviour
{
    public Language language;
    //this variable controls the status of the existance.
    static bool created = false;

    void Awake()
    {
        // The static flag outlives scene reloads, so the globals are set only by the first
        // instance ever awakened in the process.
        if (!created)
        {
            SpaceEncounter_global.language = this.language;
            SpaceEncounter_global.device = DeviceType.PC;

            created = true;
        }
    }

    void Start()
    {
        // The object exists only to seed the globals, and it removes itself after the first frame.
        Destroy(this.gameObject);
    }
}
