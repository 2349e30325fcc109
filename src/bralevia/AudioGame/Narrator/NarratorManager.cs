using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using bralevia.AudioGame.Data;
using bralevia.AudioGame.Persistence;

namespace bralevia.AudioGame.Narrator
{
    /// <summary>
    /// Av la coda nel narratore: Nella coda possiamo paragonare delle AudioPhrase classiche, di solitonon ci si 
    /// fanno troppe Queque ma ci sono persino quelle con le priorità quindi va gestita con molta attenzione.
    /// </summary>
    [RequireComponent(typeof(AudioSource))]
    public class NarratorManager : DestroyableSingleton<NarratorManager>
    {
        #region Variables Definition
        /// <summary>
        /// Se il narrator manager è gia inizializzato
        /// </summary>
        private Boolean initialized = false;

        /// <summary>
        /// La lingua dell'applicazione (SystemLanguage è un enumerator)
        /// </summary>
        [SerializeField]
        protected SystemLanguage language;
        /// <summary>
        /// Il path contenente tutti i dati del json.
        /// </summary>
        [SerializeField]
        protected string dataPath;
        /// <summary>
        /// Il path contenente tutti i dati dei singoli audio.
        /// </summary>
        [SerializeField]
        protected string audioPath;
        /// <summary>
        /// Built in Init from language, dataPath and audioPath, so those serialized fields must be
        /// set before the first use.
        /// </summary>
        protected IAudioPhraseRepository repository;
        /// <summary>
        /// Rappresentazione sotto forma di stringa la frase che verrà pronunciata dal narratore audio
        /// </summary>
        private CompleteAudioPhrase actualAudioPhrase;
        /// <summary>
        /// Rappresentazione della coda delle frasi audio del narratore
        /// </summary>
        private List<CompleteAudioPhrase> audioQueque;
        /// <summary>
        /// Variabile che genera la routine per riprodurre le clip audio associate alla frase in coda
        /// </summary>
        private Coroutine coroutine;
        /// <summary>
        /// Rappresentazione dell'AudioSource della scena
        /// </summary>
        private AudioSource source;
        #endregion

        /// <summary>
        /// Metodo incapsulante (Get, Set) che ritorna se il narrator manager è inizializzato.
        /// </summary>
        public bool Initialized
        {
            get
            {
                // Initialization happens on first access, so every public entry point checks
                // Initialized first.
                if (!initialized) {
                    Init();
                }
                return initialized;
            }
        }

        /// <summary>
        /// Metodo che inizializza le proprietà utilizzate all'interno del Narator Manager
        ///  - source
        ///  - audioQueue
        ///  - repo
        /// </summary>
        private void Init()
        {
            source = GetComponent<AudioSource>();
            actualAudioPhrase = null;
            audioQueque = new List<CompleteAudioPhrase>();
            repository = new AudioPhraseRepository
            (
                language,
                dataPath,
                audioPath
            );
            initialized = true;
        }

        /// <summary>
        /// Metodo che registra la frase audio presente all'interno del file JSON
        /// </summary>
        /// <param name="name">nome della frase</param>
        public void RegisterAudioPhrase(string name)
        {
            if (Initialized) {
                if (String.IsNullOrEmpty(name)) {
                    throw new ArgumentNullException();
                }
                repository.RegisterAudioPhrase(name);
            }
        }

        /// <summary>
        /// Metodo che genera a partire da un array di frasi audio una sola frase audio e aggiorna il narratore audio
        /// </summary>
        /// <param name="clipsNames">Array di frasi audio</param>
        /// <param name="priority">priorità della frase audio</param>
        public void PlayClip(String[] clipsNames, float priority)
        {
            if (Initialized) {
                AddCompleteAudioPhrase(clipsNames, priority);
                UpdateAudioSource();
            }
        }

        /// <summary>
        /// Metodo che genera a partire da un array di frasi audio una sola frase audio e aggiorna il narratore audio
        /// </summary>
        /// <param name="clipsNames">Array di frasi audio</param>
        public void PlayClip(String[] clipsNames)
        {
            // NaN stands for "no custom priority": it passes the range check, and
            // AddCompleteAudioPhrase then skips SetPriority.
            PlayClip(clipsNames, float.NaN);
        }

        /// <summary>
        /// Metodo che riproduce  la frase audio passata in ingresso e aggiorna il narratore audio
        /// </summary>
        /// <param name="clipName">nome della frase</param>
        /// <param name="priority">priorita della frase audio</param>
        public void PlayClip(String clipName, float priority)
        {
            PlayClip(new String[] { clipName }, priority);
        }

        /// <summary>
        /// Metodo che riproduce la frase audio passata in ingresso e aggiorna il narratore audio
        /// </summary>
        /// <param name="clipName">nome della frase</param>
        public void PlayClip(String clipName)
        {
            PlayClip(clipName, float.NaN);
        }

        /// <summary>
        /// Metodo che aggiorna l'audio source relativo al narratore che verrà suonato
        /// </summary>
        private void UpdateAudioSource()
        {
            if (actualAudioPhrase == null) {
                if (audioQueque.Count > 0) {
                    PlayAudioPhrase();
                }
            }
            else {
                // A phrase is being heard, or waits between two of its clips. CompareTo returns -1
                // when the head has a higher priority than the current phrase, and only then is
                // the current phrase interrupted. It goes back into the queue and restarts from its
                // first clip later.
                if (audioQueque.Count > 0 && audioQueque[0].CompareTo(actualAudioPhrase) == -1) {
                    EnQueque(actualAudioPhrase);
                    PlayAudioPhrase();
                }
            }
        }

        /// <summary>
        /// Metodo che riproduce la singola frase audio
        ///  - Viene utilizzato UnityEngine.Coroutine "coroutine" per garantire che la frase audio venga
        ///     pronunciata senza taglio dal precedente.
        ///  - Se esiste gia delle frasi audio che sono in "coda" o Queque voiamo appunto permettere la pronuncia di quella frase.
        /// </summary>
        private void PlayAudioPhrase()
        {
            // Only one playback coroutine may run; the old one is stopped so two phrases cannot
            // overlap on the source.
            if (coroutine != null) {
                StopCoroutine(coroutine);
            }
            coroutine = StartCoroutine(PlayAudioPhraseDelay());
        }

        /// <summary>
        /// Metodo che riproduce la frase audio e aggiornal la coda delle frasi audio
        /// </summary>
        /// <returns>tempo di attesa tra una frase audio e quella successiva</returns>
        private IEnumerator PlayAudioPhraseDelay()
        {
            source.Stop();
            actualAudioPhrase = DeQueque();
            // If the queue is empty here, DeQueque returns null and this line throws.
            for (Int32 i = 0; i < actualAudioPhrase.Clips.Length; ++i) {
                source.clip = actualAudioPhrase.Clips[i];
                source.Play();
                // Waits for the clip's own length before playing the next one, so clips play back
                // to back.
                yield return new WaitForSeconds(source.clip.length);
            }
            source.clip = null;
            actualAudioPhrase = null;
            // Once the phrase ends, the phrases that expired meanwhile are dropped and the next
            // queued phrase starts if there is one.
            RemoveExpiredPhrases();
            UpdateAudioSource(); //Verifico se c'è un altra frase da dire in quell'istante
        }

        /// <summary>
        /// Metodo che restituisce la frase audio al Narratore
        /// </summary>
        /// <param name="name">identificativo della frase audio</param>
        /// <returns>Ritorna il costruttore di AudioPhrase</returns>
        private AudioPhrase GetAudioPhrase(string name)
        {
            if (String.IsNullOrEmpty(name)) {
                throw new ArgumentNullException();
            }
            return repository.GetAudioPhrase(name);
        }

        /// <summary>
        /// Metodo che aggiunge una frase audio per creare una frase composta che verrà suonata dal narratore
        /// </summary>
        /// <param name="names">array delle frasi audio che rappresentano la frase finale</param>
        /// <param name="customPriority"></param>
        private void AddCompleteAudioPhrase(string[] names, float customPriority)
        {
            if (names == null) {
                throw new ArgumentNullException();
            }
            if (names.Length == 0) {
                throw new ArgumentNullException();
            }
            for (Int32 i = 0; i < names.Length; ++i) {
                if (String.IsNullOrEmpty(names[i])) {
                    throw new ArgumentNullException();
                }
            }
            if (AudioPhraseData.IsPriorityOutOfRange(customPriority)) {
                throw new ArgumentException();
            }
            // Created with the minimum priority; AddAudioPhrase raises it to the highest priority
            // among its parts.
            CompleteAudioPhrase newPhrase = new CompleteAudioPhrase(names);
            for (Int32 i = 0; i < names.Length; ++i) {
                // Goes to the repository directly, so the null check in GetAudioPhrase is
                // bypassed.
                newPhrase.AddAudioPhrase(repository.GetAudioPhrase(names[i]));
            }
            if (!float.IsNaN(customPriority)) {
                newPhrase.SetPriority(customPriority);
            }
            EnQueque(newPhrase);
        }

        /// <summary>
        /// Metodo che aggiunge alla coda delle frasi audio la frase audio in coda e ordina la coda
        /// </summary>
        /// <param name="phrase">Frase audio</param>
        private void EnQueque(CompleteAudioPhrase phrase)
        {
            if (phrase == null) {
                throw new ArgumentNullException();
            }
            Debug.Log("EnQueque: " + phrase.ToString());
            audioQueque.Add(phrase);
            // Every enqueue sorts the queue and also drops phrases whose lifetime has passed.
            SortQueque();
        }

        /// <summary>
        /// Metodo che rimuove dalla coda delle frasi audio la frase audio in coda
        /// </summary>
        /// <returns>frase audio rimossa</returns>
        private CompleteAudioPhrase DeQueque()
        {
            if (audioQueque.Count > 0) {
                CompleteAudioPhrase phrase = audioQueque[0];
                Debug.Log("DeQueque: " + phrase.ToString());
                RemoveFromQuequeAt(0);
                return phrase;
            }
            return null;
        }

        /// <summary>
        /// Metodo che ordina la coda delle frasi audio (in base alla priorità delle frasi audio) e rimuove le frasi scadute
        /// </summary>
        private void SortQueque()
        {
            audioQueque.Sort();
            RemoveExpiredPhrases();
        }

        /// <summary>
        /// Metodo che rimuove una frase audio nella coda in base all'indice
        /// </summary>
        /// <param name="index">indice della frase audio nella coda</param>
        private void RemoveFromQuequeAt(int index)
        {
            // index == Count passes this check, and RemoveAt then throws
            // ArgumentOutOfRangeException.
            if (index < 0 || index > audioQueque.Count) {
                throw new System.IndexOutOfRangeException();
            }
            Debug.Log("Removed from Queque: " + audioQueque[index].ToString());
            audioQueque.RemoveAt(index);
        }

        /// <summary>
        /// Metodo che rimuove le frasi scadute in base al tempo
        /// </summary>
        private void RemoveExpiredPhrases()
        {
            for (int i = 0; i < audioQueque.Count; ++i) {
                if (audioQueque[i].isExpiredLifeTime) {
                    RemoveFromQuequeAt(i);
                    // Steps back after a removal so the element that moved into slot i is checked
                    // too.
                    --i;
                }
            }
        }
    }
}
