using System.Collections.Generic;
using Authentic.Notariat.Etude;

namespace Authentic.Portail.Services
{
    /// <summary>
    /// Interface pour l'entité service.
    /// </summary>
    public interface IUtilisateurService
    {
        /// <summary>
        /// Lister les notaires
        /// </summary>
        /// <returns>Liste des notaires</returns>
        IEnumerable<Notaire> ChargerNotaires();
    }

    /// <summary>
    /// Type d'utilisateur
    /// </summary>
    public enum TypeUtilisateur : short
    {
        /// <summary>
        /// Notaire
        /// </summary>
        Notaire = 0,

        /// <summary>
        /// Clerc
        /// </summary>
        Clerc = 1,

        /// <summary>
        /// Secrétaire
        /// </summary>
        Secretaire = 2,

        /// <summary>
        /// Formaliste
        /// </summary>
        Formaliste = 3,

        /// <summary>
        /// Comptable
        /// </summary>
        Comptable = 4
    }
}
