/*
 * Declares exchanges with rural land agencies: sending reference files named by strings,
 * integrating a received message's raw bytes, calls named as starting and ending retrieval, and
 * saving signed flows and returned ids. Every call answers with a bool.
 */
using Authentic.Notariat.Actes;
using Authentic.Portail.Data;
using System.Collections.Generic;

namespace Authentic.Portail.Services
{
    public interface ISaferService
    {
        /// <summary>
        /// Envoi TarifDTR et liste des eligibles
        /// Créer les messages PLanete et les mettre dans la barrette
        /// </summary>
        /// <param name="pFicTarifDtr">Fichier XML TarifDTR</param>
        /// <param name="pFicEligible">Fichier XML Eligible</param>
        bool EnvoyerFichiersReferentiel(string pFicTarifDtr, string pFicEligible, string pFicDepartement);

        /// <summary>
        /// retourContent is ref, so the argument must be assigned before the call and is read back
        /// after it.
        /// </summary>
        bool IntegrerMessage(string boite, string messageId, byte[] messageContent, ref string retourContent);

        bool InitRecuperationRetousSafer();

        bool FinRecuperationRetousSafer(bool resultat);

        bool SaveSignedFlux(int pActeId, string pSaferId, string pMessageId, string pFlux);

        bool SaveSaferHistoMessageId(string pSaferId, List<IdentifiantsEnvoiSafer> listeRetourId);
    }
}
