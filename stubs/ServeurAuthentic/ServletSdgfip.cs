// Stand-in for the office's Authentic server: rest/sdgfip/, the DGFIP land-registry service: its
// reference file (SpfService, see ServletTopad) and the timestamp of the merged deed (TeleacteService).
// Needs X-Auth-Token. Data folder, rest/sdgfip/: horodatageDemande, a timestamp request waiting to be
// joined (written by whoever asks for it); fusion.json, the last stamp joined.
//   POST horodatageDemandeFaite         true when a request is waiting, else false
//   POST annuleHorodatageDemandeFaite   drops the waiting request: 204; 404 if none waits
//   POST miseAJourFusion                JSON body, the stamp: kept as fusion.json, the waiting request is
//                                       joined (dropped); true; 400 if the body is not JSON
using System.IO;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Authentic.Stubs
{
    public class ServletSdgfip : ServletTopad
    {
        public override string Prefixe => "rest/sdgfip/";

        protected override void TraiterAutre(HttpListenerContext pContexte, string pReste)
        {
            string lDemande = Donnees("rest", "sdgfip", "horodatageDemande");
            if (pContexte.Request.HttpMethod != "POST") base.TraiterAutre(pContexte, pReste);
            else if (pReste == "horodatageDemandeFaite") RepondreJson(pContexte, File.Exists(lDemande));
            else if (pReste == "annuleHorodatageDemandeFaite")
            {
                if (!File.Exists(lDemande)) { Repondre(pContexte, 404, "aucune demande d'horodatage"); return; }
                File.Delete(lDemande);
                Repondre(pContexte, 204, "");
            }
            else if (pReste == "miseAJourFusion")
            {
                JToken lTimbre;
                try { lTimbre = JToken.Parse(LireTexte(pContexte.Request)); }
                catch (JsonException er) { Repondre(pContexte, 400, "timbre JSON attendu : " + er.Message); return; }
                EcrireJson(Donnees("rest", "sdgfip", "fusion.json"), lTimbre);
                File.Delete(lDemande);
                RepondreJson(pContexte, true);
            }
            else base.TraiterAutre(pContexte, pReste);
        }
    }
}
