using System;
using UnityEngine;
using bralevia.AudioGame.Data;

namespace bralevia.AudioGame.Persistence
{
    /// <summary>
    /// Interfaccia IAudioPhraseReader
    ///
    /// Lettura delle clip audio di una frase
    /// </summary>
    public interface IAudioPhraseReader
    {
        /// <summary>
        /// Metodo che ritorna l'oggetto AudioPhrase a cui viene in ingresso i tre parametri: mainPath, language e data
        /// </summary>
        AudioPhrase Read(String mainPath, SystemLanguage language, AudioPhraseData data);
    }
}
