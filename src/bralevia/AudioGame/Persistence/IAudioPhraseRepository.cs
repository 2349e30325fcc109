using bralevia.AudioGame.Data;

namespace bralevia.AudioGame.Persistence
{
    /// <summary>
    /// Interfaccia IAudioPhraseRepository
    ///
    /// Raccolta delle frasi audio registrate dal narratore
    /// </summary>
    public interface IAudioPhraseRepository
    {
        /// <summary>
        /// Metodo che registra la frase audio presente all'interno del file JSON
        /// </summary>
        /// <param name="name">nome della frase</param>
        void RegisterAudioPhrase(string name);

        /// <summary>
        /// Metodo che restituisce una frase audio registrata
        /// </summary>
        /// <param name="name">nome della frase</param>
        AudioPhrase GetAudioPhrase(string name);
    }
}
