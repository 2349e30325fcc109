using System;
using System.IO;
using UnityEngine;
using bralevia.AudioGame.Data;

namespace bralevia.AudioGame.Persistence
{
    /// <summary>
    /// Classe AudioPhraseReader
    ///
    /// Questa classe serve per la lettura del file audio presente in Resources/Audio
    /// </summary>
    public class AudioPhraseReader : IAudioPhraseReader
    {
        /// <summary>
        /// Metodo costruttore
        /// </summary>
        public AudioPhraseReader() { }

        /// <summary>
        /// Metodo che ritorna l'oggetto AudioPhrase a cui viene in ingresso i tre parametri: mainPath, language e data
        /// </summary>
        /// <param name="mainPath">Path principale</param>
        /// <param name="language">Language del file</param>
        /// <param name="data">Data delle frasi audio</param>
        /// <returns>Ritorna l'oggetto AudioPhrase</returns>
        public AudioPhrase Read(String mainPath, SystemLanguage language, AudioPhraseData data)
        {
            if (mainPath == null) {
                throw new ArgumentNullException();
            }
            if (data == null) {
                throw new ArgumentNullException();
            }
            // Clips are looked up under mainPath/language/data.Path, for example
            // Audio/Italian/intro.
            string path = Path.Combine(mainPath, language.ToString());
            path = Path.Combine(path, data.Path);
            AudioClip[] clips = Resources.LoadAll<AudioClip>(path);
            // If no clips exist for the current language, it falls back to the English folder.
            // Only when that is empty too does the read fail.
            if (clips == null || clips.Length == 0) {
                path = Path.Combine(mainPath, SystemLanguage.English.ToString());
                path = Path.Combine(path, data.Path);
                clips = Resources.LoadAll<AudioClip>(path);
                if (clips == null || clips.Length == 0) {
                    throw new FileLoadException("AudioClip non trovate nel path: " + path);
                }
            }
            AudioPhrase phrase = new AudioPhrase(data);
            // Every clip found in the folder becomes a variant of the phrase, and one of them is
            // chosen at random each time it is played.
            phrase.AddAudioClips(clips);
            return phrase;
        }
    }
}
