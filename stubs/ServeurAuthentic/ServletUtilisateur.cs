// Stand-in for the office's Authentic server: rest/utilisateur/find, the users stored in
// rest/utilisateurs.json of the data folder ({"utilisateurId","type":"NOTAIRE",.."intitule","login",
// "actif",..}). The filter's type is a type name (a number is refused with 400, as by the portal);
// intitule matches a part of the label, actifOnly keeps the active users, the other given fields
// match exactly. Needs X-Auth-Token.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;

namespace Authentic.Stubs
{
    public class ServletUtilisateur : ServletRest
    {
        private static readonly string[] KChampsExacts = { "login", "eflLogin", "repriseSoft", "repriseCrpcen", "repriseId" };

        public override string Prefixe => "rest/utilisateur/";

        public override void Traiter(HttpListenerContext pContexte, string pReste)
        {
            if (!JetonValide(pContexte)) return;
            if (pContexte.Request.HttpMethod != "POST" || pReste.Trim('/') != "find") { Repondre(pContexte, 404, "Inconnu : " + pReste); return; }
            JObject lFiltre = JObject.Parse(LireTexte(pContexte.Request));
            JToken lType = lFiltre["type"];
            if (lType != null && lType.Type != JTokenType.Null && lType.Type != JTokenType.String)
            {
                Repondre(pContexte, 400, "type d'utilisateur inconnu : " + lType);
                return;
            }
            string lIntitule = (string)lFiltre["intitule"];
            IEnumerable<JObject> lUtilisateurs = LireJson(Donnees("rest", "utilisateurs.json"), new List<JObject>())
                .Where(u => lType == null || lType.Type == JTokenType.Null || string.Equals((string)u["type"], (string)lType, StringComparison.OrdinalIgnoreCase))
                .Where(u => lIntitule == null || ((string)u["intitule"] ?? "").IndexOf(lIntitule, StringComparison.OrdinalIgnoreCase) >= 0)
                .Where(u => (bool?)lFiltre["actifOnly"] != true || (bool?)u["actif"] == true)
                .Where(u => KChampsExacts.All(c => (string)lFiltre[c] == null || (string)lFiltre[c] == (string)u[c]));
            RepondreJson(pContexte, lUtilisateurs);
        }
    }
}
