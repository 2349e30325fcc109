using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Class~  Vocal gestor del menu principale.
/// Questa classe, attacccata alla classe MenugGestor, si occupa di associare a ogni singola opzione dei sottomenu una clip audio. SOLO per la lingua ITA.
/// Questa classe unisce piccole clip audio insieme per formare una frase intera nel caso di alcune selezioni più complesse.
/// </summary>
public class VocalGestorMainMenu : MonoBehaviour
{
    /// <summary>
    /// Set in Awake from the MenuGestor on the same GameObject; every state switch at the end of a
    /// phrase calls into it, so this component must share its object with a MenuGestor.
    /// </summary>
    MenuGestor gestor;//Gestor del menu principale
    /// <summary>
    /// While true, Update advances the clip list each frame; ClearComplexAudioClips is the only
    /// place that sets it back to false.
    /// </summary>
    bool isPlayingComplex;//se sta suonando complesso
    /// <summary>
    /// Index of the next clip to play from audioClips; it is reset to 0 every time a new phrase is
    /// built.
    /// </summary>
    int actualClip;//clip audio attuale
    AudioSource sourceMenu;
    AudioSource musicMenu;
    //stato della frase audio in riproduzione.
    const string introMenuState = "introMenuState";
    const string creditsState = "creditsMenuState";
    const string selectNaveState = "selectNaveState";
    /// <summary>
    /// Names the state to restore when the current phrase ends; anything that matches none of the
    /// three constants takes the default branch of SwitchStatesComplexAudio.
    /// </summary>
    string complexStringName = string.Empty;

    #region Audio Clips
    AudioClip pause;
    AudioClip confirm;
    AudioClip beepR;
    AudioClip beepL;
    AudioClip right;
    AudioClip left;
    AudioClip percentage;
    AudioClip[] numeri;
    AudioClip Intro;
    AudioClip VoiceOver;
    AudioClip tutorialMenu;
    AudioClip[] gameMode;
    AudioClip[] gameModeIntro;
    AudioClip[] newGameModePlay;
    AudioClip LoadSave;
    AudioClip LoadingInProgress;
    AudioClip ConfirmStart;
    AudioClip credits;
    AudioClip SelectShipIntro;
    AudioClip SelectShipConfirm;
    AudioClip[] ShipsName;
    AudioClip Velocity;
    AudioClip Shields;
    AudioClip PowerW;
    AudioClip RateoW;
    AudioClip High;
    AudioClip Low;
    AudioClip Medium;
    AudioClip MainMenuMusic;

    /// <summary>
    /// The phrase being spoken, played one entry at a time by PlayComplexAudio.
    /// </summary>
    List<AudioClip> audioClips = new List<AudioClip>();
    #endregion

    PathClass path = new PathClass();//gestore dei path
    //Property per scegliere la lingua del device
    string device { get { return SpaceEncounter_global.getDeviceToString(); } }
    string language { get { return SpaceEncounter_global.getLanguageToString(); } }

    /// <summary>
    /// Metodo chiamato all'avvio del componente, inizializza e carica tutte le clips utilizzate per le voci
    /// </summary>
    private void Awake()
    {
        gestor = gameObject.GetComponent<MenuGestor>();
        // Two separate sources so the voice can be stopped and restarted without cutting the
        // looping music.
        sourceMenu = gameObject.AddComponent<AudioSource>();
        musicMenu = gameObject.AddComponent<AudioSource>();
        gameObject.AddComponent<AudioListener>();
        // Clips are loaded before SetAudioSource because that method assigns MainMenuMusic to the
        // music source.
        LoadAllClips();
        SetAudioSource();
    }

    private void Start()
    {
        // Music starts in Start rather than Awake, after SetAudioSource has set loop and volume.
        musicMenu.Play();
    }
    /// <summary>
    ///Metodo chiamato ogni frame, se è in corso una frase complessa ne riproduce le clip
    /// </summary>
    void Update ()
    {
        if (isPlayingComplex)
        {
            PlayComplexAudio();
        }
    }

    /// <summary>
    /// Metodo che riproduce la lista di clips audio
    /// </summary>
    public void PlayComplexAudio()
    {
        // A new clip is queued only after the previous one has finished, so this method can be
        // called every frame.
        if (!sourceMenu.isPlaying)
        {
            if (actualClip < audioClips.Count)
            {
                if (audioClips[actualClip] != null)
                {
                    sourceMenu.clip = audioClips[actualClip];
                    // The 0.1 second delay leaves a short gap between joined clips so the words do
                    // not run together.
                    sourceMenu.PlayDelayed(0.1f);
                    ++actualClip;
                }
                else
                {
                    // A null entry (a clip that failed to load) is passed over, so the phrase
                    // still ends.
                    sourceMenu.clip = null;
                    sourceMenu.PlayDelayed(1f);
                    ++actualClip;
                }
            }
            else
            {
                // Runs once the list is used up and decides what the menu does after the phrase.
                SwitchStatesComplexAudio();
            }
        }
    }

    private void SwitchStatesComplexAudio()
    {
        //Nel caso che la frase abbia uno stato specifico riporta il gestor del menù nello stato desiderato,
        //pulisce la lista di clip audio e resetta lo stato complesso
        switch (complexStringName)
        {
            case introMenuState:
                Debug.Log("Intro del menu inziale completata _MAIN_MENU_");
                complexStringName = string.Empty;
                ClearComplexAudioClips();
                // The intro leaves input untouched and only marks the menu as started.
                gestor.isMenuStarted = true;
                break;
            case creditsState:
                complexStringName = string.Empty;
                gestor.isInputFreeze = false;
                ClearComplexAudioClips();
                // After the credits have been read, the gestor is sent back to the main menu.
                gestor.ReturnMainMenu();
                break;
            case selectNaveState:
                gestor.isInputFreeze = false;
                complexStringName = string.Empty;
                ClearComplexAudioClips();
                // The ship selection intro hands over to the gestor, which goes on to present the
                // ships.
                gestor.introSelectShips();
                break;
            default:
                gestor.isInputFreeze = false;
                complexStringName = string.Empty;
                ClearComplexAudioClips();
                break;
        }
    }

    /// <summary>
    /// Metodo che pulisce la lista di clip audio e resetta le proprietà autmatiche del vocal gestor.
    /// </summary>
    public void ClearComplexAudioClips()
    {
        isPlayingComplex = false;
        audioClips.Clear();
        actualClip = 0;
    }

    /// <summary>
    /// Metodo che genera la frase audio dell'intro del main menu
    /// </summary>
    public void SetUp_Intro_MenuPhrases()
    {
        // A missing key reads as 0, which is taken to mean the tutorial has never been heard.
        int FirstTouchTutorial = PlayerPrefs.GetInt("TutorialMenu");

        //genera la frase completa
        complexStringName = introMenuState;
        actualClip = 0;
        isPlayingComplex = true;
        audioClips.Clear();
        //Se non ha mai toccato lo schermo aggiunge la voce e la clip di suggerimento voice over
        if (FirstTouchTutorial == 0)
        {
            audioClips.Add(VoiceOver);
            audioClips.Add(pause);
        }
        audioClips.Add(Intro);
        audioClips.Add(pause);
        if (FirstTouchTutorial == 0)
        {
            audioClips.Add(tutorialMenu);
            // Set here so the voice-over hint and the tutorial play only on the first intro.
            PlayerPrefs.SetInt("TutorialMenu", 1);
        }
        Debug.Log("Inizializzata frase di inizio partita. tutorial inizializzato:" + (FirstTouchTutorial == 0) + "  _MAIN_MENU_");
    }

    /// <summary>
    /// Metodo che a ogni selezione del menu riproduce la voce corrispondente, nel caso di una selezione complessa genera la frase.
    /// </summary>
    /// <param name="MainMenu"></param>
    /// <param name="subMenuPos"></param>
    public void PlayMenuOption(MenuData MainMenu, int subMenuPos)
    {
        Debug.Log("____VocalGestor____");
        Debug.Log("Debug del vocal gestor, MainMenu name: " + MainMenu.name + "MainMenu id: " + MainMenu.id + " subMenuPos: " + subMenuPos);
        // A new selection cuts off the voice at once; the player should not wait for an older
        // phrase.
        if (sourceMenu.isPlaying)
        {
            sourceMenu.Stop();
        }
        if (subMenuPos != -1)
        {
            try
            {
                // This string only feeds the log below; the switch further down may overwrite it
                // with a real state. If it is not overwritten, it falls into the default branch of
                // SwitchStatesComplexAudio.
                complexStringName = "Riproduco Gamemode:" + MainMenu.subMenu[subMenuPos] + " _MAIN_MENU_";
                Debug.Log(complexStringName);
            }
            catch (Exception)
            {
                Debug.LogError("NON ERRORE: sub menù non esistente nel Main: " + MainMenu.name + " All'opzione: " + subMenuPos);
            }
        }

        //genera la frase completa
        actualClip = 0;
        isPlayingComplex = true;
        audioClips.Clear();

        // The third character of the menu id picks the entry in gameModeIntro and newGameModePlay,
        // for example id "-_2" gives index 2. int.Parse throws if that character is not a digit.
        int genreLetter = 0;
        if (MainMenu.id.Length >= 3)
        {
            genreLetter = int.Parse(MainMenu.id[2] + string.Empty);
        }
        if (MainMenu != null)
        {
            switch (MainMenu.id)
            {
                //gestione menu principale
                case "-":
                    // subMenuPos indexes gameMode directly, so the order of the loaded mode clips
                    // must match the order of the submenu.
                    if (subMenuPos != -1)
                    {
                        audioClips.Add(gameMode[subMenuPos]);
                    }
                    else { audioClips.Add(Intro); }
                    break;

                //gestione credits/validazione
                case "-_4":
                    audioClips.Add(credits);
                    audioClips.Add(pause);
                    // Marks the phrase so that input is unfrozen and the main menu returns after
                    // the credits.
                    complexStringName = creditsState;
                    break;

                //default e gestione sottomenu game mode e scelta nave
                default:
                    switch (MainMenu.name)
                    {
                        case "ConfermaInizio":
                            // The right sound and beep, then the left sound and beep, followed by
                            // a run of pause entries; the many pauses spread the two loading
                            // messages apart in time.
                            audioClips.Add(right);
                            audioClips.Add(beepR);
                            audioClips.Add(pause);
                            audioClips.Add(left);
                            audioClips.Add(beepL);
                            audioClips.Add(pause);
                            audioClips.Add(pause);
                            audioClips.Add(LoadingInProgress);
                            audioClips.Add(pause);
                            audioClips.Add(pause);
                            audioClips.Add(pause);
                            audioClips.Add(pause);
                            audioClips.Add(pause);
                            audioClips.Add(LoadingInProgress);
                            break;
                        case "ConfermaNave":
                            audioClips.Add(SelectShipConfirm);
                            // gestor.SelectedShip must be a valid index into ShipsName.
                            audioClips.Add(ShipsName[gestor.SelectedShip]);
                            audioClips.Add(confirm);
                            break;
                        default:
                            // Keeps subMenuPos inside the array; -1 or an index that is too large
                            // adds nothing and leaves an empty phrase.
                            if (subMenuPos < MainMenu.subMenu.Length && subMenuPos >= 0)
                            {
                                switch (MainMenu.subMenu[subMenuPos].name)
                                {
                                    case "ConfermaEsci":
                                        audioClips.Add(confirm);
                                        break;
                                    case "ConfermaNuova":
                                        audioClips.Add(gameModeIntro[genreLetter]);
                                        break;
                                    case "ConfermaInizio":
                                        audioClips.Add(ConfirmStart);
                                        break;
                                    case "Nuova":
                                        audioClips.Add(newGameModePlay[genreLetter]);
                                        break;
                                    case "Carica":
                                        audioClips.Add(LoadSave);
                                        break;
                                    case "SelezionaNave":
                                        audioClips.Add(SelectShipIntro);
                                        // When this phrase ends, control goes to the ship
                                        // selection intro.
                                        complexStringName = selectNaveState;
                                        break;
                                    default:
                                        Debug.LogWarning("Default VOCAL GESTOR PlayAudioCLip");
                                        break;
                                }
                            }
                            break;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Metodo a cui viene passata la nave selezionata e le statistiche, riproduce la frase audio associata
    /// </summary>
    /// <param name="index">nave selezionata</param>
    /// <param name="Vel">Statistica velocità</param>
    /// <param name="Scudi">Statistica scudi</param>
    /// <param name="PArmi">Statistica potenza armi</param>
    /// <param name="RArmi">Statistica rateo armi</param>
    public void PlayShipname(int index, int Vel, int Scudi, int PArmi, int RArmi)
    {
        // An index beyond the loaded ship names falls back to describing ship 0 with freshly
        // computed stats.
        if (index < ShipsName.Length)
        {
            if (sourceMenu.isPlaying)
            {
                sourceMenu.Stop();
            }

            actualClip = 0;
            isPlayingComplex = true;
            audioClips.Clear();

            // Reads as: name, pause, then each stat label followed by its level (high, medium or
            // low).
            audioClips.Add(ShipsName[index]);
            audioClips.Add(pause);
            audioClips.Add(Velocity);
            audioClips.Add(SelezionaPotenza(Vel));
            audioClips.Add(Shields);
            audioClips.Add(SelezionaPotenza(Scudi));
            audioClips.Add(PowerW);
            audioClips.Add(SelezionaPotenza(PArmi));
            audioClips.Add(RateoW);
            audioClips.Add(SelezionaPotenza(RArmi));
        }
        else
        {
            Debug.LogError("ERRORE: Indice navicella del giocatore non interno all'array delle clip audio (INDEX:" + index + ")");
            // The fallback describes the first player ship and the stats of its weapon; this needs
            // PlayerShips.Players to be non-empty. With no ship names loaded, nothing is described.
            int shipVel = gestor.SelPotenzaPlayerShips("velocity", gestor.PlayerShips.Players[0].Velocity);
            int shipScudi = gestor.SelPotenzaPlayerShips("shields", gestor.PlayerShips.Players[0].Life);
            int shipPArmi = gestor.SelPotenzaPlayerShips("powerw", gestor.weapons[gestor.PlayerShips.Players[0].Weapon].damage);
            int shipRArmi = gestor.SelPotenzaPlayerShips("rateow", gestor.weapons[gestor.PlayerShips.Players[0].Weapon].rateo);
            if (ShipsName.Length > 0)
            {
                PlayShipname(0, shipVel, shipScudi, shipPArmi, shipRArmi);
            }
        }
    }

    /// <summary>
    /// Metodo che a seconda del valore preso in input restituisce la clip corrispondente al suono indicato
    /// </summary>
    /// <param name="level">livello della statistica (1 alto, 2 medio, 3 basso)</param>
    /// <returns></returns>
    AudioClip SelezionaPotenza(int level)
    {
        // Levels other than 1, 2 or 3 return null, and PlayComplexAudio turns that into one second
        // of silence.
        AudioClip returnvalue = null;
        switch (level)
        {
            case 1:
                returnvalue = High;
                break;
            case 2:
                returnvalue = Medium;
                break;
            case 3:
                returnvalue = Low;
                break;
        }
        return returnvalue;
    }

    /// <summary>
    /// Metodo che carica tutte le clip audio
    /// </summary>
    void LoadAllClips()
    {
        //load clips Menu Phrases
        pause = AudioClipLoading("Sounds/Frasi_tecniche/Pause");
        beepR = AudioClipLoading("Sounds/Frasi_tecniche/BeepR");
        beepL = AudioClipLoading("Sounds/Frasi_tecniche/BeepL");
        right = AudioClipLoading(path.FrasiGamePath + language + path.GameIntro + "RightSound0_" + language);
        left = AudioClipLoading(path.FrasiGamePath + language + path.GameIntro + "LeftSound0_" + language);
        percentage = AudioClipLoading(path.FrasiGamePath + language + path.PlayerShields + "Percentage0_" + language);
        numeri = AudioClipArrayLoading(path.FrasiGamePath + language + path.NumbersPath);

        //load clips Main Menu Phrases
        Intro = AudioClipLoading(path.FrasiMenuPath + language + "/IntroMenu/IntroMenu0_" + language);
        VoiceOver = AudioClipLoading(path.FrasiMenuPath + language + "/VoiceOverHint/IntroVoiceOver0_" + language);
        // The tutorial and start-confirm clips are also keyed by device, so each device type gets
        // its own wording.
        tutorialMenu = AudioClipLoading(path.FrasiMenuPath + language + "/TutorialMenu/TutorialMenu" + device + "_" + language);
        gameMode = AudioClipArrayLoading(path.FrasiMenuPath + language + path.GameModePath);
        gameModeIntro = AudioClipArrayLoading(path.FrasiMenuPath + language + path.GameModeStartConfirm);
        newGameModePlay = AudioClipArrayLoading(path.FrasiMenuPath + language + path.GameModeStartPath);
        LoadSave = AudioClipLoading(path.FrasiMenuPath + language + path.LoadSavePath + language);
        LoadingInProgress = AudioClipLoading(path.FrasiMenuPath + language + path.LoadingInProgress + language);
        ConfirmStart = AudioClipLoading(path.FrasiMenuPath + language + path.GameStartConfirm + device + "_" + language);
        confirm = AudioClipLoading(path.FrasiMenuPath + language + path.Confirm + language);
        credits = AudioClipLoading(path.FrasiMenuPath + language + path.CreditsPath + language);
        SelectShipIntro = AudioClipLoading(path.FrasiMenuPath + language + path.SelectShipsPath + "SelectShipIntro0_" + language);
        SelectShipConfirm = AudioClipLoading(path.FrasiMenuPath + language + path.SelectShipsPath + "SelectShipEsc0_" + language);
        ShipsName = AudioClipArrayLoading(path.FrasiMenuPath + language + path.NavicellePath);
        Velocity = AudioClipLoading(path.FrasiMenuPath + language + path.VelShip + language);
        Shields = AudioClipLoading(path.FrasiMenuPath + language + path.ShShip + language);
        PowerW = AudioClipLoading(path.FrasiMenuPath + language + path.WPShip + language);
        RateoW = AudioClipLoading(path.FrasiMenuPath + language + path.WRShip + language);
        High = AudioClipLoading(path.FrasiMenuPath + language + path.HighP + language);
        Medium = AudioClipLoading(path.FrasiMenuPath + language + path.MedP + language);
        Low = AudioClipLoading(path.FrasiMenuPath + language + path.LowP + language);

        //Load Musics
        MainMenuMusic = AudioClipArrayLoading(path.MusicPath + path.MusicMenuPath)[0];
    }

    /// <summary>
    /// Metodo che a seconda del path selezionato nelle risorse carica un array di clip audio
    /// </summary>
    /// <param name="pathFolder"></param>
    /// <returns></returns>
    AudioClip[] AudioClipArrayLoading(string pathFolder)
    {
        AudioClip[] returnValue = null;
        try
        {
            // Resources.LoadAll returns an empty array for an unknown folder; it does not throw.
            returnValue = Resources.LoadAll<AudioClip>(pathFolder);
        }
        catch (Exception)
        {
            Debug.LogError("Errore nel caricamento delle clips nel VocalGestor, path: " + pathFolder + "  _MAIN_MENU_");
        }

        return returnValue;
    }
    /// <summary>
    /// Metodo che restituisce una clip audio a cui viene passato in input il path della clip
    /// </summary>
    /// <param name="pathFolder"></param>
    /// <returns></returns>
    AudioClip AudioClipLoading(string pathFolder)
    {
        AudioClip returnValue = null;
        try
        {
            // Resources.Load returns null for a missing clip. Null entries end up in phrases as
            // one second silences.
            returnValue = Resources.Load<AudioClip>(pathFolder);
        }
        catch (Exception)
        {
            Debug.LogError("Errore nel caricamento della clip nel VocalGestor, path: " + pathFolder + "  _MAIN_MENU_");
        }
        return returnValue;
    }

    /// <summary>
    /// Metodo che imposta le caratteristiche del source audio e della musica.
    /// </summary>
    void SetAudioSource()
    {
        // Unity gives lower numbers higher priority, so the voice (100) wins over the music (128)
        // when voices are limited.
        sourceMenu.priority = 100;
        sourceMenu.volume = 1f;
        sourceMenu.loop = false;
        sourceMenu.playOnAwake = false;
        sourceMenu.spatialBlend = 0f;
        
        musicMenu.priority = 128;
        // The music is kept low so that narration stays clearly audible over it.
        musicMenu.volume = 0.1f;
        musicMenu.loop = true;
        musicMenu.playOnAwake = false;
        musicMenu.spatialBlend = 0f;
        musicMenu.clip = MainMenuMusic;
    }

    /// <summary>
    /// Adds another listener every time it is called; Awake already adds one.
    /// </summary>
    public void AddAudioListener()
    {
        gameObject.AddComponent<AudioListener>();
    }
}
