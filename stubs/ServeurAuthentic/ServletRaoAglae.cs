// Stand-in for the office's Authentic server: rest/raoAglae/, the AGLAE style sheets (AglaeService).
// Needs X-Auth-Token. Data folder: rest/raoAglae/etude.xml, the office's sheet, and
// rest/raoAglae/notaire/<notaireId>.xml, each notary's.
//   rest/raoAglae/ (the office) and rest/raoAglae/<notaireId> (a notary):
//   GET the sheet, 404 if none;  POST multipart "file": kept, 200 (400 without it);  DELETE: 200, 404 if none
using System.IO;
using System.Net;

namespace Authentic.Stubs
{
    public class ServletRaoAglae : ServletRest
    {
        public override string Prefixe => "rest/raoAglae/";

        public override void Traiter(HttpListenerContext pContexte, string pReste)
        {
            if (!JetonValide(pContexte)) return;
            string lId = pReste.Trim('/');
            if (lId != "" && !long.TryParse(lId, out _)) { Repondre(pContexte, 404, "Inconnu : " + pReste); return; }
            string lFeuille = lId == "" ? Donnees("rest", "raoAglae", "etude.xml") : Donnees("rest", "raoAglae", "notaire", lId + ".xml");
            switch (pContexte.Request.HttpMethod)
            {
                case "GET":
                    RepondreFichier(pContexte, lFeuille, "application/xml");
                    return;
                case "POST":
                    ServletRest.Partie lPartie = new Formulaire(pContexte.Request).Partie("file");
                    if (lPartie == null) { Repondre(pContexte, 400, "partie file manquante"); return; }
                    Directory.CreateDirectory(Path.GetDirectoryName(lFeuille));
                    File.WriteAllBytes(lFeuille, lPartie.Octets);
                    Repondre(pContexte, 200, "");
                    return;
                case "DELETE":
                    if (!File.Exists(lFeuille)) { Repondre(pContexte, 404, "aucune feuille"); return; }
                    File.Delete(lFeuille);
                    Repondre(pContexte, 200, "");
                    return;
                default:
                    Repondre(pContexte, 405, "GET, POST ou DELETE");
                    return;
            }
        }
    }
}
