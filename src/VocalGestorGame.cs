using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class VocalGestorGame : MonoBehaviour
{
    private byte prevClipPriority;

    private float prevD;
    private float costantD = 0.2f;

    private string device 
    {
        get {
            return SpaceEncounter_global.getDeviceToString();
        }
    }
    private string language 
    {
        get {
            return SpaceEncounter_global.getLanguageToString();
        }
    }

    //COSTANTI AUDIO COMPLEX
    private const string introGame1State = "StartGame1Intro";
    private const string introGame2State = "StartGame2Intro";
    public string complexStringName = String.Empty; //Tiene traccia di quale audio stiamo facendo, in base a questo aggiungiamo i float post esecuzione in 'SwitchStatesComplexAudio()'
    private const string EndGame =     "EndGame";
    private const string LoseGame =    "LoseGame";
    private const string PausePhrase = "PausePhrase";
    private const string LoadNewScene= "LoadNewScene";
    public bool isPlayingComplex = false;
    private int actualClip = 0; //Indica a che punto siamo con lla riproduzione audio della complex

    //AUDIO SOURCES
    AudioSource sourceVocePlayer;
    AudioSource sourceStrumenti;
    AudioSource sourceRadar;
    AudioSource sourceMusic;
    List<AudioClip> audioClips = new List<AudioClip>();
    // Leggi speciali
    AudioClip pause;


    //GALAXY MUSIC
    AudioClip MusicLevel;

    //MUSICHE WIN O LOSE
    AudioClip MusicWin;
    AudioClip MusicGameOver;

    //MENU MUSIC
    AudioClip LoadingInProgress;

    //GALAXIES AUDIOCLIPS
    AudioClip galaxy;

    //VARIE PLAYER AUDIOCLIPS
    AudioClip[] NemicoDistrutto;
    AudioClip[] NemicoColpito;
    AudioClip[] PlayerIngaggiato;
    AudioClip[] PlayerColpito;
    AudioClip[] NemicoFuggito;
    AudioClip[] ShieldsAt;
    AudioClip[] PlayerColpoNemicoSchivato;
    AudioClip[] PlayerWeaponOverheatedClip;
    AudioClip[] PlayerWeaponReadyClip;
    AudioClip radarSound;

    AudioClip startGameTutorial;
    AudioClip startConfirm;
    AudioClip GameArrivedClipStart;
    AudioClip GameArrivedClipClose;

    AudioClip percentage;
    AudioClip[] numeri;
    GameGestor gameg;

    //WAVE AUDIOCLIP
    public AudioClip[] WavesName;
    AudioClip PauseClip;

    //GAME OVER AUDIO CLIPS
    AudioClip EndGamePlayerVoice;
    AudioClip HaveTotalized;
    AudioClip PuntiClip;
    AudioClip HaveDestroyed;
    AudioClip EnemyShipsClip;
    AudioClip HaveEscaped;
    AudioClip ActualGrado;
    AudioClip BeenPromoted;
    AudioClip Congratulations;
    AudioClip NeedXPointsNextLevel1;
    AudioClip NeedXPointsNextLevel2;
    AudioClip[] gradi;
    AudioClip CongratulationsLastLevel;
    AudioClip[] PreNextLevelPhrases;
    AudioClip readyToHyperSpace;
    AudioClip HyperspaceSound;
    AudioClip NextGalaxy;
    AudioClip ExplosionSound;
    AudioClip GoToMainMenu;
    AudioClip GoToMainMenuSave;
    AudioClip GoToNextMission;

    // SpawnerEnemyGestor
    SpawnerEnemyGestor spawng;

    // Frasi casuali del player che lo distraggono dal gioco, ad esempio sulla vocazione alla pesca.
    AudioClip[] CasualPhrases;

    // Frasi inserite prima o dopo la selezione del nemico in avvicinamento.
    AudioClip[] OnRadarEnter;
    AudioClip[] OnRadarEsc;

	void Awake()
	{
        // Prendo le componenti nella scena
        gameg = GameObject.FindGameObjectWithTag("Scripts").GetComponent<GameGestor>();
        spawng = GameObject.FindGameObjectWithTag("Scripts").GetComponent<SpawnerEnemyGestor>();

        //AudioSource
        sourceVocePlayer = gameObject.AddComponent<AudioSource>();
        sourceStrumenti = gameObject.AddComponent<AudioSource>();
        sourceRadar = gameObject.AddComponent<AudioSource>();
        sourceMusic = gameObject.AddComponent<AudioSource>();

        //Si caricano i clips
        LoadAllClips();
        SetAudioSource();
    }

    void Start()
    {
        sourceMusic.Play();
    }

    void Update()
    {
        // Se vi sono un insieme di clips da riprodurre dopo l'uno con l'altro, allora riproduco finchè non sono terminate.
        if(isPlayingComplex)
            PlayComplexAudio();
    }
    /// <summary>
    /// Called every frame while isPlayingComplex is true. It starts the next clip only once the
    /// voice source is silent. A null entry in the list, such as a missing resource, is passed over.
    /// </summary>
    public void PlayComplexAudio()
    {
        // Se la fonte non sta riproducendo un audio e la lita degli audioclips non è stata completata, allora riproduce il clip corrente e ne carica uno nuovo.
        if(!sourceVocePlayer.isPlaying)
        {
            if(actualClip < audioClips.Count)
            {
                if(audioClips[actualClip] != null)
                {
                    sourceVocePlayer.clip = audioClips[actualClip];
                    // The 0.1 s delay leaves a short gap between chained clips.
                    sourceVocePlayer.PlayDelayed(0.1f);
                    actualClip++;
                }else{
                    sourceVocePlayer.clip = null;
                    sourceVocePlayer.PlayDelayed(1.0f);
                    actualClip++;
                }
                
            }else
                SwitchStatesComplexAudio();
        }
    }
    /// <summary>
    /// The action here depends on which sequence has just finished. Every case except
    /// introGame1State resets the list and stops the chaining.
    /// </summary>
    void SwitchStatesComplexAudio()
    {
        switch(complexStringName)
        {
            case introGame1State: //Dopo l'input allo schermo, dopo l'intro del titanio in pausa
                // The first intro stays here, re-checked each frame, until MenuInputGestor returns
                // 2. Only then does the second intro part start.
                if(gameg.MenuInputGestor() == 2)
                {
                    complexStringName = String.Empty;
                    ClearComplexAudioClips();
                    SetUp_StartEsc_GamePhrases();
                }
            break;

            case introGame2State: //Dopo i rumori nello spazio, inzia il gioco.
                complexStringName = String.Empty;
                ClearComplexAudioClips();
                // The game only counts as started after the whole second intro has been spoken.
                gameg.isStarted = true;
            break;

            case EndGame: //Partita vinta, dopo i punti totalizzati apro la schermata /aggiugno titanio(grado)
                complexStringName = String.Empty;
                ClearComplexAudioClips();
                gameg.endMenuStarted = true;
            break;
            
            // Input is frozen while these announcements play and released only when they end. See
            // SetUpPausePhrase and SetUpEndGamePhrases_Lose.
            case PausePhrase: //Frase di pausa su click del tasto Or uscito dalla pausa
                gameg.inputFreezed = false;
                complexStringName = String.Empty;
                ClearComplexAudioClips();
            break;

            case LoseGame: //Frase che avverte di aver perso la partita su click del tasto OR
                gameg.endMenuStarted = true;
                gameg.inputFreezed = false;
                complexStringName = String.Empty;
                ClearComplexAudioClips();
            break;

            case LoadNewScene: //Frase relativa al caricamento di una nuova scena
                gameg.inputFreezed = false;
                gameg.endMenuStarted = true;
                complexStringName = String.Empty;
                ClearComplexAudioClips();
                // Scene loading is allowed only after the loading announcement has finished.
                gameg.AllowLoadScene();
            break;

            // Sequences started without a name end here and simply clear the list. These include
            // wave announcements, the infinite score readout and event phrases.
            default:
                Debug.Log("Entrato nello stato di default dello switch degli audio complex, ComplexStringName: " + complexStringName);
                complexStringName = String.Empty;
                ClearComplexAudioClips();
            break;
        }
    }
    void ClearComplexAudioClips()
    {
        isPlayingComplex = false;
        audioClips.Clear();
        actualClip = 0;
    }
    /// <summary>
    /// Builds the first part of the intro. The tutorial clip is queued only while the
    /// "TutorialGame" pref is 0, and the pref is set to 1 straight away, so the tutorial plays
    /// once.
    /// </summary>
    public void SetUp_StartEnter_GamePhrases() //Complex Sound
    {
        complexStringName = introGame1State; //Salvo il primo state che indica la prima parte dell'audio @'StartGame1Intro'

        actualClip = 0;
        isPlayingComplex = true;
        audioClips.Clear();
        //SE è la prima volta che si gioca, ci sarà il tutorial
        int hasPlayedBefore = PlayerPrefs.GetInt("TutorialGame"); //Se ha 0, vuol dire che non ha mai giocato prima
        if(hasPlayedBefore == 0) //Se non ha mai giocato prima
        {
            audioClips.Add(startGameTutorial);
            //Silenzio dopo tutorial
            audioClips.Add(pause);
            PlayerPrefs.SetInt("TutorialGame", 1);
        }
        Debug.Log("Inizializzata frase di inizio partita. tutorial inizializzato:" + (hasPlayedBefore == 0));

        audioClips.Add(GameArrivedClipStart);
        Debug.Log("--> CARICATO IL LIVELLO: "+ galaxy.name);
        audioClips.Add(galaxy);
        //Silenzio
        audioClips.Add(GameArrivedClipClose);
        audioClips.Add(pause);
        audioClips.Add(startConfirm);
        //Silenzio
        audioClips.Add(pause);

    }
    public void SetUp_StartEsc_GamePhrases()
    {
        complexStringName = introGame2State; //Salvo il secondo stage che indica la seconda parte dell'audio @'StartGame2Intro'

        actualClip = 0;
        isPlayingComplex = true;
        audioClips.Clear();

        // Frase di inzio partita di riconoscimento
        int randomIDphrase = UnityEngine.Random.Range(0,OnRadarEnter.Length);
        audioClips.Add(OnRadarEnter[randomIDphrase]);
        // Always announces the first wave. WavesName must have at least one entry.
        audioClips.Add(WavesName[0]);
        audioClips.Add(pause);
    }
    //Complex Sound
    public void SetUpBetweenWavesGamePhrases(int actualWave)
    {
       
        actualClip = 0;
        isPlayingComplex = true;
        audioClips.Clear();

        //Silenzio prima
        audioClips.Add(pause);

        int randomIDphrase = UnityEngine.Random.Range(0,OnRadarEnter.Length);
        audioClips.Add(OnRadarEnter[randomIDphrase]);
        
        //Frase che indica il tipo di nemico da combattere in questa wave

        if (actualWave < WavesName.Length) {
            audioClips.Add(WavesName[actualWave]);
        }else{
            Debug.LogWarning("Errore: la 'actualWave' è maggiore del numero di nomi delle wave");
        }
        
        //Silenzio dopo
        audioClips.Add(pause);

    }
    //Complex Sound 
    public void  SetUpEndGamePhrases_Win(int punti, int navidistrutte, int navifuggite, bool isPromoted, int puntiTot,int grado, bool lastLevel) //Qui si lega anche tutto l'audio della promozione di grado
    {
        actualClip = 0;
        isPlayingComplex = true;
        complexStringName = EndGame; //Indico che se l'audio è in corso sarà la fine del gioco con vittoria

        audioClips.Clear();

        // Metto gli audioclip in base al punteggio ottenuto
        SetGameOverMusic(true);
        audioClips.Add(pause);

        audioClips.Add(HaveTotalized);
        foreach(AudioClip ac in NumberGestor(punti))
        {
            audioClips.Add(ac);
        }

        audioClips.Add(PuntiClip);
        audioClips.Add(pause);

        audioClips.Add(HaveDestroyed);
        foreach(AudioClip ac in NumberGestor(navidistrutte))
        {
            audioClips.Add(ac);
        }

        audioClips.Add(EnemyShipsClip);
        audioClips.Add(pause);

        audioClips.Add(HaveEscaped);
        foreach(AudioClip ac in NumberGestor(navifuggite))
        {
            audioClips.Add(ac);
        }
        audioClips.Add(EnemyShipsClip);

        // Rank audio is skipped when grado has no matching clip in gradi.
        if(grado < gradi.Length)
        {
            audioClips.Add(pause);
            //VEDO SE SONO PROMOSSO O NO E DI CONSEGUENZA PARTE IL TESTO
            if(isPromoted)
            {
                audioClips.Add(BeenPromoted);
                audioClips.Add(gradi[grado]);
                audioClips.Add(Congratulations);
            }
            else
            {
                audioClips.Add(ActualGrado);
                audioClips.Add(gradi[grado]);
                // The points-to-next-rank readout plays only when a higher rank exists in
                // gameg.gradi. A negative difference would reach NumberGestor with a '-' leading
                // digit.
                if(grado + 1 < gameg.gradi.gradi.Length)
                {
                    audioClips.Add(NeedXPointsNextLevel1);

                    int pNextLevel = gameg.gradi.gradi[grado + 1].pointsNeeded - puntiTot;

                    Debug.Log(pNextLevel);

                    foreach(AudioClip ac in NumberGestor(pNextLevel))
                    {
                        audioClips.Add(ac);
                    }

                    audioClips.Add(NeedXPointsNextLevel2);
                }
            }
        }

        audioClips.Add(pause);

        // Modes 0 and 2 offer the next mission or the main menu. Every other mode only offers the
        // main menu.
        if(gameg.actualSave.Gamemode == 0 || gameg.actualSave.Gamemode == 2) //Se la modalità di gioco è differente da infinite(1), mostro il menu di fine gioco col restricted mode
        {
            if(lastLevel){
                audioClips.Add(CongratulationsLastLevel);
                audioClips.Add(pause);
                audioClips.Add(GoToMainMenu);
            }
            else
            {
                audioClips.Add(PreNextLevelPhrases[UnityEngine.Random.Range(0, PreNextLevelPhrases.Length)]);
                audioClips.Add(pause);

                audioClips.Add(GoToNextMission);
                audioClips.Add(GoToMainMenuSave);
            }
        }else{
            audioClips.Add(GoToMainMenu);
        }     
    }
    /// <summary>
    /// Also has no complexStringName, so it finishes in the default branch.
    /// </summary>
    public void FinalWaveInfinitePointsNumber(int punti, int actualWave)
    {
        actualClip = 0;
        isPlayingComplex = true;

        audioClips.Clear();
        
        audioClips.Add(HaveTotalized);
        foreach(AudioClip ac in NumberGestor(punti))
        {
            audioClips.Add(ac);
        }

        audioClips.Add(PuntiClip);
        audioClips.Add(pause);

        int randomIDphrase = UnityEngine.Random.Range(0,OnRadarEnter.Length);
        audioClips.Add(OnRadarEnter[randomIDphrase]);
        
        //Frase che indica il tipo di nemico da combattere in questa wave

        if (actualWave < WavesName.Length) {
            audioClips.Add(WavesName[actualWave]);
        }else{
            Debug.LogWarning("Errore: la 'actualWave' è maggiore del numero di nomi delle wave");
        }
    }
    /// <summary>
    /// Freezes input until the sequence ends. LoseGame then releases it and opens the end menu.
    /// </summary>
    public void  SetUpEndGamePhrases_Lose()
    {
        actualClip = 0;
        isPlayingComplex = true;
        gameg.inputFreezed = true;
        complexStringName = LoseGame;

        SetGameOverMusic(false);
        audioClips.Clear();

        audioClips.Add(pause);
        audioClips.Add(pause);

        audioClips.Add(EndGamePlayerVoice);

        audioClips.Add(ExplosionSound);
        audioClips.Add(pause);
        audioClips.Add(GoToMainMenu);

    }

    public void SetUpPausePhrase()
    {
        actualClip = 0;
        isPlayingComplex = true;
        complexStringName = PausePhrase;
        gameg.inputFreezed = true;
        audioClips.Clear();

        audioClips.Add(pause);

        audioClips.Add(PauseClip);
    }
    AudioClip getNumberClip(string name)
    {
        AudioClip ac = null;
        // The name must match the resource name exactly, e.g. "Number5_" plus the language. No
        // match returns null, and in a sequence a null entry would stall the chain.
        name = "Number" + name + "_" + language;
        foreach(AudioClip clip in numeri)
        {
            if(clip.name == name)
            {
                ac = clip;
                break;
            }
        }
        return ac;
    }
    /// <summary>
    /// Spells n out as a list of number clips, recursing on the remainder after each leading part.
    /// Each clip is looked up by name as "Number&lt;token&gt;_&lt;language&gt;". Example: 345 gives
    /// "3", "100", then 45 gives "40", then 5 gives "5". Values with more than six digits collapse
    /// to a single "OverMilion" clip.
    /// </summary>
    List<AudioClip> NumberGestor(int n)
    {
        List<AudioClip> acs = new List<AudioClip>();
        // Digit count drives the switch. A negative n yields a string starting with '-', so its
        // first character is not a digit.
        string str = n.ToString();
        int strLen = str.Length;
        if(strLen > 6)
        {
            acs.Add(getNumberClip("OverMilion"));
        }
        else
        {
            //Aggiungiamo l'audio clip del numero dell'unita del numero preso in considerazione
            switch(strLen)
            {
                case 6:
                    //Tolgo l'1 che si perde nel linguaggio (centinaia di migliaia)
                    if(str[0] != '1'){
                        acs.Add(getNumberClip(str[0] + string.Empty));
                    }
                    acs.Add(getNumberClip("100"));
                    //Prelevo la prima cifra e la moltiplico per 100 mila e mi restituisce il totale in foratto intero, viene successivamente sottratto in caso vi siano altri numeri dopo
                    n-=(int)(int.Parse(str[0] + string.Empty)*Mathf.Pow(10f,strLen-1));
                    Debug.Log(n);
                    //Senza migliaia da dire, le mila seguono le centinaia di migliaia
                    if(n < 1000)
                        acs.Add(getNumberClip("Mila"));
                    if(n != 0)
                        foreach(AudioClip ac in NumberGestor(n))
                            acs.Add(ac);

                break;
                case 5:
                    //Se sopra i 20mila
                    //Tolgo il 2 che si perde nel linguaggio (decine di mila)
                    if(str[0] != '2' && str[0] != '1' && str[0] != '0')
                    {
                        acs.Add(getNumberClip(str[0] + "0"));
                        //Prendo il primo numero, lo moltiplico per 10 e poi,
                        n-=(int)(int.Parse(str[0] + "0")*Mathf.Pow(10f,strLen-2)); //la sottraggo alla variabile 'n' per la risoluzione ricorsiva.

                    }//Se non = 0, il numero più vicino è compreso tra 10.000 e 20.000(sfumature linguistiche in base ad un numero), 
                    else if(str[0] != '0') 
                    {
                        // From 10000 to 19999 the two leading digits are spoken as one clip
                        // followed by "Mila". Example: 15300 gives "15", "Mila" and leaves 300.
                        if(str[0] == '1'){ //Se il numero è compreso tra 1!0.000 e 19.999
                            acs.Add(getNumberClip(str[0].ToString() + str[1].ToString()));
                            //Prendo il primo numero, lo moltiplico per 1 e poi,
                            n-=(int)(int.Parse(str[0].ToString() + str[1].ToString())*Mathf.Pow(10f,strLen-2)); //la sottraggo alla variabile 'n' per la risoluzione ricorsiva.
                            acs.Add(getNumberClip("Mila"));
                        }else{
                            acs.Add(getNumberClip(str[0] + "0")); //Altrimenti il numero è compreso tra 20.000 e 29.999
                            // For 20000 to 29999 the "20" clip is added, then 2*10^4 is
                            // subtracted, so the remaining thousands are voiced by the 4-digit
                            // case.
                            n-=(int)(int.Parse(str[0] + string.Empty)*Mathf.Pow(10f,strLen-1));
                        }
                    }
                    //Senza migliaia da dire, le mila seguono le decine di migliaia
                    if(str[0] != '1' && n < 1000)
                        acs.Add(getNumberClip("Mila"));

                    if(n != 0)
                        foreach(AudioClip ac in NumberGestor(n))
                            acs.Add(ac);
                    Debug.Log(n);
                    
                break;
                
                case 4:
                    //Per la vaghezza del linguaggio non facciamo la differenza di frase tra 1.<n> e {2,3,4,5,6,7,8,9}.000
                    if(str[0] != '0'){
                        acs.Add(getNumberClip(str[0] + string.Empty));
                    }
                    acs.Add(getNumberClip("Mila"));
                    //Prelevo il valore prima delle mila e lo moltiplico per mille e mi restituisce il totale in foratto intero, viene successivamente sottratto in caso vi siano altri numeri dopo
                    n-=(int)(int.Parse(str[0] + string.Empty)*Mathf.Pow(10f,strLen-1));
                    Debug.Log(n);
                    if(n != 0)
                        foreach(AudioClip ac in NumberGestor(n))
                            acs.Add(ac);
                         
                 break;
                 
                 case 3:
                    //Tolgo l'1 che si perde nel linguaggio (centinaia)
                    if(str[0] != '1'){
                        acs.Add(getNumberClip(str[0] + string.Empty));
                    }
                    acs.Add(getNumberClip("100"));
                    //Prendo il valore prima del 100 e lo moltiplico per cento e mi restituisce il totale in foratto intero, viene successivamente sottratto in caso vi siano altri numeri dopo
                    n-=(int)(int.Parse(str[0] + string.Empty)*Mathf.Pow(10f,strLen-1));
                    Debug.Log(n);
                    if(n != 0)
                        foreach(AudioClip ac in NumberGestor(n))
                            acs.Add(ac);
                    
                break;
                
                case 1:
                case 2:
                    //Se è un numero compreso tra {1,2,3,4,5,6,7,8,9} o {10-20}
                    if(n <= 20) //Il bool è fatto così#: se è il numero compreso tra -><20, aggiunge alla lista di audioClips la clip dello stesso numero
                    {
                        acs.Add(getNumberClip(str));
                        
                    }else{//se superiore a 20
                        str = str[0] + "0";
                        acs.Add(getNumberClip(str));
                        n-=int.Parse(str); //Sottraggo il numero alla variabile 'n' per la risoluzione ricorsiva.
                    
                        if(n != 0)
                            foreach(AudioClip ac in NumberGestor(n))
                                acs.Add(ac);
                    }
                break;
            }
        }
        return acs;
    }

    public void RadarGestor(bool isFirst,Vector3 actualP, Vector3 finalP)
    {
        //Qui calcoliamo la distanza tra il player e il nemico
        float actualD = Vector3.Distance(actualP,finalP);
        //se il bool è controllato come falso (la prima volta solo all'atto del click), l'audio sarà diverso
        if(!isFirst)
        {
            // Plays a blip only when the target is at least 20% closer than the last threshold.
            // The threshold then drops by another 20%. Example: first distance 100 sets prevD to
            // 80; a distance of 70 plays a blip and sets prevD to 56.
            if(actualD < prevD)
            {
                prevD = actualD*(1 - costantD);
                sourceStrumenti.PlayOneShot(radarSound);
            }
        }
        else
        {
            // The first call always plays on the radar source and sets the first threshold at 80%
            // of the current distance. Later blips use the instruments source.
            prevD = actualD*(1 - costantD);
            //Quindi riprendiamo l'audio source del retro/strumenti del player
            sourceRadar.PlayOneShot(radarSound);
        }
    }
    /// <summary>
    /// Priority rule: a new event interrupts the voice only if the voice is idle or the last
    /// event's priority is at most the new one. prevClipPriority is never lowered when a clip ends,
    /// so after a priority-5 clip, lower events wait until the voice falls silent.
    /// </summary>
    public void PlayVoice_DistruzioneNemico()
    {
        if(!gameg.isPause && !gameg.isOver)
            if(!sourceVocePlayer.isPlaying || prevClipPriority <= 2) //Controllo se il clip attualmente in riproduzione sia di priorità minore o uguale a questo
            {
                // Range(0,10) returns 0 to 9, so rnd <= 5 is 6 cases out of 10, not an even split.
                int rnd = UnityEngine.Random.Range(0, 10);
                if(rnd <= 5){ //50% di probabilità
                    isPlayingComplex = false;
                    sourceVocePlayer.Stop();
                    sourceVocePlayer.clip = NemicoDistrutto[UnityEngine.Random.Range(0, NemicoDistrutto.Length)];
                    sourceVocePlayer.PlayDelayed(0.5f);}
                else{ //50% di probabilità

                    isPlayingComplex = true;
                    sourceVocePlayer.Stop();
                    // Appends to the existing list without clearing it or resetting actualClip.
                    // Any clips left from an earlier sequence stay ahead of these.
                    audioClips.Add(NemicoDistrutto[UnityEngine.Random.Range(0, NemicoDistrutto.Length)]);
                    audioClips.Add(pause);
                    audioClips.Add(CasualPhrases[UnityEngine.Random.Range(0, CasualPhrases.Length)]);

                }

                prevClipPriority = 2;
                Debug.Log("--> VocalGestor NEMICO DISTRUTTO");
            }
    }
    public void PlayVoice_NemicoColpito()
    {
        if(!gameg.isPause && !gameg.isOver)
            if(!sourceVocePlayer.isPlaying || prevClipPriority < 2)//Controllo se il clip attualmente in riproduzione sia di priorità minore o uguale a questo
            {
                Debug.Log("--> VocalGestor  NEMICO COLPITO");
                isPlayingComplex = false;
                sourceVocePlayer.Stop();
                sourceVocePlayer.clip = NemicoColpito[UnityEngine.Random.Range(0, NemicoColpito.Length)];
                sourceVocePlayer.Play();
                prevClipPriority = 2;
            }
            
    }
    public void PlayerVoice_NemicoFuggito()
    {
        if(!gameg.isPause && !gameg.isOver)
            if(!sourceVocePlayer.isPlaying || prevClipPriority <= 2)//Controllo se il clip attualmente in riproduzione sia di priorità minore o uguale a questo
            {
                Debug.Log("--> VocalGestor  NEMICO FUGGITO");
                isPlayingComplex = false;
                sourceVocePlayer.Stop();
                sourceVocePlayer.clip = NemicoFuggito[UnityEngine.Random.Range(0, NemicoFuggito.Length)];
                sourceVocePlayer.Play();
                prevClipPriority = 2;
            }
            
    }
    public void PlayerVoice_ColpoNemicoInArrivo()
    {   
        if(!gameg.isPause && !gameg.isOver)
            if(!sourceVocePlayer.isPlaying || prevClipPriority <= 3)//Controllo se il clip attualmente in riproduzione sia di priorità minore o uguale a questo
            {
                Debug.Log("--> VocalGestor  COLPO NEMICO IN ARRIVO");
                isPlayingComplex = false;
                sourceVocePlayer.Stop();
                sourceVocePlayer.clip = PlayerIngaggiato[UnityEngine.Random.Range(0, PlayerIngaggiato.Length)];
                sourceVocePlayer.Play();
                prevClipPriority = 3;
            }
            
    }
    public void PlayerVoice_ColpoNemicoSchivato()
    {
        if(!gameg.isPause && !gameg.isOver)
            if(!sourceVocePlayer.isPlaying || prevClipPriority <= 4)//Controllo se il clip attualmente in riproduzione sia di priorità minore o uguale a questo
            {
                Debug.Log("--> VocalGestor  COLPO NEMICO SCHIVATO");
                isPlayingComplex = false;
                sourceVocePlayer.Stop();
                sourceVocePlayer.clip = PlayerColpoNemicoSchivato[UnityEngine.Random.Range(0, PlayerColpoNemicoSchivato.Length)];
                sourceVocePlayer.Play();
                prevClipPriority = 4;
            }
            
    }
    /// <summary>
    /// The shield percentage is spoken through the sequence chain. Clearing the list and the index
    /// first keeps the old sequence from mixing in.
    /// </summary>
    public void PlayerVoice_PlayerColpito(int percent)
    {
        if(!gameg.isPause && !gameg.isOver)
            if(!sourceVocePlayer.isPlaying || prevClipPriority <= 3)//Controllo se il clip attualmente in riproduzione sia di priorità minore o uguale a questo
            {
                Debug.Log("--> VocalGestor  PLAYER COLPITO");

                isPlayingComplex = true;
                sourceVocePlayer.Stop();
                sourceVocePlayer.clip = null;
                audioClips.Clear();
                actualClip = 0;

                audioClips.Add(PlayerColpito[UnityEngine.Random.Range(0, PlayerColpito.Length)]);
                audioClips.Add(ShieldsAt[UnityEngine.Random.Range(0, ShieldsAt.Length)]);

                foreach(AudioClip ac in NumberGestor(percent))
                {
                    audioClips.Add(ac);
                }

                audioClips.Add(percentage);
                // With the clip null, this Play produces no sound. The sequence itself starts from
                // Update.
                sourceVocePlayer.Play();
                prevClipPriority = 3;
            
            }
    }
    public void PlayerWeaponOverheated()
    {
        if(!gameg.isPause && !gameg.isOver)
            if(!sourceVocePlayer.isPlaying || prevClipPriority <= 5)//Controllo se il clip attualmente in riproduzione sia di priorità minore o uguale a questo
            {
                Debug.Log("--> VocalGestor  ARMA SURRISCALDATA");
                isPlayingComplex = false;
                sourceVocePlayer.Stop();
                sourceVocePlayer.clip = PlayerWeaponOverheatedClip[UnityEngine.Random.Range(0, PlayerWeaponOverheatedClip.Length)];
                sourceVocePlayer.PlayDelayed(0.5f);
                prevClipPriority = 5;
            }
            
    }
    public void PlayerWeaponReadyToFire()
    {
        if(!gameg.isPause && !gameg.isOver)
            if(!sourceVocePlayer.isPlaying || prevClipPriority <= 5)//Controllo se il clip attualmente in riproduzione sia di priorità minore o uguale a questo
            {
                Debug.Log("--> VocalGestor  ARMA PRONTA A SPARARE");
                isPlayingComplex = false;
                sourceVocePlayer.Stop();
                sourceVocePlayer.clip = PlayerWeaponReadyClip[UnityEngine.Random.Range(0, PlayerWeaponReadyClip.Length)];
                sourceVocePlayer.Play();
                prevClipPriority = 5;
            }
            
    }
    public void CaricamentoScenaClips()
    {
        isPlayingComplex = true;
        complexStringName = LoadNewScene;
        sourceVocePlayer.Stop();
        sourceVocePlayer.clip = null;
        audioClips.Clear();
        actualClip = 0;

        audioClips.Add(pause);
        audioClips.Add(LoadingInProgress);
        audioClips.Add(pause);
        
    }
    public void CaricamentoScenaHyperspaceClips()
    {
        isPlayingComplex = true;
        complexStringName = LoadNewScene;
        sourceVocePlayer.Stop();
        sourceVocePlayer.clip = null;
        audioClips.Clear();
        actualClip = 0;

        audioClips.Add(pause);
        audioClips.Add(readyToHyperSpace);
        audioClips.Add(NextGalaxy);
        // Counts down "3", "2", "1" with the number clips before the jump sound.
        foreach(AudioClip ac in NumberGestor(3))
        {
            audioClips.Add(ac);
        }

        foreach(AudioClip ac in NumberGestor(2))
        {
            audioClips.Add(ac);
        }

        foreach(AudioClip ac in NumberGestor(1))
        {
            audioClips.Add(ac);
        }

        audioClips.Add(HyperspaceSound);
        audioClips.Add(pause);
    }
    void LoadAllClips()
    {
        PathClass pc = new PathClass();
        //FRASI TECNICHE

        pause = AudioClipLoading("Sounds/Frasi_tecniche/Pause");

        //MUSICHE
        if(gameg.actualSave.Gamemode != 1 && gameg.actualSave.Level.id != 0 && !gameg.actualSave.lastMapOfMode) //Se non siamo nella modalità infinite o nel tutorial o non è l'ultimo livello della modalità di gioco
        {
            AudioClip[] tmpClipsMusic = AudioClipArrayLoading(pc.MusicPath + pc.MusicGamePath); //prendo tutte le clips di musica in gioco
            MusicLevel = tmpClipsMusic[UnityEngine.Random.Range(0,tmpClipsMusic.Length)];

        }
        else
            MusicLevel = AudioClipLoading(pc.MusicPath + pc.MusicGamePath + "Arm1"); //Se è il tutorial carico la traccia audio dell'armageddon
        
        MusicWin = AudioClipLoading(pc.MusicPath + pc.MusicGameOver + "MusicaWin0");
        MusicGameOver = AudioClipLoading(pc.MusicPath + pc.MusicGameOver + "MusicaGameOver0");

        //FRASI MENU
        AudioClip[] tmpClipsMusicMenuLoadingInProgress = AudioClipArrayLoading(pc.FrasiMenuPath + language + pc.LoadingInProgress + language); //prendo tutte le clips di caricamento
        LoadingInProgress = tmpClipsMusicMenuLoadingInProgress[UnityEngine.Random.Range(0,tmpClipsMusicMenuLoadingInProgress.Length)];

        startGameTutorial = AudioClipLoading(pc.FrasiGamePath + language + pc.TutorialGame +  "TutorialGame" + device + "_" + language);

        // The suffix is a random index up to the folder's clip count. Clips must be named
        // IntroArrived0..N-1 with no gaps, or the load returns null.
        GameArrivedClipStart = AudioClipLoading(pc.FrasiGamePath + language + pc.GameIntroEnter +  "IntroArrived" + UnityEngine.Random.Range(0,AudioClipArrayLoading(pc.FrasiGamePath + language + pc.GameIntroEnter).Length).ToString() + "_" + language);
        GameArrivedClipClose = AudioClipLoading(pc.FrasiGamePath + language + pc.GameIntroEsc +  "EscArrived" + UnityEngine.Random.Range(0,AudioClipArrayLoading(pc.FrasiGamePath + language + pc.GameIntroEsc).Length).ToString() + "_" + language);
        

        startConfirm = AudioClipLoading(pc.FrasiMenuPath + language + pc.GameStartConfirm + device + "_" + language);

        //FRASI GALASSIE
        galaxy = AudioClipLoading(pc.FrasiGamePath + language + pc.GalaxyPath + "Galaxy" + gameg.actualSave.Level.id + "_" + language);
        Debug.LogFormat("ID Livello: {0}",gameg.actualSave.Level.id);

        //FRASI PLAYER 

        NemicoDistrutto = AudioClipArrayLoading(pc.FrasiGamePath + language + pc.EnemyDestroyed);
        NemicoColpito = AudioClipArrayLoading(pc.FrasiGamePath + language + pc.EnemyHit);
        NemicoFuggito = AudioClipArrayLoading(pc.FrasiGamePath + language + pc.EnemyEscaped);
        PlayerIngaggiato = AudioClipArrayLoading(pc.FrasiGamePath + language + pc.IngaggioNemici);
        PlayerColpito = AudioClipArrayLoading(pc.FrasiGamePath + language + pc.PlayerHit);
        PlayerColpoNemicoSchivato = AudioClipArrayLoading(pc.FrasiGamePath + language + pc.ColpoEvitatoP);
        radarSound = AudioClipLoading("Sounds/Ingaggio/Radar");
        PlayerWeaponOverheatedClip = AudioClipArrayLoading(pc.FrasiGamePath + language + pc.PlayerWeaponHeatIntro);
        PlayerWeaponReadyClip = AudioClipArrayLoading(pc.FrasiGamePath + language + pc.PlayerWeaponHeatEsc);
        CasualPhrases = AudioClipArrayLoading(pc.FrasiGamePath + language + pc.PlayerCasual);

        percentage = AudioClipLoading(pc.FrasiGamePath + language + pc.PlayerShields + "Percentage0_" + language);
        ShieldsAt = AudioClipArrayLoading(pc.FrasiGamePath + language + pc.PlayerShieldsPercentageIntro);
        numeri = AudioClipArrayLoading(pc.FrasiGamePath + language + pc.NumbersPath);

        //PAUSE PHRASES
        if(gameg.actualSave.Gamemode == 0 || gameg.actualSave.Gamemode == 2 || gameg.actualSave.Gamemode == 3)
            PauseClip = AudioClipLoading(pc.FrasiGamePath + language + pc.GamePaused + "Save" + device + "_" + language);
        else
            PauseClip = AudioClipLoading(pc.FrasiGamePath + language + pc.GamePaused + "NoSave" + device + "_" + language);

        //FRASI ESC

        ExplosionSound = AudioClipLoading("Sounds/Explosion/Explosion0");
        EndGamePlayerVoice = AudioClipLoading(pc.FrasiGamePath + language + pc.PlayerDestroyed +  "PlayerDestroyed" + UnityEngine.Random.Range(0, AudioClipArrayLoading(pc.FrasiGamePath + language + pc.PlayerDestroyed).Length) + "_" + language); 
        HaveTotalized = AudioClipLoading(pc.FrasiGamePath + language + pc.GameEscGameOver + "HaveTotalized0_" + language);
        HaveDestroyed = AudioClipLoading(pc.FrasiGamePath + language + pc.GameEscGameOver + "HaveDestroyed0_" + language);
        HaveEscaped = AudioClipLoading(pc.FrasiGamePath + language + pc.GameEscGameOver + "HaveEscaped0_" + language);
        PuntiClip = AudioClipLoading(pc.FrasiGamePath + language + pc.GameEscGameOver + "Points0_" + language);
        EnemyShipsClip = AudioClipLoading(pc.FrasiGamePath + language + pc.GameEscGameOver + "EnemyShips0_" + language);

        // prendo in base alla modalità di gioco il giusto audio clip di congratulazioni per la fine esplicita della modalità di gioco
        if(gameg.actualSave.Gamemode == 0 || gameg.actualSave.Gamemode == 2)
            CongratulationsLastLevel = AudioClipLoading(pc.FrasiGamePath + language + pc.GameEsc + pc.GameEscCongratulationEndGamemode + gameg.actualSave.Gamemode + "_" + language);

        gradi = AudioClipArrayLoading(pc.FrasiGamePath + language + pc.GameEsc + pc.GradiPlayer);
        ActualGrado = AudioClipLoading(pc.FrasiGamePath + language + pc.GameEsc + pc.GamePromotion + "ActualGrado0_" + language);
        NeedXPointsNextLevel1 = AudioClipLoading(pc.FrasiGamePath + language + pc.GameEsc + pc.GamePromotion + "PointsBeforeIntro0_" + language);
        NeedXPointsNextLevel2= AudioClipLoading(pc.FrasiGamePath + language + pc.GameEsc + pc.GamePromotion + "PointsBeforeEsc0_" + language);
        BeenPromoted = AudioClipLoading(pc.FrasiGamePath + language + pc.GameEsc + pc.GamePromotion + "PromozioneIntro0_" + language);
        Congratulations = AudioClipLoading(pc.FrasiGamePath + language + pc.GameEsc + pc.GamePromotion + "PromozioneEsc0_" + language);

        PreNextLevelPhrases = AudioClipArrayLoading(pc.FrasiGamePath + language + pc.GameEsc + pc.GameEscNextGalaxy);
        //COntrollo serve solo alla modalità story
        if(gameg.actualSave.Gamemode == 0 || gameg.actualSave.Gamemode == 2)
        {
            // The next-galaxy clips load only when a next level exists. Otherwise they stay null
            // and would stall a hyperspace sequence.
            if(gameg.nextLevelID != -1)
            {
                GoToNextMission = AudioClipLoading(pc.FrasiGamePath + language + pc.GameEsc + pc.GameEscGoToNextMission + device + "_" + language);
                NextGalaxy = AudioClipLoading(pc.FrasiGamePath + language + pc.GalaxyPath + "Galaxy" + gameg.nextLevelID + "_" + language);
                readyToHyperSpace = AudioClipLoading(pc.FrasiGamePath + language + pc.GameEscReadyToHyperS + language);
                HyperspaceSound = AudioClipLoading(pc.HyperSpaceSound);
            }
        }
        GoToMainMenu = AudioClipLoading(pc.FrasiGamePath + language + pc.GameEsc + pc.GameEscReturnToMain  + device + "_" + language);
        GoToMainMenuSave = AudioClipLoading(pc.FrasiGamePath + language + pc.GameEsc + pc.GameEscReturnToMain + "Save" + device + "_" + language);

        OnRadarEnter = AudioClipArrayLoading(pc.FrasiGamePath + language + pc.OnRadarEnter);
        OnRadarEsc = AudioClipArrayLoading(pc.FrasiGamePath + language + pc.OnRadarEsc);

        //Qui invece si caricano i nomi delle wave con le frasi relative
        WaveNameAudioClipsLoading(spawng.waves);
    }
    /// <summary>
    /// Returns null if loading throws, so callers that index the result or read its Length would
    /// fail.
    /// </summary>
    AudioClip[] AudioClipArrayLoading(string pathFolder)
    {
        AudioClip[] tmpAudioClips = null;
        try{
            tmpAudioClips = Resources.LoadAll<AudioClip>(pathFolder);   
        }catch(System.Exception)
        {
            Debug.LogError("Errore nel caricamento delle clips nel VocalGestor, path: " + pathFolder);
        }
        return tmpAudioClips;
    }

    AudioClip AudioClipLoading(string pathFolder)
    {
        AudioClip tmpAudioClips = null;
        try{
            tmpAudioClips = Resources.Load<AudioClip>(pathFolder);   
        }catch(System.Exception)
        {
            Debug.LogError("Errore nel caricamento della clip nel VocalGestor, path: " + pathFolder);
        }
        return tmpAudioClips;
    }

    //Facciamo la stessa cosa ma con gli audioclip della lista delle wave perchè nella lettura va fatta cronologicamente
    public void WaveNameAudioClipsLoading(WaveData[] waves)
    {
        //Il path di base
        PathClass pc = new PathClass();
        //Se non è la modalità infinite
        if(gameg.actualSave.Gamemode != 3)
        {
            if(waves != null)
            {
                WavesName = new AudioClip[waves.Length];
                int i = 0;
                foreach(WaveData wd in waves)
                {
                    WavesName[i] = AudioClipLoading(pc.FrasiGamePath + language + pc.WaveType + wd.wavetype + "_" + language);
                    i++;
                }
            }
            
        }else
        {
            //Prendo le wave infinite, ora non conta il numero breve che abbaimo nella lista ma il numero effettivo delle waves
            WavesName = AudioClipArrayLoading(pc.FrasiGamePath + language + pc.WaveType);
        }
       
    }    
    /// <summary>
    /// Must run after LoadAllClips, because the music source takes MusicLevel here and Start plays
    /// it.
    /// </summary>
    void SetAudioSource()
    {
        //Setto l'audio source del parlato
        sourceVocePlayer.priority = 100;
        sourceVocePlayer.volume = 1f;
        sourceVocePlayer.loop = false;
        sourceVocePlayer.playOnAwake = false;
        sourceVocePlayer.spatialBlend = 0f;


        //Setto l'audio source degli strumenti
        sourceStrumenti.priority = 75;
        sourceStrumenti.volume = 0.16f;
        sourceStrumenti.loop = false;
        sourceStrumenti.playOnAwake = false;
        sourceStrumenti.spatialBlend = 0f;

        
        //Setto l'audio source del radar
        sourceRadar.priority = 75;
        sourceRadar.volume = 0.015f;
        sourceRadar.loop = false;
        sourceRadar.playOnAwake = false;
        sourceRadar.spatialBlend = 0f;

        
        //Setto l'audio source della musica
        sourceMusic.priority = 150;
        sourceMusic.volume = 0.15f;
        sourceMusic.loop = true;
        sourceMusic.playOnAwake = false;
        sourceMusic.spatialBlend = 0f;
        sourceMusic.clip = MusicLevel;
        
    }
    //Resetto la musica di gioco con quella della vittoria che non deve loopare quindi setto il loop a false
    void SetGameOverMusic(bool isWin)
    {
        // The win track plays once. The game-over track loops.
        sourceMusic.loop = !isWin; //Se ha vintol a musica sarà la musica della vittoria che non loopa, altrimenti la musica della sconfitta che loopa
        sourceMusic.clip = isWin ? MusicWin : MusicGameOver;
        sourceMusic.PlayDelayed(1f);
    }
    public void StopAudioStrumenti()
    {
        sourceStrumenti.Stop();
        sourceStrumenti.clip = null;

        sourceRadar.Stop();
        sourceRadar.clip = null;
    }

    // aggiuno un audo listener su esplicita chiamata del gameGestor
    public void AddAudioListener()
    {
        gameObject.AddComponent<AudioListener>();
    }
}
