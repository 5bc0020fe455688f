// Stand-in for the office's Authentic server: rest/produitPlanete/, the registration slips of a
// product sent through the tele-deed exchange (TeleacteService). Needs X-Auth-Token. Data folder:
// rest/produitPlanete/<produitId>/bordereauInscriptionNonSigne, the slip to sign (a product is known
// by its folder), and bordereauInscriptionSigne, kept when posted.
//   GET  bordereauInscriptionNonSigne/<id>   the slip; 404 if missing
//   POST bordereauInscriptionSigne/<id>      multipart "file": kept; 404 unknown product, 400 no file
using System.IO;
using System.Net;

namespace Authentic.Stubs
{
    public class ServletProduitPlanete : ServletRest
    {
        public override string Prefixe => "rest/produitPlanete/";

        public override void Traiter(HttpListenerContext pContexte, string pReste)
        {
            if (!JetonValide(pContexte)) return;
            string[] lSegments = pReste.Trim('/').Split('/');
            if (lSegments.Length != 2) { Repondre(pContexte, 404, "Inconnu : " + pReste); return; }
            string lProduit = Donnees("rest", "produitPlanete", lSegments[1]);
            if (pContexte.Request.HttpMethod == "GET" && lSegments[0] == "bordereauInscriptionNonSigne")
                RepondreFichier(pContexte, Path.Combine(lProduit, lSegments[0]));
            else if (pContexte.Request.HttpMethod == "POST" && lSegments[0] == "bordereauInscriptionSigne")
            {
                ServletRest.Partie lFichier = new Formulaire(pContexte.Request).Partie("file");
                if (!Directory.Exists(lProduit)) Repondre(pContexte, 404, "produit inconnu : " + lSegments[1]);
                else if (lFichier == null) Repondre(pContexte, 400, "partie file manquante");
                else
                {
                    File.WriteAllBytes(Path.Combine(lProduit, lSegments[0]), lFichier.Octets);
                    Repondre(pContexte, 200, "");
                }
            }
            else Repondre(pContexte, 404, "Inconnu : " + pReste);
        }
    }
}
