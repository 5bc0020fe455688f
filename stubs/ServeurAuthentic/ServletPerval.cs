// Stand-in for the office's Authentic server: rest/pervalProduit/, the property-price (PERVAL)
// products (PervalService). Needs X-Auth-Token. Data folder: rest/pervalProduit/<produitId>.json,
// a product's record {"acte":{..},"dossier":{..}}, which envoiPerval completes.
//   POST readInfosDossierPerval [ids]   {"<id>":record} for the ids that have one, IdDepot being the id
//   POST envoiPerval                    multipart produitId, idMessage, idConversation, dateEnvoi, messageErreur:
//                                       the record takes IdMessage and keeps the sending under "envoi";
//                                       404 unknown product, 400 missing field
using System.Net;
using Newtonsoft.Json.Linq;

namespace Authentic.Stubs
{
    public class ServletPerval : ServletFiches
    {
        public override string Prefixe => "rest/pervalProduit/";

        protected override string DossierFiches => "rest/pervalProduit";

        public override void Traiter(HttpListenerContext pContexte, string pReste)
        {
            if (!JetonValide(pContexte)) return;
            if (pContexte.Request.HttpMethod != "POST") Repondre(pContexte, 404, "Inconnu : " + pReste);
            else if (pReste == "readInfosDossierPerval") RepondreFiches(pContexte);
            else if (pReste == "envoiPerval") EnvoiPerval(pContexte);
            else Repondre(pContexte, 404, "Inconnu : " + pReste);
        }

        protected override JObject Completer(string pId, JObject pFiche)
        {
            pFiche["IdDepot"] = pId;
            return pFiche;
        }

        private void EnvoiPerval(HttpListenerContext pContexte)
        {
            Formulaire lFormulaire = new Formulaire(pContexte.Request);
            string lManquantes = lFormulaire.Manquantes("produitId", "idMessage", "idConversation", "dateEnvoi", "messageErreur");
            if (lManquantes != "") { Repondre(pContexte, 400, "manque : " + lManquantes); return; }
            JObject lFiche = LireFiche(lFormulaire["produitId"]);
            if (lFiche == null) { Repondre(pContexte, 404, "produit inconnu : " + lFormulaire["produitId"]); return; }
            lFiche["IdMessage"] = lFormulaire["idMessage"];
            lFiche["envoi"] = new JObject { ["idConversation"] = lFormulaire["idConversation"], ["dateEnvoi"] = lFormulaire["dateEnvoi"], ["messageErreur"] = lFormulaire["messageErreur"] };
            EcrireJson(FichierFiche(lFormulaire["produitId"]), lFiche);
            Repondre(pContexte, 200, "");
        }
    }
}
