using System.IO;

namespace Authentic.Portail.Services.Rao
{
    /// <summary>
    /// Défini le service AGLAE
    /// </summary>
    public interface IAglaeService
    {
        /// <summary>
        /// Recupere la feuille de styel AGLAE
        /// </summary>
        Stream GetStyleSheet();

        /// <summary>
        /// Enregistrement de la feuille de style AGLAE
        /// </summary>
        bool PutStyleSheet(Stream xmlContent);

        /// <summary>
        /// Suppression de la feuille de style AGLAE
        /// </summary>
        bool DeleteStyleSheet();

        /// <summary>
        /// Récupere la feuille de style AGLAE pour le notaire
        /// </summary>
        bool GetStyleSheet(long idNotaire, FileInfo fichierXml);

        /// <summary>
        /// Enregistrement de la feuille de style AGLAE
        /// </summary>
        /// <param name="idNotaire">Id du notaire</param>
        /// <param name="fichierXml">Fichier xml feuille de style</param>
        bool PutStyleSheet(long idNotaire, FileInfo fichierXml);

        /// <summary>
        /// Supprime la feuille de style du notaire.
        /// </summary>
        /// <param name="idNotaire">Id du notaire.</param>
        bool DeleteStyleSheet(long idNotaire);
    }
}
