using System;
using System.Collections.Generic;
using UnityEngine;
using bralevia.AudioGame.Data;

namespace bralevia.AudioGame.Persistence
{
    /// <summary>
    /// Classe AudioPhraseRepository
    ///
    /// Questa classe legge i dati delle frasi dal file JSON e tiene le frasi audio registrate, con le loro clip
    /// </summary>
    public class AudioPhraseRepository : IAudioPhraseRepository
    {
        private SystemLanguage language;
        private string audioPath;
        private AudioPhraseData[] phrasesData;
        private IAudioPhraseReader phraseReader;
        private Dictionary<string, AudioPhrase> phrases;

        /// <summary>
        /// Metodo costruttore
        /// </summary>
        /// <param name="language">Lingua delle clip audio</param>
        /// <param name="dataPath">Path del file JSON in Resources</param>
        /// <param name="audioPath">Path principale delle clip audio in Resources</param>
        public AudioPhraseRepository(SystemLanguage language, string dataPath, string audioPath)
        {
            this.language = language;
            this.audioPath = audioPath;
            phrasesData = new AudioPhraseDataReader().Read(dataPath);
            phraseReader = new AudioPhraseReader();
            phrases = new Dictionary<string, AudioPhrase>();
        }

        /// <summary>
        /// Metodo che carica le clip della frase audio presente nel file JSON e la registra
        /// </summary>
        /// <param name="name">nome della frase</param>
        public void RegisterAudioPhrase(string name)
        {
            AudioPhraseData data = Array.Find(phrasesData, d => d.Name == name);
            if (data == null) {
                throw new KeyNotFoundException("Frase audio non presente nel file JSON: " + name);
            }
            phrases[name] = phraseReader.Read(audioPath, language, data);
        }

        /// <summary>
        /// Metodo che restituisce una frase audio registrata
        /// </summary>
        /// <param name="name">nome della frase</param>
        /// <returns>La frase audio</returns>
        public AudioPhrase GetAudioPhrase(string name)
        {
            if (!phrases.TryGetValue(name, out AudioPhrase phrase)) {
                throw new KeyNotFoundException("Frase audio non registrata: " + name);
            }
            return phrase;
        }
    }
}
