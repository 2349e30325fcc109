using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuGestor : MonoBehaviour {

  // Variabili di stato
  public bool isMenuStarted, isInputFreeze;
  private bool isGameLoadingStarted;

  // Variabili che rappresentano i dati dei salvataggi
  public PlayersCollectorData PlayerShips;
  public int SelectedShip;
  public string levelSavedCampaign, levelSavedTotalwar, levelSavedInfinite;

  // Variabili che rappresentano i dati della struttura dei menù
  private MenuData MainMenuData, actualMenu;
  private int actualSubMenuPos = -1;

  // Riferimento per a sua volta, settare la giusta modalità
  private VocalGestorMainMenu vocal;

  // Variabile che rappresenta la struttura delle diverse modalità
  private Gamemode[] gamemodes;

  // Variabile che rappresenta le armi
  public WeaponData[] weapons;

  // Coroutine per il caricamento della scena di gioco
  private AsyncOperation async;

  private void Awake () {

    gamemodes = LoadGamemodesFromXml();
    MainMenuData = LoadXmlMenuData();
    weapons = ReadWeaponsData();
    PlayerShips = LoadSpaceShips();

    LoadSavesData();

    actualMenu = MainMenuData;

  }

  private void Start () {

    vocal = gameObject.GetComponent<VocalGestorMainMenu>();

    if(!isMenuStarted && vocal != null) {
      vocal.SetUp_Intro_MenuPhrases();
    }

  }

  // input che hanno attinenza con il GameMainMenu
  void Update () {

    // Serve ad attivare l'activation del gameobject quando il caricamento è al 100%
    if(async != null && async.isDone) {
      // This runs beside the coroutine's 7.5 second wait. Activation is allowed as soon as the
      // operation reports done, without waiting for the timer.
      async.allowSceneActivation = true;
    }

    if(isMenuStarted) {

      SwichMenuStates(MenuInputGestor());

    }

  }

  private void SwichMenuStates(int input) {

    // Menù noremale
    if(actualMenu.name != "ConfermaInizio") {
      // Controllo su quando il gioco è in attesa per un eventuale cambio di opoione
      if(!isInputFreeze) {
        // Controllo se l'input è valido
        if(input != 0) {
          // Se lo è allora cicliamo tra gli input gestibili nel menù
          switch(input) {
            case 1: //Tab key
              SwitchMenuOption();
              break;

            case 2: //Invio o spazio, corrispondono sia sulla tastiera che su controller all'opzione di conferma, scalando di molto la difficoltà
              if(actualMenu.name != "SelezionaNave") {
                // Making sure we didn't hit a error spot
                if(actualSubMenuPos != -1 && actualMenu.subMenu.Length > 0) {
                  OnEnterMenuOption(actualMenu.subMenu[actualSubMenuPos]);
                }
              } else {
                // Se siamo nel menu di selezione Navicelle diciamo che siamo qua
                // E le iniziamo 
                if(actualSubMenuPos != -1) {
                  // In ship selection the cursor position is the ship index. The confirm option is
                  // always taken from subMenu[0].
                  SelectedShip = actualSubMenuPos;
                  OnEnterMenuOption(actualMenu.subMenu[0]);
                }
              }
              break;

            case 5: //ESCAPE, scegliamo tornare indietro
              actualSubMenuPos = -1;

              // Menu ids grow by two characters per level ("-", "-_0", "-_0_1"), so dropping the
              // last two characters gives the parent id. On the root id "-" the loop copies
              // nothing and the search falls back to the main menu.
              char[] id = actualMenu.id.ToCharArray();
              string parentId = string.Empty;

              for(int i = 0; i < id.Length - 2; i++) {
                parentId += id[i];
              }

              vocal.ClearComplexAudioClips();

              actualMenu = MenuFinder(parentId, MainMenuData);
              OnEnterMenuOption(actualMenu);

              Debug.LogFormat("Sei tornato indietro al menu (id): {0}, (state): {1}.", actualMenu.id, actualMenu.name);
              break;

            default: //Any error catch
              Debug.LogWarning("Input non supportato rilevato _MAIN_MENU_");
              break;
          }
        }
      }
    } else {
      // Caricamento con scelta finale, prima o null
      if(!isGameLoadingStarted) { 
        // Both flags are set before StartGame so later frames cannot start a second load or move
        // through the menu while the scene streams in.
        isGameLoadingStarted = true;
        isInputFreeze = true;
        //surely player has chosen first
        int GameMode = int.Parse(actualMenu.id[2] + string.Empty);
        bool NewGame = actualMenu.id[4] == '0';

        Debug.LogFormat("Stiamo iniziando il gioco nella modalità: {0}", GameMode);
        StartGame(NewGame, GameMode);
      }
    }
  }

  private void SwitchMenuOption() {

    switch(actualMenu.name) {
      //Per il menu delle navicelle
      case "SelezionaNave":
        // The -1 set on entering ship selection falls into the else branch, so the first Tab
        // announces ship 0. Further presses advance and wrap back to 0 after the last ship.
        if(actualSubMenuPos != -1 && actualSubMenuPos < PlayerShips.Players.Length - 1) {
          actualSubMenuPos++;
          // Valori relativi alla scala piu in basso (1-3)
          int velScaledValue = SelPotenzaPlayerShips("velocity", PlayerShips.Players[actualSubMenuPos].Velocity);
          int shieldScaledValue = SelPotenzaPlayerShips("shields", PlayerShips.Players[actualSubMenuPos].Life);
          // The ship's Weapon value is used as an index into weapons, so it must lie within the
          // loaded weapons array.
          int weaponPowerScaledValue = SelPotenzaPlayerShips("powerw", weapons[PlayerShips.Players[actualSubMenuPos].Weapon].damage);
          int weaponRateoScaledValue = SelPotenzaPlayerShips("rateow", weapons[PlayerShips.Players[actualSubMenuPos].Weapon].rateo);

          vocal.PlayShipname(actualSubMenuPos, velScaledValue, shieldScaledValue, weaponPowerScaledValue, weaponRateoScaledValue);
        } else {
          actualSubMenuPos = 0;
          int velScaledValue = SelPotenzaPlayerShips("velocity", PlayerShips.Players[actualSubMenuPos].Velocity);
          int shieldScaledValue = SelPotenzaPlayerShips("shields", PlayerShips.Players[actualSubMenuPos].Life);
          int weaponPowerScaledValue = SelPotenzaPlayerShips("powerw", weapons[PlayerShips.Players[actualSubMenuPos].Weapon].damage);
          int weaponRateoScaledValue = SelPotenzaPlayerShips("rateow", weapons[PlayerShips.Players[actualSubMenuPos].Weapon].rateo);

          vocal.PlayShipname(actualSubMenuPos, velScaledValue, shieldScaledValue, weaponPowerScaledValue, weaponRateoScaledValue);
        }

        Debug.LogFormat("Navicella n: {0}", actualSubMenuPos);
        break;

      default:

        // Menus with zero or one option ignore Tab entirely and give no spoken feedback.
        if(actualMenu.subMenu.Length > 1) {
          //La posizione del submenu si eleva se questa ha piu di una sottoposizione
          if(actualSubMenuPos < actualMenu.subMenu.Length - 1 && actualSubMenuPos > -1 ) {

            actualSubMenuPos++;

            Debug.LogFormat("sub menu: {0}, is Locked: {1}.",actualMenu.subMenu[actualSubMenuPos].name,actualMenu.subMenu[actualSubMenuPos].isLocked);

            if(!actualMenu.subMenu[actualSubMenuPos].isLocked) {

              // "Carica" is skipped when the mode has no save. SaveExist only knows modes "-_0"
              // and "-_2", so Carica under any other mode is always skipped.
              if(actualMenu.subMenu[actualSubMenuPos].name == "Carica" && !SaveExist(actualMenu)) {
                Debug.LogErrorFormat("Salvataggio della modalità: {0} INESISTENTE!", actualMenu.name);
                // Recursing moves on to the next option. If every option is locked or skipped,
                // this recursion never ends.
                SwitchMenuOption();
              }

            } else {
              SwitchMenuOption();
            }

          } else {
            // Wrapping also happens when the position is -1, so the first Tab after entering a
            // menu lands on option 0.
            actualSubMenuPos = 0;

            //Controllo se l'opzione è bloccata per il giocatore
            if(actualMenu.subMenu[actualSubMenuPos].isLocked) {
              SwitchMenuOption();
            }
          }

          vocal.PlayMenuOption(actualMenu ,actualSubMenuPos);

          Debug.LogFormat("Menu: {0}, posizione nel subMenu: {1}.", actualMenu, actualSubMenuPos);

          Debug.LogFormat("Sei andato all'opzione (id): {0} (state): {1}.",actualMenu.subMenu[actualSubMenuPos].id ,actualMenu.subMenu[actualSubMenuPos].name);
        }

        break;
    };
  }

  /// <summary>
  /// Each option first sets the current menu and cursor. Options that play a sequence of phrases
  /// also set isInputFreeze, and input stays ignored until something outside this class clears it,
  /// such as introSelectShips or ReturnMainMenu.
  /// </summary>
  public void OnEnterMenuOption(MenuData enteredMenu) {
    //Per riprodurre le varie frasi o fasi sequenziali.
    switch(enteredMenu.name) {
        case "Nuova" :
        case "ConfermaNuova" :
        case "Conferma" :
        actualMenu = enteredMenu;
        actualSubMenuPos = 0;
        isInputFreeze = true;
        vocal.PlayMenuOption(actualMenu ,actualSubMenuPos);
        break;

        case "ConfermaInizio" :
        actualMenu = enteredMenu;
        actualSubMenuPos = 0;
        isInputFreeze = true;
        vocal.PlayMenuOption(actualMenu ,actualSubMenuPos);
        break;

        // Per il carica partita
        case "Carica" :
        actualMenu = enteredMenu;
        actualSubMenuPos = 0;
        vocal.PlayMenuOption(actualMenu ,actualSubMenuPos);
        break;

        //Per il submenu delle Navicelle
        case "SelezionaNave" :
        actualMenu = enteredMenu;
        actualSubMenuPos = -1;
        isInputFreeze = true;
        vocal.PlayMenuOption(actualMenu ,actualSubMenuPos);
        break;

        case "ConfermaNave" :
        actualMenu = enteredMenu;
        actualSubMenuPos = 0;
        vocal.PlayMenuOption(actualMenu ,actualSubMenuPos);
        break;

        case "ConfermaEsci" :
        actualMenu = enteredMenu;
        actualSubMenuPos = 0;
        isInputFreeze = true;
        QuitGame();
        break;

        //Modalità di gioco
        default:
        //Se è il menu principale allora
        switch(enteredMenu.id) {
          //Menu principale
          case "-" :
          actualMenu = enteredMenu;
          actualSubMenuPos = -1; //Tanto non viene utilizzato
          vocal.PlayMenuOption(actualMenu , actualSubMenuPos);
          break;

          //Gamemode Campagna/Guerra-civile/totalwar/infinito
          case "-_0" : case "-_1" : case "-_2" : case "-_3" :
          actualMenu = enteredMenu;
          actualSubMenuPos = 0;
          vocal.PlayMenuOption(actualMenu , actualSubMenuPos);
          break;

          //Caso comandi
          case "-_4" :
          // Unlike the other cases this leaves actualMenu unchanged, so after the command phrases
          // the player is still in the main menu.
          isInputFreeze = true;
          vocal.PlayMenuOption(enteredMenu , 0);
          break;

          //Caso Credits
          case "-_5" :
          actualMenu = enteredMenu;
          actualSubMenuPos = 0; //Tanto non viene utilizzato
          vocal.PlayMenuOption(enteredMenu , 0);
          break;
        }
        break;
    }

    Debug.Log("Sei andato al menu (id): " + actualMenu.id + " (state): " + actualMenu.name);
  }

  /// <summary>
  /// This enters the first submenu of the current menu with no ship highlighted and unfreezes
  /// input.
  /// </summary>
  public void introSelectShips() {

    //Selezioniamo il menu e diciamo subito di partire con i blocchi inputs
    actualMenu = actualMenu.subMenu[0];
    actualSubMenuPos = -1;

    Debug.Log("Sei andato al menu (id): " + actualMenu.id + " (state): " + actualMenu.name);

    isInputFreeze = false;
  }

  private void QuitGame() {

    Debug.LogWarning("SEI USCITO DA SPACE ENCOUNTER");

    Application.Quit();

  }

  /// Funzioni private utilizzate per discriminare gli input o
  /// determinare quale sia il menu successivo
  /// e così via

  public void ReturnMainMenu() {
    // Funzione che attualmente serve da caso per il tutorial gameMenu
    actualMenu = MainMenuData;
    actualSubMenuPos = -1;
    isInputFreeze = false;

    vocal.SetUp_Intro_MenuPhrases();
  }

  /// <summary>
  /// This is a depth-first search by id that returns the main menu when nothing matches. tmp starts
  /// as MainMenuData so that a miss never yields null.
  /// </summary>
  private MenuData MenuFinder(string id, MenuData actual) {
    MenuData tmp = MainMenuData;

    Debug.Log("torno indietro al menu di id: " + id);

    if(actual.id == id) {
      tmp = actual;
    } else if(actual.subMenu != null) {
      foreach(MenuData m in actual.subMenu) {
        tmp = MenuFinder(id, m);
        if(tmp != null && tmp.id == id) {
          break;
        }
      }
    }

    return tmp;
  }

  private bool SaveExist(MenuData menu) {
    bool saveExist = false;

    // Only campaign and total-war saves can be resumed; every other mode reports no save.
    switch(menu.id) {
      //Campagna
      case "-_0" :
      if(levelSavedCampaign != null) {
        saveExist = true;
        Debug.Log("Salvataggio CAMPAGNA TROVATO, livello attuale: " + levelSavedCampaign + " _MAIN_MENU_");
      } break;

      //TotalWar
      case "-_2" :
      if(levelSavedTotalwar != null) {
        saveExist = true;
        Debug.Log("Salvataggio GUERRA TOTALE TROVATO, livello attuale: " + levelSavedTotalwar + " _MAIN_MENU_");
      } break;

      default :
      Debug.Log("Salvataggio non trovato _MAIN_MENU_");
      break;
    }
    return saveExist;
  }

  /// <summary>
  /// Codes: 0 means none, 1 moves to the next option, 2 confirms, 5 goes back. Key-up is used so a
  /// held key fires only once, and the earlier checks win when several keys are released in the
  /// same frame.
  /// </summary>
  public int MenuInputGestor() {
    int res = 0;

    if(Input.GetKeyUp(KeyCode.Tab) || Input.GetKeyUp(KeyCode.JoystickButton5)) {
      res = 1;
    } else
    if(Input.GetKeyUp(KeyCode.Space) || Input.GetKeyUp(KeyCode.Return) || Input.GetKeyUp(KeyCode.JoystickButton0)) {
      res = 2;
    } else
    if(Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.JoystickButton1)) {
      res = 5;
    }

    return res;

  }

  private bool isEndingTouches() {
    bool res = false;
    foreach (Touch touch in Input.touches) {
        if (touch.phase == TouchPhase.Ended) {
            res = true;
        }
    }
    return res;
  }

  /// Funziona per la lettura dei dati del xml delle modalità di gioco

  private Gamemode[] LoadGamemodesFromXml() {
    Gamemode[] tmp = null;
    try {
      // One Gamemode is read per XML file. StartGame indexes gamemodes by mode number, so this
      // array is assumed to come back in mode order.
      TextAsset[] xmlGameModeData = Resources.LoadAll<TextAsset>("Xml/Gamemodes/");
      tmp = new Gamemode[xmlGameModeData.Length];

      int i = 0;
      foreach(TextAsset modeXmlText in xmlGameModeData) {
          XmlSerializer xmlCollector_GameMode = new XmlSerializer(typeof(Gamemode));
          StringReader reader = new StringReader(modeXmlText.text);

          tmp[i] = xmlCollector_GameMode.Deserialize(reader) as Gamemode;
          i++;
      }
    } catch (Exception e) {
      Debug.LogError("Errore nel caricamento dei dati dei Gamemodes");
      // Any failure leaves the field null, and later code that indexes it will throw.
      tmp = null;
    }

    return tmp;

  }

  // Funzione per la lettura dei dati del xml del Menu Principale

  private MenuData LoadXmlMenuData() {

    MenuData tmp = null;

    try {
      XmlSerializer xmlCollectorOfMenuData = new XmlSerializer(typeof(MenuData));
      TextReader reader = new StringReader(Resources.Load<TextAsset>("Xml/Menu/MainMenuSG").text);
      tmp = xmlCollectorOfMenuData.Deserialize(reader) as MenuData;
    } catch(Exception e) {
      Debug.LogError("Errore nel caricamento dei dati del menuù principale _MAIN_MENU_");
      tmp = null;
    }


    return tmp;
  }

  //Carica i salvataggi di gioco salvatio all'avvio del Gioco

  private void LoadSavesData() {
    levelSavedCampaign = PlayerPrefs.GetString("GamemodeSave0");
    levelSavedTotalwar = PlayerPrefs.GetString("GamemodeSave2");
    levelSavedInfinite = PlayerPrefs.GetString("GamemodeSave3");

    // PlayerPrefs returns an empty string for a missing key. This is turned into null so that "no
    // save" has a single meaning.
    if(levelSavedCampaign == null || levelSavedCampaign == string.Empty) {
      levelSavedCampaign = null;
    } else {
      Debug_DeserializerXmlSaves(levelSavedCampaign);
    }

    if(levelSavedTotalwar == null || levelSavedTotalwar == string.Empty) {
      levelSavedTotalwar = null;
    } else {
      Debug_DeserializerXmlSaves(levelSavedTotalwar);
    }

    if(levelSavedInfinite == null || levelSavedInfinite == string.Empty) {
      levelSavedInfinite = null;
    } else {
      Debug_DeserializerXmlSaves(levelSavedInfinite);
    }
  }

  //Funzione che carica i dati delle navicelle da xml
  private PlayersCollectorData LoadSpaceShips() {

    PlayersCollectorData tmp = null;

    try {
      XmlSerializer xmlCollectorOfSpaceShipPlayerData = new XmlSerializer(typeof(PlayersCollectorData));
      TextReader reader = new StringReader(Resources.Load<TextAsset>("Xml/Player/PlayerSG").text);
      tmp = xmlCollectorOfSpaceShipPlayerData.Deserialize(reader) as PlayersCollectorData;
    } catch(Exception e) {
      Debug.LogError("Caricamento Fallito dei dati delle navicelle del player");
      tmp = null;

    }

    return tmp;
  }

  private WeaponData[] ReadWeaponsData() {
    WeaponData[] weapons = null;

    try {
      XmlSerializer weapCol = new XmlSerializer(typeof(WeaponCollectorData));
      TextReader reader = new StringReader(Resources.Load<TextAsset>("Xml/Weapon/WeaponsSG").text);
      WeaponCollectorData weaponData = weapCol.Deserialize(reader) as WeaponCollectorData;
      weapons = weaponData.Weapons;
      Debug.Log("Caricamento delle armi eseguito con successo");
    } catch(Exception e) {
      Debug.LogError("Errore nel caricamento dei dati delle armi: " + e.Data +" Problema alla linea: " + e.Source);
    }

    return weapons;
  }

  /// <summary>
  /// Each stat is mapped to a spoken level from 1 to 3, where 3 plays the High phrase. A lower raw
  /// speed, shield or damage gives a higher number; for example a velocity of 12 gives 3 and 14
  /// gives 2. Rate of fire runs the other way: 0.3 gives 1 and 0.6 gives 3. Unknown types give 0.
  /// </summary>
  public int SelPotenzaPlayerShips(string type, float value) {
    //Formazione della scalabilità tra (1 - 3)
    int res = 0;
    switch(type) {
      //Velocità -> impossibilità di non muoversi
      case "velocity" :
      if(value <= 12f) {
        res = 3;
      } else if(value <= 15f) {
        res = 2;
      } else {
        res = 1;
      } break;

      //Scudi -> impossibile avere 0
      case "shields" :
      if(value <= 4) {
        res = 3;
      } else if(value <= 6) {
        res = 2;
      } else {
        res = 1;
      } break;

      //Potenza dell'arma -> impossibile avere 0
      case "powerw" :
      if(value <= 1) {
        res = 3;
      } else if(value <= 3) {
        res = 2;
      } else {
        res = 1;
      } break;

      //Potenza del rateo
      case "rateow" :
      if(value <= 0.35f) {
        res = 1;
      } else if(value < 0.6f) {
        res = 2;
      } else {
        res = 3;
      } break;
    }

    return res;

  }
  private void Debug_DeserializerXmlSaves(string save) {
    try {
      XmlSerializer xmlSaveGameData = new XmlSerializer(typeof(Save));
      TextReader reader = new StringReader(save);

      Save tmp = xmlSaveGameData.Deserialize(reader) as Save;
      Debug.Log("*** Debug: Deserializzazone salvataggio completata!  ***");
      Debug.Log("- Salvataggio: gamemode:" + tmp.Gamemode + " livello:" + tmp.Level + " points" + tmp.Punti);

    } catch(Exception e) {
      Debug.LogError("Errore nella deserializzazione di un salvataggio in fase di DEBUG _MAIN_MENU_");
    }
  }

  private string SaveSerializzator(Save s) {

    Debug.Log("DEVO SERIALIZZARE IL SALVATAGGIO: " + s.Gamemode + " " + s.Level.id);

    string tmp = string.Empty;

    try {
      XmlSerializer xmlSaveGameData = new XmlSerializer(typeof(Save));
      StringWriter writer = new StringWriter();

      xmlSaveGameData.Serialize(writer, s);
      tmp = writer.ToString();

      Debug.Log(tmp); //debugging
    } catch(Exception e) {
      Debug.LogError("ERRORE NELLA SCRITTURA DI UN SALVATAGGIO");
    }
    return tmp;
  }

  private void StartGame(bool NewGame, int GameMode) {

    Debug.Log(" VALORE NEW GAME: " + NewGame + " VALORE GAMEMODE " + GameMode + " SELECTED SHIP " + SelectedShip);

    // Leggiamo la PlayerPrefs prima di caricare il salvataggio, tanto non impieghiamo molto
    // E ci serebbe per non sovrapporre i salvataggi
    LoadSavesData();

    // This records which mode the game scene should start.
    PlayerPrefs.SetInt("GameModeStartedGame", GameMode);

    switch(GameMode) {
      //Campagna?
      case 0 :
      if(NewGame) {
        //Iniziamo con la campagna
        PlayerPrefs.SetString("GamemodeSave0", InizializeGameModeSave(GameMode));
      } else {
        //continuiamo una partita della campagna se l'abbiamo
        if(levelSavedCampaign != null && levelSavedCampaign != string.Empty) {
          PlayerPrefs.SetString("GamemodeSave0", levelSavedCampaign);
        } else { // Non crasha mai perche il tutto viene richiamato solo se il salvataggio parte
          PlayerPrefs.SetString("GamemodeSave0", InizializeGameModeSave(GameMode));
        }
      } break;

      //Battle - TS
      case 1 :
      //Iniziamo la battaglia
      PlayerPrefs.SetString("GamemodeSave1", InizializeGameModeSave(GameMode));
      break;




      //Total war?
      case 2 :
      if(NewGame) {
        //Iniziamo la guerra totale
        PlayerPrefs.SetString("GamemodeSave2", InizializeGameModeSave(GameMode));
      } else {
        //continuiamo una partita di guerra totale se l'abbiamo
        if(levelSavedTotalwar != null && levelSavedTotalwar != string.Empty) {
          PlayerPrefs.SetString("GamemodeSave2", levelSavedTotalwar);
        } else {
          PlayerPrefs.SetString("GamemodeSave2", InizializeGameModeSave(GameMode));
        }
      } break;

      //Infinite War (?)
      case 3 :
      PlayerPrefs.SetString("GamemodeSave3", InizializeGameModeSave(GameMode));
      break;

      default :
      Debug.LogError("CASO NON GESTITO dal gestore dei salvataggi, valore: "+ GameMode);
      break;
    }

    // Avviare la scena di caricamento
    StartCoroutine(CaricamentoScena("GameLevelSG"));

  }

  private string InizializeGameModeSave(int gamemode) {
    string res = string.Empty;
    switch(gamemode) {

      //essendo che iniziamo il livello 0 è una modalità di gioco differente
      case 0 :
      Save SaveForCampaign = new Save();
      // New saves start at the mode's first level with every counter at zero. This requires that
      // the mode's Levels array is not empty.
      SaveForCampaign.SetSave(gamemode, SelectedShip, gamemodes[gamemode].Levels[0].id, 0, 0, 0, 0, 0);
      res = SaveSerializzator(SaveForCampaign);
      break;

      case 1 :
      Save SaveForBattle = new Save();
      SaveForBattle.SetSave(gamemode, SelectedShip, gamemodes[gamemode].Levels[UnityEngine.Random.Range(0,gamemodes[gamemode].Levels.Length)].id, 0, 0, 0, 0, 0);
      res = SaveSerializzator(SaveForBattle);
      break;

      case 2 :
      Save saveForTotalWar = new Save();
      saveForTotalWar.SetSave(gamemode, SelectedShip, gamemodes[gamemode].Levels[0].id, 0, 0, 0, 0, 0);
      res = SaveSerializzator(saveForTotalWar);
      break;

      case 3 :
      Save saveForInfiniteWar = new Save();
      saveForInfiniteWar.SetSave(gamemode, SelectedShip, gamemodes[gamemode].Levels[0].id, 0, 0, 0, 0, 0);
      res = SaveSerializzator(saveForInfiniteWar);
      break;

      default :
      Debug.LogError("CASO NON GESTITO dall'inizializzatore di salvataggi, valore: "+ gamemode);
      break;
    }

    Debug.Log("Inizializzo il salvataggio di una nuova partita di Gamemode: "+ gamemode);
    return res;
  }

  //Funzione per caricare la scena asincronamente
  private IEnumerator CaricamentoScena(string levelName) {
    Debug.Log("Caricamento della scena: " + levelName + " COURUTINE");

    async = SceneManager.LoadSceneAsync(levelName);
    // Holding activation keeps the menu alive for at least 7.5 seconds so the loading phrase can
    // play.
    async.allowSceneActivation = false;

    yield return new WaitForSeconds(7.5f);

    async.allowSceneActivation = true;

    yield return async;
  }

  // Funzione per cancellare i flag dei tutorial se il gioco viene chiuso dal joystick / altro
  void OnApplicationQuit() {
    // Tutorial flags only last for one run, so the tutorials play again on the next launch.
    PlayerPrefs.DeleteKey("TutorialMenu");
    PlayerPrefs.DeleteKey("TutorialGame");
  }

  void OnApplicationPause(bool pauseStatus) {
  }

}
