using System;
using UnityEngine;
using bralevia.AudioGame.Data;

namespace bralevia.AudioGame.Persistence
{
    /// <summary>
    /// Classe AudioPhraseDataReader
    /// 
    /// Questa classe serve per la lettura del file JSON presente in Resources/Data
    /// </summary>
    public class AudioPhraseDataReader : IAudioPhraseDataReader
    {
        /// <summary>
        /// Metodo costruttore
        /// </summary>
        public AudioPhraseDataReader() { }

        /// <summary>
        /// Metodo che ritorna AudioPhraseData a cui viene passato in ingresso il path del file JSON da leggere
        /// </summary>
        /// <param name="path">Path del file</param>
        /// <returns>Ritorna le info del file JSON nel oggetto audio</returns>
        public AudioPhraseData[] Read(string path)
        {
            if (path == null) {
                throw new ArgumentNullException();
            }
            // Resources.Load returns null for a missing asset, which the overload below turns into
            // ArgumentNullException.
            return Read(Resources.Load<TextAsset>(path));
        }

        /// <summary>
        /// Metodo che ritorna AudioPhraseData a cui viene passato in ingresso l'asset del file JSON da leggere
        /// </summary>
        /// <param name="textAsset">Asset della frase audio</param>
        /// <returns>Ritorna le info del file JSON nel oggetto audio</returns>
        public AudioPhraseData[] Read(TextAsset textAsset)
        {
            if (textAsset == null) {
                throw new ArgumentNullException();
            }
            // JsonUtility fills the private collection field directly, so the constructors and
            // setters of AudioPhraseData and their checks are not run.
            AudioPhraseDataContainer dataContainer = JsonUtility.FromJson<AudioPhraseDataContainer>(textAsset.text);
            if (dataContainer == null) {
                throw new AudioPhraseDataReadExcepion("Errore nel deserializzare il JSON! Controlla il file e riprova");
            }
            // Returns a copy of the loaded list.
            return dataContainer.Collection;
        }
    }

    /// <summary>
    /// Classe AudioDataPhraseReadexception
    ///
    /// Questa classe serve per la gestione dell'eccezzioni nella lettura del file JSON della frase audio
    /// </summary>
    public class AudioPhraseDataReadExcepion : System.IO.FileLoadException
    {
        /// <summary>
        /// Metodo costruttore
        /// </summary>
        public AudioPhraseDataReadExcepion() { }


        /// <summary>
        /// Metodo costruttore
        /// <param name="message">Messaggio di eccezzione</param>
        /// </summary>
        public AudioPhraseDataReadExcepion(String message): base(message) { }
    }
}
