// Stand-in for the office's Authentic server: HistoServlet/, the version of each deed, kept in
// HistoServlet/versions.json of the data folder (acte -> version). No token.
//   POST acte=&version=  stores the deed's version;  GET ?acte=<id>  reads it;
//   GET ?acte=LAST | FIRST  the highest | lowest version stored.
// The reply is {"aJour": version == the highest stored, "version": ".."}; an unknown deed gives 404.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;

namespace Authentic.Stubs
{
    public class ServletHisto : ServletRest
    {
        private static readonly object cVerrou = new object();

        public override string Prefixe => "HistoServlet/";

        public override void Traiter(HttpListenerContext pContexte, string pReste)
        {
            NameValueCollection lParams = Parametres(pContexte.Request);
            string lActe = lParams["acte"], lFichier = Donnees("HistoServlet", "versions.json");
            if (string.IsNullOrEmpty(lActe)) { Repondre(pContexte, 400, "acte manquant"); return; }
            lock (cVerrou)
            {
                Dictionary<string, string> lVersions = LireJson(lFichier, new Dictionary<string, string>());
                if (pContexte.Request.HttpMethod == "POST")
                {
                    if (lParams["version"] == null) { Repondre(pContexte, 400, "version manquante"); return; }
                    lVersions[lActe] = lParams["version"];
                    EcrireJson(lFichier, lVersions);
                }
                List<string> lTriees = lVersions.Values.OrderBy(v => v, Comparer<string>.Create(Comparer)).ToList();
                string lVersion = lActe == "LAST" ? lTriees.LastOrDefault() : lActe == "FIRST" ? lTriees.FirstOrDefault()
                    : lVersions.TryGetValue(lActe, out string lLue) ? lLue : null;
                if (lVersion == null) Repondre(pContexte, 404, "Aucune version pour " + lActe);
                else RepondreJson(pContexte, new { aJour = lVersion == lTriees.Last(), version = lVersion });
            }
        }

        /// <summary>Compare deux versions numériques par leurs nombres (1.10 après 1.9), les autres en texte.</summary>
        private static int Comparer(string pA, string pB)
        {
            if (Version.TryParse(pA, out Version lA) && Version.TryParse(pB, out Version lB)) return lA.CompareTo(lB);
            if (long.TryParse(pA, out long lNA) && long.TryParse(pB, out long lNB)) return lNA.CompareTo(lNB);
            return string.CompareOrdinal(pA, pB);
        }
    }
}
