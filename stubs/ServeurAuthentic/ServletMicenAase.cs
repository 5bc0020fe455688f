// Stand-in for the office's Authentic server: rest/micenaase/, the electronic deeds kept in the
// MICEN archive (MicenServiceRest). Needs X-Auth-Token. Data folder, rest/micenaase/:
// etat/<idActe>.json, a deed's state ({"masitu":"8","manumchrono":"..",..}); <micenAaseId>/<document>,
// each document of an archived deed.
//   GET getEtat/<idActe>        the state
//   GET <document>/<micenAaseId>, document one of acteAAE, annexeAAE, copieAuthPdf, copieExePdf, mentionPdf,
//       notePdf, copieSimplePdf, recueilPdf: its bytes
// A missing state or document gives 404.
using System.Linq;
using System.Net;

namespace Authentic.Stubs
{
    public class ServletMicenAase : ServletRest
    {
        private static readonly string[] cDocuments = { "acteAAE", "annexeAAE", "copieAuthPdf", "copieExePdf", "mentionPdf", "notePdf", "copieSimplePdf", "recueilPdf" };

        public override string Prefixe => "rest/micenaase/";

        public override void Traiter(HttpListenerContext pContexte, string pReste)
        {
            if (!JetonValide(pContexte)) return;
            string[] lSegments = pReste.Trim('/').Split('/');
            if (pContexte.Request.HttpMethod != "GET" || lSegments.Length != 2) Repondre(pContexte, 404, "Inconnu : " + pReste);
            else if (lSegments[0] == "getEtat") RepondreFichier(pContexte, Donnees("rest", "micenaase", "etat", lSegments[1] + ".json"), "application/json; charset=utf-8");
            else if (cDocuments.Contains(lSegments[0])) RepondreFichier(pContexte, Donnees("rest", "micenaase", lSegments[1], lSegments[0]));
            else Repondre(pContexte, 404, "Inconnu : " + pReste);
        }
    }
}
