// Stand-in for the office's Authentic server: rest/saferMsgIn/, the messages exchanged with the
// SAFER (SaferService). Needs X-Auth-Token. Data folder, rest/saferMsgIn/:
//   <boite>/<msgId>.xml   each message integrated;  reponses/<msgId>.xml  the reply the SAFER gave to a message
//   recuperation          present while a retrieval of the replies runs;  recuperations.txt  each one's end and result
//   signes/<saferId>/<idPlanete>.json   each signed flux
// POST integrerMsg        boite, msgId, file "message": kept; 200 with the message's reply when there is one,
//                         else 204; 400 if a field is missing
// GET  startReponseSafer  true, and the retrieval starts, unless one already runs (false)
// POST endReponseSafer    result=True|False ends the retrieval: 204; 409 if none runs, 400 without result
// POST saveSignedFlux     acteId, saferId, idPlanete, msg: kept, 204; 400 if a field is missing
using System;
using System.IO;
using System.Net;

namespace Authentic.Stubs
{
    public class ServletSaferMsgIn : ServletRest
    {
        private static readonly object cVerrou = new object();

        public override string Prefixe => "rest/saferMsgIn/";

        public override void Traiter(HttpListenerContext pContexte, string pReste)
        {
            if (!JetonValide(pContexte)) return;
            string lRecuperation = Donnees("rest", "saferMsgIn", "recuperation");
            bool lPost = pContexte.Request.HttpMethod == "POST";
            if (!lPost && pReste == "startReponseSafer")
            {
                lock (cVerrou)
                {
                    bool lLibre = !File.Exists(lRecuperation);
                    if (lLibre)
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(lRecuperation));
                        File.WriteAllText(lRecuperation, DateTime.Now.ToString("s"));
                    }
                    RepondreJson(pContexte, lLibre);
                }
                return;
            }
            if (!lPost) { Repondre(pContexte, 404, "Inconnu : " + pReste); return; }
            Formulaire lFormulaire = new Formulaire(pContexte.Request);
            string lManquantes = pReste == "integrerMsg" ? lFormulaire.Manquantes("boite", "msgId", "message")
                               : pReste == "endReponseSafer" ? lFormulaire.Manquantes("result")
                               : pReste == "saveSignedFlux" ? lFormulaire.Manquantes("acteId", "saferId", "idPlanete", "msg") : null;
            if (lManquantes == null) Repondre(pContexte, 404, "Inconnu : " + pReste);
            else if (lManquantes != "") Repondre(pContexte, 400, "manque : " + lManquantes);
            else if (pReste == "integrerMsg")
            {
                string lMessage = Donnees("rest", "saferMsgIn", lFormulaire["boite"], lFormulaire["msgId"] + ".xml");
                string lReponse = Donnees("rest", "saferMsgIn", "reponses", lFormulaire["msgId"] + ".xml");
                Directory.CreateDirectory(Path.GetDirectoryName(lMessage));
                File.WriteAllBytes(lMessage, lFormulaire.Partie("message").Octets);
                if (File.Exists(lReponse)) RepondreFichier(pContexte, lReponse, "application/xml; charset=utf-8");
                else Repondre(pContexte, 204, "");
            }
            else if (pReste == "endReponseSafer")
            {
                lock (cVerrou)
                {
                    if (!File.Exists(lRecuperation)) { Repondre(pContexte, 409, "aucune récupération en cours"); return; }
                    File.AppendAllText(Donnees("rest", "saferMsgIn", "recuperations.txt"), DateTime.Now.ToString("s") + " " + lFormulaire["result"] + "\n");
                    File.Delete(lRecuperation);
                }
                Repondre(pContexte, 204, "");
            }
            else
            {
                string lSigne = Donnees("rest", "saferMsgIn", "signes", lFormulaire["saferId"], lFormulaire["idPlanete"] + ".json");
                EcrireJson(lSigne, new { acteId = lFormulaire["acteId"], msg = lFormulaire["msg"] });
                Repondre(pContexte, 204, "");
            }
        }
    }
}
