// Stand-in for the office's Authentic server: rest/anfstock, the stock of PDF documents
// (AnfStockService). Needs X-Auth-Token. Each PDF is kept as rest/anfstock/<file name> of the data folder.
//   POST   multipart "file": kept, 200; 400 when the request holds no document (part missing or empty);
//          409 when a document of that name is already in stock
using System.IO;
using System.Net;

namespace Authentic.Stubs
{
    public class ServletAnfStock : ServletRest
    {
        private static readonly object cVerrou = new object();

        public override string Prefixe => "rest/anfstock/";

        public override void Traiter(HttpListenerContext pContexte, string pReste)
        {
            if (!JetonValide(pContexte)) return;
            if (pContexte.Request.HttpMethod != "POST" || pReste != "") { Repondre(pContexte, 404, "Inconnu : " + pReste); return; }
            ServletRest.Partie lPdf = new Formulaire(pContexte.Request).Partie("file");
            if (lPdf == null || lPdf.Octets.Length == 0 || string.IsNullOrEmpty(lPdf.NomFichier)) { Repondre(pContexte, 400, "aucun document trouvé"); return; }
            string lFichier = Donnees("rest", "anfstock", Path.GetFileName(lPdf.NomFichier));
            lock (cVerrou)
            {
                if (File.Exists(lFichier)) { Repondre(pContexte, 409, "déjà en stock : " + lPdf.NomFichier); return; }
                Directory.CreateDirectory(Path.GetDirectoryName(lFichier));
                File.WriteAllBytes(lFichier, lPdf.Octets);
            }
            Repondre(pContexte, 200, "");
        }
    }
}
