// Stand-in for the office's Authentic server: the deed documents (ActeService). Needs X-Auth-Token.
// Data folder: rest/acte/<acteId>/repertoire.txt and rest/acte/<acteId>/<versionNumero>.doc;
// rest/pieceJointe/<id>, rest/mail/<id>, rest/dossier/note/<id>, rest/element/<id>.
//   GET  rest/acte/acteRepertoire/<acteId>       the deed's register entry (text)
//   GET  rest/acte/word/<acteId>/<versionNumero> the deed's version (bytes)
//   GET  <stream path>/<id>   the stored document; POST <stream path>/<id> stores the multipart part "file"
using System.IO;
using System.Linq;
using System.Net;

namespace Authentic.Stubs
{
    public class ServletActe : ServletRest
    {
        public override string Prefixe => "rest/acte/";

        public override void Traiter(HttpListenerContext pContexte, string pReste)
        {
            if (!JetonValide(pContexte)) return;
            string[] lSegments = pReste.Trim('/').Split('/');
            if (pContexte.Request.HttpMethod == "GET" && lSegments.Length == 2 && lSegments[0] == "acteRepertoire")
                RepondreFichier(pContexte, Donnees("rest", "acte", lSegments[1], "repertoire.txt"), "text/plain; charset=utf-8");
            else if (pContexte.Request.HttpMethod == "GET" && lSegments.Length == 3 && lSegments[0] == "word")
                RepondreFichier(pContexte, Donnees("rest", "acte", lSegments[1], lSegments[2] + ".doc"));
            else Repondre(pContexte, 404, "Inconnu : " + pReste);
        }
    }

    /// <summary>Un document d'acte lu (GET) ou déposé (POST, partie "file") sous son id.</summary>
    public abstract class ServletFluxActe : ServletRest
    {
        public override void Traiter(HttpListenerContext pContexte, string pReste)
        {
            if (!JetonValide(pContexte)) return;
            string lId = pReste.Trim('/');
            if (lId == "" || lId.Contains("/")) { Repondre(pContexte, 404, "id attendu : " + pReste); return; }
            string lFichier = Donnees(Prefixe.Replace("stream/", ""), lId);
            if (pContexte.Request.HttpMethod == "GET") RepondreFichier(pContexte, lFichier);
            else if (pContexte.Request.HttpMethod == "POST")
            {
                ServletRest.Partie lPartie = LireMultipart(pContexte.Request).FirstOrDefault(p => p.Nom == "file");
                if (lPartie == null) { Repondre(pContexte, 400, "partie file manquante"); return; }
                Directory.CreateDirectory(Path.GetDirectoryName(lFichier));
                File.WriteAllBytes(lFichier, lPartie.Octets);
                Repondre(pContexte, 200, "");
            }
            else Repondre(pContexte, 405, "GET ou POST");
        }
    }

    public class ServletPieceJointe : ServletFluxActe { public override string Prefixe => "rest/pieceJointe/stream/"; }
    public class ServletMail : ServletFluxActe { public override string Prefixe => "rest/mail/stream/"; }
    public class ServletNoteDossier : ServletFluxActe { public override string Prefixe => "rest/dossier/note/stream/"; }
    public class ServletElement : ServletFluxActe { public override string Prefixe => "rest/element/stream/"; }
}
