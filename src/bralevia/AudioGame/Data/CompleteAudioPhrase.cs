using System;
using System.Collections.Generic;
using UnityEngine;

namespace bralevia.AudioGame.Data
{
    /// <summary>
    /// Classe CompleteAudioPhrase
    /// Questa classe rappresente una frase composta dalle frasi audio del narratore
    /// </summary>
    [Serializable]
    public class CompleteAudioPhrase : IComparable<CompleteAudioPhrase>
    {
        [SerializeField]
        private String names;
        [SerializeField]
        private List<AudioClip> clips;
        [SerializeField]
        private bool hasCustomPriority;
        [SerializeField]
        private float priority;
        [SerializeField]
        private float InsertTime;

        /// <summary>
        /// Metodo costruttore
        /// </summary>
        /// <param name="names">Una frase composta generata dai nomi delle frasi audio</param>
        /// <param name="priority">priorita della frase completa</param>
        public CompleteAudioPhrase(string[] names, float priority)
        {
            // An empty array is rejected like null, so Names is never empty.
            if (names == null) {
                throw new ArgumentNullException();
            }
            if (names.Length == 0) {
                throw new ArgumentNullException();
            }
            // Here an out-of-range priority is rejected, while the Priority setter would clamp it.
            if (AudioPhraseData.IsPriorityOutOfRange(priority)) {
                throw new ArgumentOutOfRangeException();
            }

            for (Int32 i = 0; i < names.Length; ++i) {
                // Names are joined with no separator, for example "A" and "B" give "AB"; the
                // result is only used in log output.
                Names += names[i];
            }
            Priority = priority;
            hasCustomPriority = false;
            InsertTime = Time.time;
            // The lifetime starts at creation.
            MaxLifeTime = Time.time + AudioPhraseData.GetLifeTimeByPriority(Priority);
            clips = new List<AudioClip>();
        }

        /// <summary>
        /// Metodo costruttore
        /// </summary>
        /// <param name="names">names Una frase composta generata dai nomi delle frasi audio</param>
        public CompleteAudioPhrase(string[] names) : this(names, AudioPhraseData.minPriority) { }

        /// <summary>
        /// Metodo incapsulante (Get, Set) che ritorna o imposta una frase composta dalla concatenazione dei nomi delle frasi audio
        /// </summary>
        public String Names
        {
            get { return names; }
            protected set
            {
                if (String.IsNullOrEmpty(value)) {
                    throw new ArgumentNullException();
                }
                names = value;
            }
        }

        /// <summary>
        /// Metodo che genera un array delle AudioClips dalla List delle AudioClips
        /// </summary>
        public AudioClip[] Clips
        {
            get { return clips.ToArray(); }
        }

        /// <summary>
        /// Priorita della frase audio completa
        /// </summary>
        public float Priority
        {
            get { return priority; }
            private set
            {
                if (AudioPhraseData.IsPriorityOutOfRange(value)) {
                    priority = value > AudioPhraseData.MaxPriority ? AudioPhraseData.MaxPriority : AudioPhraseData.minPriority;
                }
                else {
                    priority = value;
                }
            }
        }
        /// <summary>
        /// Metodo che ritorna e imposta la frase audio ciclo massimo di vita
        /// </summary>
        public float MaxLifeTime { get; private set; }

        /// <summary>
        /// Metodo che ritorna true se il tempo attuale ha superato il ciclo massimo di vita
        /// </summary>
        public bool isExpiredLifeTime
        {
            get { return Time.time > MaxLifeTime; }
        }

        /// <summary>
        /// Metodo che imposta la priorità custom in caso la priorità di una singola frase audio è maggiore di quella della frase completa
        /// </summary>
        /// <param name="customPriority"></param>
        public void SetPriority(float customPriority)
        {
            if (AudioPhraseData.IsPriorityOutOfRange(customPriority)) {
                throw new ArgumentException();
            }
            hasCustomPriority = true;
            Priority = customPriority;
            // The lifetime is recomputed from the original insert time, not from now.
            MaxLifeTime = InsertTime + AudioPhraseData.GetLifeTimeByPriority(Priority);
        }

        /// <summary>
        /// Metodo che aggiunge all'interno della List delle frasi audio una frase
        /// </summary>
        /// <param name="phrase"></param>
        public void AddAudioPhrase(AudioPhrase phrase)
        {
            if (phrase == null) {
                throw new ArgumentNullException();
            }
            // Each added phrase contributes one randomly chosen clip out of its variants.
            clips.Add(phrase.GetSingleClip());
            // Without a custom priority, the complete phrase takes the highest priority of its
            // parts, and its lifetime follows from the insert time.
            if (!hasCustomPriority && phrase.Priority > Priority) {
                Priority = phrase.Priority;
                MaxLifeTime = InsertTime + AudioPhraseData.GetLifeTimeByPriority(Priority);
            }
        }

        /// <summary>
        /// Metodo di confronto con un oggetto generico
        /// </summary>
        /// <param name="obj">L'oggetto con cui confrontarsi</param>
        /// <returns>Il metodo ritorna sempre -1</returns>
        public Int32 CompareTo(System.Object obj)
        {
            // Does not compare anything; it always returns -1.
            if (obj.GetType() == typeof(CompleteAudioPhrase)) {
                CompleteAudioPhrase phrase = (CompleteAudioPhrase)obj;
            }
            return -1;
        }

        /// <summary>
        /// Metodo che confronta le priorità di due frasi complete
        /// </summary>
        /// <param name="other">L'oggetto CompleteAudioPhrase con cui confrontarsi.</param>
        /// <returns>Il metodo ritorna 0 se le priorità sono identiche, 1 se la priorità dell'oggetto in ingresso è maggiore, -1 se è minore</returns>
        public int CompareTo(CompleteAudioPhrase other)
        {
            // The order is reversed so that List.Sort puts the highest priority first. Equal
            // priorities compare as 0, and their order in the sorted list is not guaranteed.
            if (other.Priority == Priority) {
                return 0;
            }
            return other.Priority > Priority ? 1 : -1;
        }

        /// <summary>
        /// Metodo che ritorna la concatenazione tra la stringa e la Priorita dell'AudioPhrase
        /// </summary>
        /// <returns>Il metodo ritorna un stringa composta dalla concatenazione tra la stringa e la Priorita dell'AudioPhrase</returns>
        public override string ToString()
        {
            return "CompleteAudioPhrase: " + Names + " Priority: " + Priority;
        }
    }
}
