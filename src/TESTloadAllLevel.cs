/*
 * Checks the game's XML and audio resources when this object wakes and logs what it finds. Awake
 * reads every level file by index, logs each level and wave, and reports any wave lacking its
 * introduction clip in either language. It then loads the weapons and builds a WeaponBehaviour on
 * a new object for each, reads the enemy list, and loads the waypoint and Gradi files. Each reader
 * catches its exceptions and logs them, returning a placeholder level, an empty weapon array or
 * null instead, so Awake carries on after a failed file. Start then clears all PlayerPrefs.
 */
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public class TESTloadAllLevel : MonoBehaviour {

    /// <summary>
    /// Weapon entries from the weapons XML, empty when that load fails; ReadWeaponsData's local and
    /// LoadAllCompleteWeapons's parameter share this name and hide it inside those methods.
    /// </summary>
    WeaponData[] weaponsData;
    WeaponBehaviour[] Weapons;
    /// <summary>
    /// Null when the enemy XML could not be read before the array was made.
    /// </summary>
    EnemyBehaviour[] enemies;

    void Awake()
    {
        //list all LevelData files
        int numberOfLevelData = Resources.LoadAll("Xml/Levels").Length;
        // Level files are fetched by index as LevelsSG0 up to count minus one, where count is
        // every asset under Xml/Levels; with 3 assets, LevelsSG0, LevelsSG1 and LevelsSG2 are
        // read, and a number that has no file yields the placeholder level.
        LevelData[] allLevelsData = new LevelData[numberOfLevelData];
        for (int i = 0; i < numberOfLevelData; i++)
        {
            allLevelsData[i] = ReadLevelData(i);
        }
        int index = 0;
        foreach(LevelData level in allLevelsData) {
            // A failed load returns a level with one empty name and no waves.
            Debug.LogFormat("Level N° {0}, id: {1}, name: {2}, n waves: {3}", index, level.id, level.names[0],level.Waves.Length);
            foreach(WaveData wave in level.Waves) {
                Debug.LogFormat("Wave type: {0}, n° enemies: {1}", wave.wavetype, wave.Enemies.Length);

                //null sound test
                for(int i = 0; i < 2; i++)
                {
                    // The folder number i is also the language: 0 and 1 match Inglese and Italiano
                    // as the message below prints them; wave type 3 with i = 1 looks for
                    // Sounds/Frasi_gioco/1/WaveType/3_1.
                    AudioClip clip = LoadAudioClipResources(wave.wavetype + "_" + i, "Sounds/Frasi_gioco/"+i+"/WaveType/");
                    // Resources.Load gives null for a path with no clip, so null here means the
                    // file is absent.
                    if(clip == null)
                    {
                        Debug.LogErrorFormat("ERROR: missing wave (id: {0}) introduction for {1} language (level: {2}-{3}, wave n°: {4})!", wave.wavetype, i == 0 ? Language.Inglese : Language.Italiano, level.id, level.names[0], wave.n);
                    }

                }
                
            }
            index++;
        }

        //leggo l'array di dati di armi
        weaponsData = ReadWeaponsData();
        //uso l'array di dati per creare i Behaviour degli oggetti, aggiungendoci audio clip e prefab da caricare
        Weapons = LoadAllCompleteWeapons(weaponsData);

        enemies = ReadEnemiesData();

        LoadAllWaypoints();

        LoadAllGradi();
        
    }

    void Start()
    {
        // Removes every key stored in PlayerPrefs each time this object starts.
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// Deserializes the level file for one index; the returned id and names come from the file
    /// itself, not from ActualID, unless loading fails.
    /// </summary>
    LevelData ReadLevelData(int ActualID)
    {
        Debug.LogFormat("Richiesto il caricamento del livello: {0}", ActualID);
        bool resultDebug = false;
        // The defaults are set before trying so a failed load still returns something that Awake
        // can index with names[0] and loop over without a null check.
        LevelData result = new LevelData();
        result.id = ActualID;
        result.names = new string[] { string.Empty };
        result.Waves = new WaveData[0];
        try
        {
            XmlSerializer s = new XmlSerializer(typeof(LevelData));
            // A missing asset makes Resources.Load return null and .text throw, and bad XML makes
            // Deserialize throw; both land in the catch below and leave the defaults.
            string xmlstr = Resources.Load<TextAsset>("Xml/Levels/LevelsSG" + ActualID).text;
            var reader = new StringReader(xmlstr);
            result = s.Deserialize(reader) as LevelData;
            reader.Close();
            resultDebug = true;
        }
        catch (System.Exception ex)
        {
            Debug.LogErrorFormat("Errore nel caricamento dei dati dei livelli (ex: {0})", ex);
        }
        Debug.LogFormat("Caricamento del livello (id: {0}) operazione eseguita con successo: {1}", ActualID, resultDebug);
        return result;
    }

    /// <summary>
    /// Joins folder and file name directly, so the folder must end in a slash; returns null when no
    /// clip is found at that path.
    /// </summary>
    AudioClip LoadAudioClipResources(string fileName, string folderResources)
    {
        AudioClip result = null;

        try
        {
            result = Resources.Load<AudioClip>(folderResources + fileName);
        }
        catch (System.Exception e)
        {
            Debug.LogErrorFormat("Errore nel caricamento della clip audio (da: {0}, exception: {1})", folderResources + fileName,e);
        }

        return result;
    }

    WeaponData[] ReadWeaponsData()
    {
        Debug.Log("Procedo al caricamento dell'array delle armi del gioco");
        WeaponData[] weaponsData = new WeaponData[0];
        try
        {
            XmlSerializer s = new XmlSerializer(typeof(WeaponCollectorData));
            string xmlstr = Resources.Load<TextAsset>("Xml/Weapon/WeaponsSG").text;
            var reader = new StringReader(xmlstr);
            WeaponCollectorData data = s.Deserialize(reader) as WeaponCollectorData;
            weaponsData = data.Weapons;
            Debug.Log("Caricamento delle armi eseguito con successo");
        }
        catch (System.Exception e)
        {
            Debug.LogErrorFormat("Errore nel caricamento dei dati delle armi: " + e.Data + " Problema alla linea: " + e.Source);
        }
        // Empty when loading failed.
        return weaponsData;
    }

    /// <summary>
    /// Builds one WeaponBehaviour per entry, keeping the entries' order and count in the returned
    /// array.
    /// </summary>
    WeaponBehaviour[] LoadAllCompleteWeapons(WeaponData[] weaponsData)
    {
        Debug.Log("Inizio la creazione di tutti i WeaponBehaviour importati dal database");

        WeaponBehaviour[] finalWeapons = new WeaponBehaviour[weaponsData.Length];

        // i advances with the foreach so each behaviour lands at its entry's index.
        int i = 0;
        foreach (WeaponData weapon in weaponsData)
        {
            // Each behaviour is put on an object of its own. The clip and prefab loaded here are
            // not passed on; the one-argument SetWeaponData loads its own.
            WeaponBehaviour wB = new GameObject().AddComponent<WeaponBehaviour>();
            AudioClip wS = LoadAudioClipResources(weapon.WeaponSound, "Sounds/Shooting/");
            GameObject wPB = LoadPrefabResources("Bullet" + weapon.typeofShot, "Prefabs/Weapons/");

            wB.SetWeaponData(weapon);
            finalWeapons[i] = wB;
            i++;
            
        }

        return finalWeapons;
    }
    
    //leggo l'xml dei nemici e restituisco un vettore di behaviour dei nemic
    EnemyBehaviour[] ReadEnemiesData()
    {
        // Stays null if reading or deserializing throws; if a throw comes after the array is made,
        // the partly filled array is returned instead.
        EnemyBehaviour[] EnemiesV = null;
        Debug.Log("Procedo al caricamento dei dati dei nemici...");
        try
        {
            XmlSerializer s = new XmlSerializer(typeof(EnemiesCollectorData));
            string xmlstr = Resources.Load<TextAsset>("Xml/Enemy/EnemiesSG").text;
            var reader = new StringReader(xmlstr);
            EnemiesCollectorData data = s.Deserialize(reader) as EnemiesCollectorData;

            Debug.LogFormat("N° nemici caricati da Xml: {0}.\nProcedo con la creazione dei beahviour...",data.Enemies.Length);
            EnemiesV = new EnemyBehaviour[data.Enemies.Length];

            int i = 0;
            foreach (EnemyData ene in data.Enemies)
            {
                //creo behaviour
                EnemyBehaviour enemyBehaviour = new EnemyBehaviour();

                //importo la clip audio presente in resources
                AudioClip enemyMoveSoundTmp = LoadAudioClipResources(ene.SoundMove, "Sounds/Movement/");
                AudioClip enemyChangeMoveSoundTmp = LoadAudioClipResources(ene.SoundChangeMove, "Sounds/Movement/");
                AudioClip enemyExplosionSoundTmp = LoadAudioClipResources(ene.SoundExplosion, "Sounds/Explosion/");
                AudioClip enemyHitSoundTmp = LoadAudioClipResources(ene.SoundExplosion, "Sounds/Hit/");

                //salvo in cs

                EnemiesV[i] = enemyBehaviour;
                i++;
            }

        }
        catch (System.Exception e)
        {
            Debug.LogErrorFormat("Errore nel caricamento dei dati dei nemici (ex: {0})", e);
        }

        return EnemiesV;
    }
    /// <summary>
    /// Returns the deserialized waypoint paths, or null when the file is missing or invalid; the
    /// success log reports how many paths it holds.
    /// </summary>
    WaypointsData[] LoadAllWaypoints()
    {
        Debug.Log("Inizio del caricamento dei dati dei Waypoint");
        WaypointsData[] points = null;
        try
        {
            XmlSerializer s = new XmlSerializer(typeof(WaypointsCollector));
            string xmlstr = Resources.Load<TextAsset>("Xml/Waypoints/WaypointsSG").text;
            var reader = new StringReader(xmlstr);
            WaypointsCollector data = s.Deserialize(reader) as WaypointsCollector;
            points = data.pointsList;
            Debug.Log("Caricamento dei Waypoints avvenuto con successo, numero di percorsi disponibili: " + points.Length);
        }
        catch(System.Exception)
        {
            Debug.LogError("Errore nel caricamento dei dati dei waypoint, CARICAMENTO FALLITO!");
        }

        return points;
    }

    /// <summary>
    /// Returns the whole Gradi document as one GradiCollection, or null when it cannot be loaded or
    /// parsed.
    /// </summary>
    GradiCollection LoadAllGradi()
    {
        GradiCollection gradi = null;
        try
        {
            XmlSerializer s = new XmlSerializer(typeof(GradiCollection));
            string xmlstr = Resources.Load<TextAsset>("Xml/Gradi/GradiSE").text;
            var reader = new StringReader(xmlstr);
            gradi = s.Deserialize(reader) as GradiCollection;
        }
        catch (System.Exception)
        {
            Debug.LogError("Errore nel caricamento dei dati dei gradi, CARICAMENTO FALLITO!");
        }

        return gradi;
    }

    /// <summary>
    /// Same pattern as LoadAudioClipResources for prefabs: the path is folder plus name, and null
    /// comes back when nothing is found there.
    /// </summary>
    GameObject LoadPrefabResources(string fileName, string folderResources)
    {
        GameObject result = null;

        try
        {
            result = Resources.Load<GameObject>(folderResources + fileName);
        }
        catch (System.Exception)
        {
            Debug.LogError("Errore nel caricamento del Prefab: " + fileName);
        }

        return result;
    }
}
