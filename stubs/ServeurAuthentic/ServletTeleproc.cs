// Stand-in for the office's Authentic server: teleprocServlet/, the filing commands of
// TeleprocService (form commande=..&..). dessigner&depotId=N removes the signature of filing N: its
// signed flux, rest/teleacte/depot/N/fluxSigne in the data folder (404 when the filing is not
// signed). No token.
using System.Collections.Specialized;
using System.IO;
using System.Net;

namespace Authentic.Stubs
{
    public class ServletTeleproc : ServletRest
    {
        public override string Prefixe => "teleprocServlet/";

        public override void Traiter(HttpListenerContext pContexte, string pReste)
        {
            NameValueCollection lP = Parametres(pContexte.Request);
            if (lP["commande"] != "dessigner" || string.IsNullOrEmpty(lP["depotId"])) { Repondre(pContexte, 400, "Commande inconnue : " + lP["commande"]); return; }
            string lSigne = Donnees("rest", "teleacte", "depot", lP["depotId"], "fluxSigne");
            if (!File.Exists(lSigne)) { Repondre(pContexte, 404, "Dépôt non signé : " + lP["depotId"]); return; }
            File.Delete(lSigne);
            Repondre(pContexte, 200, "OK");
        }
    }
}
