using UnityEngine;
using bralevia.AudioGame.Data;

namespace bralevia.AudioGame.Persistence
{
    /// <summary>
    /// Interfaccia IAudioPhraseDataReader
    ///
    /// Lettura delle informazioni delle frasi audio dal file JSON
    /// </summary>
    public interface IAudioPhraseDataReader
    {
        /// <summary>
        /// Metodo che ritorna AudioPhraseData a cui viene passato in ingresso il path del file JSON da leggere
        /// </summary>
        AudioPhraseData[] Read(string path);

        /// <summary>
        /// Metodo che ritorna AudioPhraseData a cui viene passato in ingresso l'asset del file JSON da leggere
        /// </summary>
        AudioPhraseData[] Read(TextAsset textAsset);
    }
}
