using System;
using System.Collections.Generic;
using UnityEngine;

namespace bralevia.AudioGame.Data
{
    /// <summary>
    /// Class~ Data
    /// Questa classe rappresenta la struttura di una frase audio del narratore, composta da una o più clip audio.
    /// </summary>
    public class AudioPhrase
    {
        private string name;
        private float priority;
        /// <summary>
        /// Le clip audio vengono rappresentandate con una List (quindi lunghezza dinamica) in quanto si potrebbero avere
        /// più clip audio che generano una unica frase audio
        /// </summary>
        protected List<AudioClip> audioClips;

        /// <summary>
        /// Metodo Costruttore.
        /// </summary>
        /// <param name="Data">Data class che contiene le informazioni relative a una singola frase.</param>
        public AudioPhrase(AudioPhraseData Data)
        {
            if (Data == null)
            {
                throw new ArgumentNullException();
            }
            Name = Data.Name;
            Priority = Data.Priority;
            audioClips = new List<AudioClip>();
        }

        /// <summary>
        /// Il nome dell'audio
        /// </summary>
        public string Name
        {
            get { return name; }
            protected set
            {
                if (String.IsNullOrEmpty(value)) {
                    throw new ArgumentNullException();
                }
                name = value;
            }
        }

        /// <summary>
        /// La priorità dell'audio
        /// </summary>
        public float Priority
        {
            get { return priority; }
            protected set
            {
                if (AudioPhraseData.IsPriorityOutOfRange(value)) {
                    // Same clamping rule as AudioPhraseData.Priority: values above the maximum
                    // become 100 and values below the range become 0.
                    priority = value > AudioPhraseData.MaxPriority ? AudioPhraseData.MaxPriority : AudioPhraseData.minPriority;
                }
                else {
                    priority = value;
                }
            }
        }

        /// <summary>
        /// Le clip audio della frase convertite in array 
        /// </summary>
        public AudioClip[] AudioClips
        {
            get
            {
                // audioClips is set in the constructor, so this throw can only be reached through
                // a subclass that clears the list.
                if (audioClips == null) {
                    throw new AudioPhraseInitException();
                }
                return audioClips.ToArray();
            }
        }

        /// <summary>
        /// Metodo che aggiunge una AudioClip alla List di clip audio
        /// </summary>
        /// <param name="clip">La clip aggiunta</param>
        public void AddAudioClip(AudioClip clip)
        {
            if (clip == null) {
                throw new ArgumentNullException();
            }
            audioClips.Add(clip);
        }

        /// <summary>
        /// Metodo che aggiunge un array di AudioClips alla List di clip audio
        /// </summary>
        /// <param name="clips">L'array di AudioClips</param>
        public void AddAudioClips(AudioClip[] clips)
        {
            if (clips == null)
            {
                throw new ArgumentNullException();
            }
            if (clips.Length == 0)
            {
                // An empty array is treated like null: a phrase must have at least one clip.
                throw new ArgumentNullException();
            }
            for (int i = 0; i < clips.Length; ++i)
            {
                AddAudioClip(clips[i]);
            }
        }

        /// <summary>
        /// Metodo che restituisce una clip audio in modo casuale dal set di audio clips disponibile
        /// </summary>
        /// <returns>Clip audio random</returns>
        public virtual AudioClip GetSingleClip()
        {
            // AudioClips builds a new array on every call; if the list is empty, Range(0, 0)
            // returns 0 and the indexing throws.
            return (AudioClips[UnityEngine.Random.Range(0, AudioClips.Length)]);
        }
    }
}
