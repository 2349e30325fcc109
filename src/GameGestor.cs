using UnityEngine;
using System.Collections;
using System.IO;
using System.Xml.Serialization;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

//gestore del gioco
public class GameGestor : MonoBehaviour {
    

    public bool isPause;
    public bool isOver;
    public bool isStarted;

    public bool isLastDestroyed = true;

    bool isWin;

    GuiResources ResourcesGUI;

    [Header("GUI Points")]
    public Text pointsTxt;          // testo per il punteggio attuale
    public Text gradoTxt;           // testo per il grado attuale
    public Text galaxyTxt;          // testo per il nome della galassia attuale
    public Text NemiciTxt;          // testo per il numero di nemici (fisso)
    public Text NemiciDTxt;         // testo per il numero di nemici distrutti 
    public Text NemiciFTxt;         // testo per il numero di nemici fuggiti

    [Header("Bars")]
    public Text LifeTxt;            // testo per la vita (fisso)
    public Image LifeBar;           // immagine della barra della vita
    public Image GunBar;            // immagine della barra del riscaldamento delle armi

    [Header("Nemici presenti in scena")]
    public int nNemiciOnScreen;     // numero di nemici presenti in scena

    public bool isPlayerShooting;   // se il player è in azione (barra del riscaldamento delle armi aggiornata dall'arma attuale)
    public float maxX;              // x massima per l'azione di sparo

    public bool endMenuStarted;     // se il menu di fine livello è attivo

    int actualGrado;                // grado attuale
    public GradiCollection gradi;   // dati del grado attuale

    public Save actualSave = new Save();        // salvataggio attuale
    public int nextLevelID;         // prossimo livello

    int Punteggio;                  // punteggio totale temporaneo

    public List<EnemyBehaviour> enemiesList = new List<EnemyBehaviour>();   // lista dei nemici attualmente presenti in scena

    public bool inputFreezed;       // se non si prende l'input in gioco

    public VocalGestorGame Vocal;   // gestore delle musiche/audio clips
    SpawnerEnemyGestor spawng;      // spawner dei nemici

    // coroutine per caricare la scena di: HUB, HYPERSPACE
    public AsyncOperation async;


    /// <summary>
    /// Runs before any SetGestorData call made after this object is created, so the galaxy label
    /// uses the Level id from the default Save unless the data is set before the first frame.
    /// </summary>
    void Start () {
        // prendo i componenti
        Vocal = FindObjectOfType<VocalGestorGame>();
        spawng = gameObject.GetComponent<SpawnerEnemyGestor>();

        // se il testo della galassia è attivo ci scrivo il nome del livello
        if(galaxyTxt.IsActive()) galaxyTxt.text = LoadLevelNames(actualSave.Level.id)[(int) SpaceEncounter_global.language];

        // The entry phrases play only when the scene opens with isStarted still false.
        if (!isStarted)
        {
            if (Vocal != null)
                Vocal.SetUp_StartEnter_GamePhrases();
        }

        UpdateUI();
    }
	
	/// <summary>
	/// While the end menu is open, only EndMenuGestor reads input; pause handling runs only once
	/// play has started.
	/// </summary>
	void Update () {
        if(!endMenuStarted)
        {
            if (isStarted) PauseGestor();
        }
        else {
            EndMenuGestor();
        }
        
    }

    // gestione degli input utilizzabili nei menu
    public int MenuInputGestor()
    { 
        // 0 == niente
        // 1 == compass
        // 2 == conferma
        // 5 == torna indietro

        int menuInput = 0;

        // Returns 0 while input is frozen, so a frozen menu ignores every key until inputFreezed
        // is cleared.
        if (!inputFreezed)
        {
            if (
                    (Input.GetKeyUp(KeyCode.Tab)) ||
                    (Input.GetKeyUp(KeyCode.RightArrow)) ||
                    (Input.GetKeyUp(KeyCode.JoystickButton5))
               ) menuInput = 1;

            else if (
                (Input.GetKeyUp(KeyCode.Space)) ||
                (Input.GetKeyUp(KeyCode.Return)) ||
                (Input.GetKeyUp(KeyCode.JoystickButton0))
                ) menuInput = 2;

            else if (
                (Input.GetKeyUp(KeyCode.Escape)) ||
                (Input.GetKeyUp(KeyCode.JoystickButton1))
              ) menuInput = 5;

        }


        return menuInput;
    }


    // gestione del pause
    void PauseGestor() {
        if (!isOver)
        {
            if (isPause)
            {
                switch (MenuInputGestor())
                {

                    //chiudo altrimenti 
                    case 2:

                        EscFromPause();

                        break;

                    //Esco dal gioco e torno al mainmenu
                    case 5:

                        // Input is frozen before saving and leaving so that a second Escape cannot
                        // start a second scene load.
                        inputFreezed = true;
                        SaveCreator();
                        ReturnToMain();
                        break;

                }
              
            }
            else
            {
                // Escape alone opens pause; any other key leaves the game running.
                if (MenuInputGestor() == 5) {
                    SetUpPause();
                }
            }
        }
    }


    //attivazione menu di pausa, metto pausa sul gioco
    void SetUpPause()
    {
        Debug.Log("--> ENTRATO IN PAUSA, isPause=true, inputFreezed=true");
        isPause = true;
        // Freezing input here means MenuInputGestor returns 0 while paused until inputFreezed is
        // cleared.
        inputFreezed = true;

        // Only enemies in enemiesList get their audio paused, so an enemy must be added to the
        // list when spawned to be silenced.
        foreach (EnemyBehaviour enemy in enemiesList)
        {
            enemy.PauseAllAudioSource(true);
        }
        Vocal.SetUpPausePhrase();
    }

    // uscita dalla modalità pausa, riprendo tutto
    void EscFromPause()
    {

        Debug.Log("--> USCITO DALLA PAUSA, isPause=false, inputFreezed=false");
        foreach (EnemyBehaviour enemy in enemiesList)
        {
            enemy.PauseAllAudioSource(false);
        }

        inputFreezed = false;
        isPause = false;
    }

    // se l'ultimo nemico è stato spawnato
    public void LastEnemySpawned()
    {
        // Cleared when the last enemy of a wave appears; the spawner moves to the next wave only
        // after EnemyDestroyed or EnemyEscaped sets it back to true.
        isLastDestroyed = false;
    }

    public void Level_Win()
    {
        // isOver makes PlayerDamaged, EnemyDestroyed and EnemyEscaped ignore later events, and
        // stops the spawner.
        isOver = true;
        isWin = true;

        // Salvataggio permanente della missione completata
        PlayerPrefs.SetString("GamemodeSave" + actualSave.Gamemode, SaveSerializzator(actualSave));

        //aggiorno il punteggio di gioco
        int punteggioSave = PlayerPrefs.GetInt("Punti");
        // Punteggio holds only points earned since SetGestorData, so each win adds this session's
        // points once to the lifetime total.
        punteggioSave += Punteggio;

        //salvo il punteggio per il grado
        PlayerPrefs.SetInt("Punti", punteggioSave);

        Debug.Log("Livello Completato!");
        Debug.LogFormat("--> PUNTEGGIO TOTALE AGGIORNATO: {0}", punteggioSave);
        Debug.LogFormat("FINE LIVELLO - punti tot: {0}, punti missione: {1} - {2}.", punteggioSave, actualSave.Punti, Punteggio);

        Vocal.StopAudioStrumenti();

        //controllo se sono stato promosso
        bool promozione = isBeenPromoted(punteggioSave, actualGrado);

        // setto le frasi di fine gioco appropriate
        Vocal.SetUpEndGamePhrases_Win(actualSave.Punti, actualSave.nNemiciDistrutti, actualSave.nNemiciFuggiti, promozione, punteggioSave, actualGrado, isLastOfGamemode(nextLevelID));
    }


    /// <summary>
    /// Enemies are found by tag, not through enemiesList, so anything tagged "Enemy" is destroyed;
    /// the list is then cleared to match.
    /// </summary>
    public void Level_Failed()
    {
        isOver = true;
        isWin = false;
        Debug.Log("Livello Fallito!");
        GameObject[] enemyObjs = GameObject.FindGameObjectsWithTag("Enemy");
        foreach(GameObject enemy in enemyObjs)
        {
            Destroy(enemy);
        }

        enemiesList.Clear();

        Vocal.StopAudioStrumenti();

        Vocal.SetUpEndGamePhrases_Lose();

    }

    void EndMenuGestor()
    {

        switch (MenuInputGestor())
        {
            case 2:
                // After a loss, or after the mode's last level, confirm does nothing; only back (5)
                // leaves.
                if (isWin && !isLastOfGamemode(nextLevelID))
                {
                    inputFreezed = true;
                    SaveCreator();
                    GoToNextMission();
                }

                break;

            case 5:

                if (isWin)
                {
                    inputFreezed = true;

                    // gamemode storico (0) o campagna libera (2)
                    if (actualSave.Gamemode == 0 || actualSave.Gamemode == 2)
                    {
                        // A nextLevelID of -1 marks the end of the mode, so the save slot is
                        // emptied instead of pointing at a level that does not exist.
                        if (isLastOfGamemode(nextLevelID))
                        {
                            ResetSave();
                        }
                        else
                        {
                            SaveCreator();
                        }
                    }
                }
                else
                {
                    // After a loss, SaveCreator keeps the current level id with zeroed progress,
                    // so the mission restarts from the beginning.
                    SaveCreator();
                }

                ReturnToMain();
                break;

        }
    }

    /// <summary>
    /// Ranks must be sorted by rising pointsNeeded: the loop keeps the last index reached. For
    /// example, thresholds {0, 100, 500} with 350 points give newg = 1. A player already at the top
    /// rank skips the check and is never promoted.
    /// </summary>
    bool isBeenPromoted(int points, int actualg) {
        bool promoted = false;
        int newg = 0;
        if(actualg < gradi.gradi.Length - 1) {
            for (int i = 0; i < gradi.gradi.Length; i++)
            {
                if (points >= gradi.gradi[i].pointsNeeded) newg = i;
            }
            // Rank only rises; a lower computed rank never demotes the stored one.
            if(actualg < newg) {
                
                actualGrado = newg;
                PlayerPrefs.SetInt("GradoPlayer", actualGrado);
                promoted = true;
                Debug.Log("PROMOZIONE DI GRADO!");
            }
            Debug.LogFormat("GRADO ATTUALE: {0}.", gradi.gradi[newg].name);
        }
        return promoted;
    }

    bool isLastOfGamemode(int nextID)
    {
        return nextID == -1;
    }



    #region UI_METHODS

    // player danneggiato
    public void PlayerDamaged() {
        if (!isOver)
        {
            Debug.Log("Player danneggiato");
            UpdateUI();
        }
    }

    // quando un nemico viene distrutto
    public void EnemyDestroyed(int EnemyValue, bool isLast)
    {
        if (!isOver)
        {
            // Each enemy is worth ten times its value: EnemyValue 3 adds 30 points to both the
            // mission total and the session total.
            Debug.Log("NEMICO DISTRUTTO! Punti Guadagnati:" + (EnemyValue * 10));
            actualSave.Punti += EnemyValue * 10;
            Punteggio += EnemyValue * 10;
            actualSave.nNemiciDistrutti += 1;
            UpdateUI();
            if (isLast)
            {
                isLastDestroyed = true;
            }
        }
    }

    // nemico arrivato in fondo senza essere distrutto
    public void EnemyEscaped(bool isLast)
    {
        if (!isOver)
        {
            Debug.Log("NEMICO FUGGITO!");
            actualSave.nNemiciFuggiti += 1;
            Vocal.PlayerVoice_NemicoFuggito();
            UpdateUI();

            if (isLast)
            {
                isLastDestroyed = true;
            }
        }
    }
    #endregion

    // setto i dati ai gestori
    public void SetGestorData(float maxXscreen, Save s, GradiCollection g, int nLevelID) {
        // The firing range runs 5 units past the screen edge.
        maxX = maxXscreen + 5;
        actualSave = s;
        gradi = g;
        nextLevelID = nLevelID;
        Punteggio = 0;

        // With no stored rank, PlayerPrefs returns 0, which is the first entry in gradi.
        actualGrado = PlayerPrefs.GetInt("GradoPlayer");

        // se non sono nel gamemode storico (0) o nella campagna libera (2) non ho il nome della galassia melmacchiana da dover settare
        if (actualSave.Gamemode != 0 && actualSave.Gamemode != 2) galaxyTxt.gameObject.SetActive(false);

        ResourcesGUI = LoadGUIresources();

        // ResourcesGUI must load before the UI is filled; if loading fails it stays null and every
        // UI update then throws.
        UpdateUIstart();
    }



    // UI UPDATE
    void UpdateUIstart()
    {
        gradoTxt.text = gradi.gradi[actualGrado].names[(int)SpaceEncounter_global.language];
        NemiciTxt.text = ResourcesGUI.EnemyGUI[(int)SpaceEncounter_global.language];
        LifeTxt.text = ResourcesGUI.LifeGUI[(int)SpaceEncounter_global.language];
        // The language enum is cast to an index into each array, so every XML array needs one
        // entry per language in the same order.
        pointsTxt.text = ResourcesGUI.PointsGUI[(int)SpaceEncounter_global.language] + actualSave.Punti;
        NemiciDTxt.text = ResourcesGUI.EnemyDestroyedGUI[(int)SpaceEncounter_global.language] + actualSave.nNemiciDistrutti;
        NemiciFTxt.text = ResourcesGUI.EnemyEscapedGUI[(int)SpaceEncounter_global.language] + actualSave.nNemiciFuggiti;
    }

    public void UpdateUI() {
        pointsTxt.text = ResourcesGUI.PointsGUI[(int) SpaceEncounter_global.language] + actualSave.Punti;
        NemiciDTxt.text = ResourcesGUI.EnemyDestroyedGUI[(int)SpaceEncounter_global.language] + actualSave.nNemiciDistrutti;
        NemiciFTxt.text = ResourcesGUI.EnemyEscapedGUI[(int)SpaceEncounter_global.language] + actualSave.nNemiciFuggiti;
    }

    

    public void UpdateLifeUI(float v) {
        LifeBar.fillAmount = v;
    }

    public void UpdateUIGuns(float v) {
        GunBar.fillAmount = v;
    }

    #region LOAD_LEVEL

    // torna al main menu
    void ReturnToMain()
    {
        Vocal.CaricamentoScenaClips();
        StartCoroutine(CaricamentoScena("MainMenuLevelSG_" + ((SpaceEncounter_global.language == Language.Inglese) ? "ENG" : "ITA")));
    }

    void GoToNextMission()
    {
        Vocal.CaricamentoScenaHyperspaceClips();
        StartCoroutine(CaricamentoScena("GameLevelSG"));
    }

    public void AllowLoadScene() {
        if(async != null) {
            async.allowSceneActivation = true;
        }
    }

    IEnumerator CaricamentoScena(string levelName)
    {
        Debug.LogFormat("Caricamento del livello {0} completato, passo all'altra scena", levelName);
        async = SceneManager.LoadSceneAsync(levelName);
        // The scene loads in the background but stays inactive until AllowLoadScene sets
        // allowSceneActivation back to true.
        async.allowSceneActivation = false;
        yield return async;
    }

    IEnumerator CaricamentoScenaHpSp(string levelName)
    {
        Debug.LogFormat("Caricamento del livello {0} completato, passo all'altra scena", levelName);
        async = SceneManager.LoadSceneAsync(levelName);
        async.allowSceneActivation = false;
        yield return async;
    }

    #endregion

    //Creazione del save
    void SaveCreator() {
        Save newSave = new Save();
        int idMap = 0;              // codice dell'ultima missione
        int currWave = 0;           // wave attuale
        int currEnemy = 0;          // nemico attuale
        int Punti = 0;              // punti attuali
        int Distrutti = 0;          // nemici distrutti
        int Fuggiti = 0;            // nemici fuggiti

        // A loss saves no points or counters, and a win saves points only in modes 0 and 2; a run
        // still in progress saves its wave, enemy and counters so it can resume.
        if (isOver)
        {
            if (isWin)      // se ho vinto
            {
                // gamemode storico (0) o campagna libera (2)
                if (actualSave.Gamemode == 0 || actualSave.Gamemode == 2)
                {
                    Punti = actualSave.Punti;       // salvo i punti
                }
            }
            
        }
        else
        {
            currWave = spawng.currentWave;              // salvo la wave attuale
            currEnemy = spawng.currentEnemy;            // salvo il nemico attuale
            Distrutti = actualSave.nNemiciDistrutti;    // salvo i nemici distrutti
            Fuggiti = actualSave.nNemiciFuggiti;        // salvo i nemici fuggiti
            Punti = actualSave.Punti;                   // salvo i punti
        }
        
        // se ho vinto (salvo il codice della prossima missione), altrimenti il codice della missione attuale
        idMap = (isOver && isWin) ? nextLevelID : actualSave.Level.id;

        // setto il salvataggio
        newSave.SetSave(actualSave.Gamemode, actualSave.Ship, idMap, currWave, currEnemy, Punti, Distrutti, Fuggiti);
        PlayerPrefs.SetString("GamemodeSave" + actualSave.Gamemode, SaveSerializzator(newSave));


    }

    // cancello il salvataggio
    void ResetSave() {
        // The slot is emptied rather than deleted; an empty string means the mode has no saved
        // game.
        PlayerPrefs.SetString("GamemodeSave" + actualSave.Gamemode, string.Empty);
    }


    // serializzo il salvataggio
    string SaveSerializzator(Save s)
    {
        string saveXml = string.Empty;

        try
        {
            XmlSerializer serializer = new XmlSerializer(typeof(Save));

            StringWriter writer = new StringWriter();

            serializer.Serialize(writer, s);

            saveXml = writer.ToString();

        }
        catch (System.Exception e)
        {
            Debug.LogErrorFormat("ERRORE NELLA SCRITTURA DI UN SALVATAGGIO (LOG: {0})", e);
        }

        // Returns an empty string if serialization fails, which overwrites the slot just like
        // ResetSave.
        return saveXml;

    }

    // carico i nomi delle missioni dal file XML
    string[] LoadLevelNames(int id)
    {
        string[] Names = null;
        try
        {
            XmlSerializer serializer = new XmlSerializer(typeof(LevelData));
            string path = "Xml/Levels/LevelsSG" + id;

            TextAsset _xml = Resources.Load<TextAsset>(path);

            string stringXml = _xml.text;

            StringReader reader = new StringReader(stringXml);

            LevelData ld = serializer.Deserialize(reader) as LevelData;

            Names = ld.names;
        }
        catch (System.Exception e)
        {
            Debug.LogErrorFormat("Errore nel caricamento dei dati dei livelli! (LOG: {0}))", e);
        }

        // Returns null if the resource is missing or malformed, and the caller indexes it without
        // checking.
        return Names;
    }

    // carico i dati sui gradi
    GradiCollection LoadGradiData() {
        GradiCollection g = null;
        try
        {
            XmlSerializer serializer = new XmlSerializer(typeof(GradiCollection));

            string path = "Xml/Gradi/GradiSE";

            TextAsset _xml = Resources.Load<TextAsset>(path);

            string stringXml = _xml.text;

            StringReader reader = new StringReader(stringXml);

            g = serializer.Deserialize(reader) as GradiCollection;

        }
        catch (System.Exception e)
        {
            Debug.LogErrorFormat("Errore nel caricamento dei dati dei gradi (LOG: {0}))", e);
        }

        return g;
    }

    // carico i dati della UI
    GuiResources LoadGUIresources() {

        GuiResources gui = null;

        try
        {
            XmlSerializer serializer = new XmlSerializer(typeof(GuiResources));
            string path = "Xml/Menu/GUItxtSE";

            TextAsset _xml = Resources.Load<TextAsset>(path);

            string stringXml = _xml.text;

            StringReader reader = new StringReader(stringXml);

            gui = serializer.Deserialize(reader) as GuiResources;
        }
        catch (System.Exception e)
        {
            Debug.LogErrorFormat("Errore nel caricamento dei dati della UI (LOG: {0}))", e);
        }

        return gui;
    }


    #region ApplicationMananger
    // quando l'applicazione esce azzero i dati dei tutorial

    void OnApplicationQuit()
    {
        PlayerPrefs.DeleteKey("TutorialMenu");
        PlayerPrefs.DeleteKey("TutorialGame");
    }

    // quando viene messa in pausa in gioco
    void OnApplicationPause(bool pauseStatus)
    {
        // The game pauses on its own when the app loses focus, but only during active, unfinished
        // play that is not already paused.
        if(pauseStatus && !isOver && isStarted && !isPause) SetUpPause();
    }
    #endregion
}

// struttura dati per la UI
[XmlRootAttribute("GuiResources")]
public class GuiResources {
    /// <summary>
    /// Each field is an XML array of LanguageName items, read by language index.
    /// </summary>
    [XmlArrayAttribute("PointsGUI"), XmlArrayItemAttribute("LanguageName")]
    public string[] PointsGUI;
    [XmlArrayAttribute("EnemyGUI"), XmlArrayItemAttribute("LanguageName")]
    public string[] EnemyGUI;
    [XmlArrayAttribute("EnemyDestroyedGUI"), XmlArrayItemAttribute("LanguageName")]
    public string[] EnemyDestroyedGUI;
    [XmlArrayAttribute("EnemyEscapedGUI"), XmlArrayItemAttribute("LanguageName")]
    public string[] EnemyEscapedGUI;
    [XmlArrayAttribute("LifeGUI"), XmlArrayItemAttribute("LanguageName")]
    public string[] LifeGUI;
}
