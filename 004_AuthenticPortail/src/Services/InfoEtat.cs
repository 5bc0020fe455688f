namespace Authentic.Portail.Services
    {
    /// <summary>
    /// Informations sur l'état de traitement d'un AASE
    /// </summary>
    public class InfoEtat
        {
        /// <summary>
        /// Etat de l'AASE
        /// </summary>
        public E_EtatAase etat { get; set; }

        /// <summary>
        /// Numéro de situation dans l'acte xml
        /// </summary>
        public int numSitu { get; set; }

        /// <summary>
        /// Numéro de chrono MICEN
        /// </summary>
        public string numChrono { get; set; }
        }
    }
