// Stand-in for the office's Authentic server: base of the areas that keep one JSON record per id
// (<area>/<id>.json of the data folder) and answer a posted JSON array of ids with {"<id>":record}.
using System.Collections.Generic;
using System.IO;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Authentic.Stubs
{
    public abstract class ServletFiches : ServletRest
    {
        /// <summary>Dossier des fiches, relatif aux données (ex. "rest/pervalProduit")</summary>
        protected abstract string DossierFiches { get; }

        protected string FichierFiche(string pId) => Donnees(DossierFiches, pId + ".json");

        /// <summary>La fiche de pId, null si elle n'existe pas.</summary>
        protected JObject LireFiche(string pId) => LireJson<JObject>(FichierFiche(pId), null);

        /// <summary>Répond {"id":fiche} pour les ids du tableau JSON posté qui ont une fiche ; 400 si le corps n'en est pas un.</summary>
        protected void RepondreFiches(HttpListenerContext pContexte)
        {
            List<int> lIds;
            try { lIds = JsonConvert.DeserializeObject<List<int>>(LireTexte(pContexte.Request)); }
            catch (JsonException er) { Repondre(pContexte, 400, "tableau d'ids attendu : " + er.Message); return; }
            JObject lReponse = new JObject();
            foreach (int lId in lIds ?? new List<int>())
            {
                JObject lFiche = LireFiche(lId.ToString());
                if (lFiche != null) lReponse[lId.ToString()] = Completer(lId.ToString(), lFiche);
            }
            Repondre(pContexte, 200, lReponse.ToString(Formatting.None), "application/json; charset=utf-8");
        }

        /// <summary>La fiche telle qu'elle est servie.</summary>
        protected virtual JObject Completer(string pId, JObject pFiche) => pFiche;
    }
}
