/*
 * Declares a read of portal deed and case-file data for filing ids, keyed by string, and the
 * recording of a send. The error message defaults to empty.
 */
using System.Collections.Generic;
using Asp;
using Authentic.Notariat.Actes;
using Authentic.Portail.Data;

namespace Authentic.Portail.Services
{
    public interface IPervalService
    {
        Dictionary<string, DossierActePervalPortail> ReadInfosDossierPerval(List<int> pListeIdDepot);
        void EnvoiDepotPerval(string pIdDepot, string pIdPlanete, string pIdConversation, System.DateTime pDateEnvoi, string pMessageErreur = "");
    }
}
