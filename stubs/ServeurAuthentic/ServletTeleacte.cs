// Stand-in for the office's Authentic server: rest/teleacte/, the tele-deed filings (TeleacteService).
// Needs X-Auth-Token. Data folder, rest/teleacte/:
//   depot/<depotId>.json           a filing's record {"depot":{..},"acte":{..},"dossier":{..}}
//   depot/<depotId>/fluxNonSigne   the filing to sign; fluxSigne, envoi.json and fluxEnvoye are kept by the calls below
//   retours/<nom>.json             the returns waiting, each {"depotId":n,"etatDepot":".."}
// POST depot/readInfosDossierDepots [ids]                  {"<id>":record} for the ids that have a record
// POST depot/file/signatureDepot    file, depotId, phraseSignature   keeps the signed filing
// POST depot/envoiDepot             [file], depotId, idMessage, messageErreur, phraseSignature   keeps the sending
// POST retours/traiterRetours       sets each waiting return's etatDepot (and dateSituation) in its filing's
//                                   record, then moves it to retours/traites/
// GET  depot/fluxNonSigne/<id> | depot/fluxSigne/<id>      the filing's stream
// An unknown filing gives 404, a missing field 400.
using System;
using System.IO;
using System.Net;
using Newtonsoft.Json.Linq;

namespace Authentic.Stubs
{
    public class ServletTeleacte : ServletFiches
    {
        private static readonly object cVerrou = new object();

        public override string Prefixe => "rest/teleacte/";

        protected override string DossierFiches => "rest/teleacte/depot";

        public override void Traiter(HttpListenerContext pContexte, string pReste)
        {
            if (!JetonValide(pContexte)) return;
            string[] lSegments = pReste.Trim('/').Split('/');
            bool lPost = pContexte.Request.HttpMethod == "POST";
            if (lPost && pReste == "depot/readInfosDossierDepots") RepondreFiches(pContexte);
            else if (lPost && pReste == "depot/file/signatureDepot") Garder(pContexte, true);
            else if (lPost && pReste == "depot/envoiDepot") Garder(pContexte, false);
            else if (lPost && pReste == "retours/traiterRetours") TraiterRetours(pContexte);
            else if (!lPost && lSegments.Length == 3 && lSegments[0] == "depot" && (lSegments[1] == "fluxNonSigne" || lSegments[1] == "fluxSigne"))
                RepondreFichier(pContexte, Donnees(DossierFiches, lSegments[2], lSegments[1]));
            else Repondre(pContexte, 404, "Inconnu : " + pReste);
        }

        /// <summary>signatureDepot garde le fichier signé ; envoiDepot garde l'envoi et son fichier éventuel.</summary>
        private void Garder(HttpListenerContext pContexte, bool pSignature)
        {
            Formulaire lFormulaire = new Formulaire(pContexte.Request);
            string lManquantes = pSignature ? lFormulaire.Manquantes("file", "depotId", "phraseSignature")
                                            : lFormulaire.Manquantes("depotId", "idMessage", "messageErreur", "phraseSignature");
            if (lManquantes != "") { Repondre(pContexte, 400, "manque : " + lManquantes); return; }
            string lId = lFormulaire["depotId"];
            if (LireFiche(lId) == null) { Repondre(pContexte, 404, "dépôt inconnu : " + lId); return; }
            Directory.CreateDirectory(Donnees(DossierFiches, lId));
            if (lFormulaire.Partie("file") != null)
                File.WriteAllBytes(Donnees(DossierFiches, lId, pSignature ? "fluxSigne" : "fluxEnvoye"), lFormulaire.Partie("file").Octets);
            if (!pSignature)
                EcrireJson(Donnees(DossierFiches, lId, "envoi.json"), new { idMessage = lFormulaire["idMessage"], messageErreur = lFormulaire["messageErreur"], phraseSignature = lFormulaire["phraseSignature"], date = DateTime.Now });
            Repondre(pContexte, 200, "");
        }

        private void TraiterRetours(HttpListenerContext pContexte)
        {
            string lRetours = Donnees("rest", "teleacte", "retours");
            int lNombre = 0;
            lock (cVerrou)
            {
                Directory.CreateDirectory(Path.Combine(lRetours, "traites"));
                foreach (string lFichier in Directory.GetFiles(lRetours, "*.json"))
                {
                    JObject lRetour = LireJson<JObject>(lFichier, null);
                    string lId = (string)lRetour["depotId"];
                    JObject lFiche = LireFiche(lId);
                    if (lFiche == null) continue;
                    lFiche["depot"]["etatDepot"] = lRetour["etatDepot"];
                    lFiche["depot"]["dateSituation"] = lRetour["dateSituation"] ?? DateTime.Now;
                    EcrireJson(FichierFiche(lId), lFiche);
                    File.Move(lFichier, Path.Combine(lRetours, "traites", Path.GetFileName(lFichier)));
                    lNombre++;
                }
            }
            Repondre(pContexte, 200, lNombre.ToString());
        }
    }
}
