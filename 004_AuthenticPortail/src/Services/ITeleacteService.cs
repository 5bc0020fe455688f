using System.Collections.Generic;
using Authentic.Portail.Data;
using System.IO;

namespace Authentic.Portail.Services
{
    /// <summary>
    /// Interface du service Teleacte
    /// </summary>
    public interface ITeleacteService
    {
        /// <summary>
        /// Lire les infos sur les dossiers
        /// </summary>
        /// <param name="pListeIdDepot">Liste des IDs des dépôts</param>
        /// <returns>Infos des dépôts</returns>
        Dictionary<string, DossierActeDepotPortail> ReadInfosDossierDepots(List<int> pListeIdDepot);

        /// <summary>
        /// Signature d'un dépôt
        /// </summary>
        /// <param name="pIdDepot">Id du dépôt</param>
        /// <param name="pLibSignature">Libelle de la signature</param>
        /// <param name="pFichierDepot">Fichier du dépôt</param>
        void SignatureDepot(string pIdDepot, string pLibSignature, FileInfo pFichierDepot);

        /// <summary>
        /// Envoi du dépot à télécrire
        /// </summary>
        /// <param name="pIdDepot">Id du dépôt</param> 
        /// <param name="pLibSignature">Nom de la signature</param>
        /// <param name="pFichierDepot">Fichier du dépôt</param>
        /// <param name="pIdPlanete">Identifiant du dépot</param>
        /// <param name="pMessageErreur">Eventuel message d'erreur à joindre au dépot (envoi de dépot d'annulation)</param>
        void EnvoiDepot(string pIdDepot, string pLibSignature, FileInfo pFichierDepot, string pIdPlanete, string pMessageErreur = "");

        /// <summary>
        /// Récupérer les retours Télécrire
        /// </summary>
        void TraiterRetours();

        /// <summary>
        /// Retourne vrai si une demande d'horodatage est en attente de jonction
        /// </summary>
        /// <returns>True si une demande d'horodatage est faite, false sinon</returns>
        bool HorodatageDemandeFaite();

        /// <summary>
        /// Annule la demande d'horodatage
        /// </summary>
        void AnnuleHorodatageDemandeFaite();

        /// <summary>
        /// Met à jour le document fusionné avec le timbre
        /// </summary>
        /// <param name="pContent">Timbre</param>
        /// <returns>Résultat</returns>
        bool MiseAJourFusion(string pContent);

        /// <summary>
        /// Retourne le fichier du dépôt signé sous forme de stream
        /// </summary>
        /// <param name="idDepot">Id du dépot</param>
        /// <returns>Stream du dépôt</returns>
        Stream GetFluxDepotSigne(string idDepot);

        /// <summary>
        /// Retourne le fichier du dépôt non signé sous forme de stream
        /// </summary>
        /// <param name="idDepot">Id du dépot</param>
        /// <returns>Stream du dépôt</returns>
        Stream GetFluxDepot(string idDepot);

        /// <summary>
        /// Retourne un bordereau inscriptioon non signé
        /// </summary>
        /// <param name="idProduit">Id du dépot</param>
        /// <param name="fichier">Fichier de destination du bordereau</param>
        void GetBordereauInscriptionNonSigne(string idProduit, FileInfo fichier);

        /// <summary>
        /// Envoie un bordereau inscription signé
        /// </summary>
        /// <param name="idProduit">Id du dépot</param>
        /// <param name="fichier">Fichier du bordereau</param>
        void PutBordereauInscriptionSigne(string idProduit, FileInfo fichier);
    }
}
