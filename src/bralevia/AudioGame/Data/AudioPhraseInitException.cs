using System;

namespace bralevia.AudioGame.Data
{
    /// <summary>
    /// Classe AudioPhreseIniException
    /// </summary>
    public class AudioPhraseInitException : ArgumentNullException
    {
        /// <summary>
        /// Metodo costruttore
        /// </summary>
        public AudioPhraseInitException() { }

        /// <summary>
        /// Metodo costruttore
        /// <param name="message">Messaggio della eccezzione</param>
        /// </summary>
        public AudioPhraseInitException(String message) : base(message) { }
    }
}
