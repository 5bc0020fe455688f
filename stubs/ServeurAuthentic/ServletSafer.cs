// Stand-in for the office's Authentic server: rest/safer/, the SAFER reference files (SaferService).
// Needs X-Auth-Token.
//   POST miseAJour   multipart files listeDepartementSaferType, saferEnDematType, demandeTrtRapideType:
//                    each kept as rest/safer/referentiel/<part>.xml of the data folder; true; 400 if one is missing
using System.IO;
using System.Net;

namespace Authentic.Stubs
{
    public class ServletSafer : ServletRest
    {
        private static readonly string[] cReferentiels = { "listeDepartementSaferType", "saferEnDematType", "demandeTrtRapideType" };

        public override string Prefixe => "rest/safer/";

        public override void Traiter(HttpListenerContext pContexte, string pReste)
        {
            if (!JetonValide(pContexte)) return;
            if (pContexte.Request.HttpMethod != "POST" || pReste != "miseAJour") { Repondre(pContexte, 404, "Inconnu : " + pReste); return; }
            Formulaire lFormulaire = new Formulaire(pContexte.Request);
            string lManquantes = lFormulaire.Manquantes(cReferentiels);
            if (lManquantes != "") { Repondre(pContexte, 400, "manque : " + lManquantes); return; }
            Directory.CreateDirectory(Donnees("rest", "safer", "referentiel"));
            foreach (string lNom in cReferentiels)
                File.WriteAllBytes(Donnees("rest", "safer", "referentiel", lNom + ".xml"), lFormulaire.Partie(lNom).Octets);
            RepondreJson(pContexte, true);
        }
    }
}
