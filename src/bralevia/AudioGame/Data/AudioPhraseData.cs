using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace bralevia.AudioGame.Data
{
    /// <summary>
    /// Class~ Dati audio
    /// Questa classe rappresenta le informazioni relative a una singola frase audio del narratore
    /// </summary>
    [Serializable]
    public class AudioPhraseData
    {
        #region Constants
        /// <summary>
        /// Const fields are never serialized by Unity anyway; the attribute has no effect here.
        /// </summary>
        [NonSerialized]
        public const float minPriority = 0;
        [NonSerialized]
        public const float MaxPriority = 100f;

        /// <summary>
        /// The lifetime range in seconds that GetLifeTimeByPriority works from.
        /// </summary>
        [NonSerialized]
        public const float minLifeTime = 5;
        [NonSerialized]
        public const float MaxLifeTime = 10;
        #endregion
        [SerializeField]
        private string name;
        [SerializeField]
        private float priority;
        [SerializeField]
        private string path;

        /// <summary>
        /// Metodo costruttore
        /// </summary>
        /// <param name="name">Nome della frase audio</param>
        /// <param name="priority">Priorita della frase audio</param>
        /// <param name="path">path del file</param>
        public AudioPhraseData(string name, float priority, string path)
        {
            Name = name;
            Priority = priority;
            Path = path;
        }

        /// <summary>
        /// Nome della frase audio
        /// </summary>
        public string Name
        {
            get { return name; }
            // The property setters check their values; JsonUtility writes the private fields
            // directly and skips these checks.
            protected set
            {
                if (String.IsNullOrEmpty(value)) {
                    throw new ArgumentNullException();
                }
                name = value;
            }
        }

        /// <summary>
        /// Priorita della frase audio
        /// </summary>
        public float Priority
        {
            get { return priority; }
            protected set
            {
                // Out-of-range values are clamped, not rejected: 150 becomes 100 and -3 becomes 0.
                // NaN fails both comparisons and is stored as it is.
                if (IsPriorityOutOfRange(value)) {
                    priority = value > MaxPriority ? MaxPriority : minPriority;
                }
                else {
                    priority = value;
                }
            }
        }

        /// <summary>
        /// Path del file
        /// </summary>
        public string Path
        {
            get { return path; }
            protected set
            {
                if (String.IsNullOrEmpty(value)) {
                    throw new ArgumentNullException();
                }
                path = value;
            }
        }

        /// <summary>
        /// Metodo che verifica se la priorita corrente è fuori dall'intervallo valido
        /// </summary>
        /// <param name="priority">Priorita corrente</param>
        /// <returns>Il metodo restituisce true se la Priorita non è valida</returns>
        public static bool IsPriorityOutOfRange(float priority)
        {
            return priority < minPriority || priority > MaxPriority;
        }

        /// <summary>
        /// Metodo che ritorna in base alla priorita passata il ciclo di vita massimo della frase audio
        /// </summary>
        /// <param name="priority">Priorita corrente</param>
        /// <returns>Il metodo ritorna il ciclo di vita massimo della frase audio</returns>
        public static float GetLifeTimeByPriority(float priority)
        {
            if (priority > MaxPriority)
            {
                return MaxLifeTime;
            }

            if (priority < minPriority)
            {
                return minLifeTime;
            }
            // Scales linearly from minLifeTime to MaxLifeTime, for example priority 50 gives
            // 5 + (50/100)*5 = 7.5 seconds and priority 100 gives 10 seconds.
            return minLifeTime + (priority - minPriority) / (MaxPriority - minPriority) * (MaxLifeTime - minLifeTime);
        }
    }

    /// <summary>
    /// Classe AudioPhraseDataContainer
    /// Questa classe rappresenta il container di AudioPhraseData da cui viene letto il contenuto JSON
    /// </summary>
    [Serializable]
    public class AudioPhraseDataContainer
    {
        [SerializeField]
        private List<AudioPhraseData> collection;

        /// <summary>
        /// Metodo costruttore
        /// </summary>
        public AudioPhraseDataContainer()
        {
            collection = new List<AudioPhraseData>();
        }

        /// <summary>
        /// Metodo che ritorna una qualsisi collection da un AudioPhraseData
        /// </summary>
        public AudioPhraseData[] Collection
        {
            // Returns a copy, so changing the array does not alter the container.
            get { return collection.ToArray(); }
            protected set
            {
                if (value == null) {
                    throw new ArgumentNullException();
                }
                // Copies the incoming array into a new list.
                collection = value.ToList();
            }
        }

        /// <summary>
        /// Metodo che aggiunge una frase audio alla collection
        /// </summary>
        /// <param name="data"></param>
        public void Add(AudioPhraseData data)
        {
            if (data == null) {
                throw new ArgumentNullException();
            }
            collection.Add(data);
        }
    }
}
