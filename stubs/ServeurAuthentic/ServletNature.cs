// Stand-in for the office's Authentic server: rest/nature/find, the deed types stored in
// rest/natures.json of the data folder, filtered on naturePereId and sousNatureId when they are
// given (not null). Needs X-Auth-Token.
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Authentic.Stubs
{
    public class ServletNature : ServletRest
    {
        public override string Prefixe => "rest/nature/";

        public override void Traiter(HttpListenerContext pContexte, string pReste)
        {
            if (!JetonValide(pContexte)) return;
            if (pContexte.Request.HttpMethod != "POST" || pReste.Trim('/') != "find") { Repondre(pContexte, 404, "Inconnu : " + pReste); return; }
            JObject lFiltre = JObject.Parse(LireTexte(pContexte.Request));
            List<JObject> lNatures = LireJson(Donnees("rest", "natures.json"), new List<JObject>());
            RepondreJson(pContexte, lNatures.Where(n => Retenue(n, lFiltre, "naturePereId") && Retenue(n, lFiltre, "sousNatureId")));
        }

        private static bool Retenue(JObject pNature, JObject pFiltre, string pChamp)
        {
            JToken lValeur = pFiltre[pChamp];
            return lValeur == null || lValeur.Type == JTokenType.Null || (int?)pNature[pChamp] == (int)lValeur;
        }
    }
}
