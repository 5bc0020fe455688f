// Stand-in for the office's Authentic server: rest/etude, the office's constants (ConstantesPortail),
// served from rest/etude.json of the data folder. Needs X-Auth-Token.
using System.Net;

namespace Authentic.Stubs
{
    public class ServletEtude : ServletRest
    {
        public override string Prefixe => "rest/etude/";

        public override void Traiter(HttpListenerContext pContexte, string pReste)
        {
            if (!JetonValide(pContexte)) return;
            if (pContexte.Request.HttpMethod != "GET") Repondre(pContexte, 405, "GET seulement");
            else RepondreFichier(pContexte, Donnees("rest", "etude.json"), "application/json; charset=utf-8");
        }
    }
}
