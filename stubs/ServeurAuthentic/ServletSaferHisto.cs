// Stand-in for the office's Authentic server: rest/saferHisto/, the links between a message sent
// to the SAFER and the replies it got (SaferService). Needs X-Auth-Token.
//   POST retourPlanete/<saferHistoId>   JSON array of {CodeSafer, Msg, IdConversation, IdEnvoi, IdPlanete}:
//                                       added to rest/saferHisto/<saferHistoId>.json of the data folder; 204;
//                                       400 if the body is not an array
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Authentic.Stubs
{
    public class ServletSaferHisto : ServletRest
    {
        private static readonly object cVerrou = new object();

        public override string Prefixe => "rest/saferHisto/";

        public override void Traiter(HttpListenerContext pContexte, string pReste)
        {
            if (!JetonValide(pContexte)) return;
            string[] lSegments = pReste.Trim('/').Split('/');
            if (pContexte.Request.HttpMethod != "POST" || lSegments.Length != 2 || lSegments[0] != "retourPlanete")
            { Repondre(pContexte, 404, "Inconnu : " + pReste); return; }
            JArray lLiens;
            try { lLiens = JArray.Parse(LireTexte(pContexte.Request)); }
            catch (JsonException er) { Repondre(pContexte, 400, "tableau JSON attendu : " + er.Message); return; }
            string lFichier = Donnees("rest", "saferHisto", lSegments[1] + ".json");
            lock (cVerrou)
            {
                JArray lTous = LireJson(lFichier, new JArray());
                foreach (JToken lLien in lLiens) lTous.Add(lLien);
                EcrireJson(lFichier, lTous);
            }
            Repondre(pContexte, 204, "");
        }
    }
}
