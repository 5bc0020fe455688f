// Stand-in for the office's Authentic server: servletMicen/, the MICEN archive commands that
// MicenService and UserService send as a form (commande=..&..). Data folder, servletMicen/:
// etats.json (deed -> last CHANGE_ETAT), annexes.json (deed -> annex file names), mentions.txt
// (lines "code;libelle"), texteMail.txt, regenerations.txt (deeds whose XML is to be rebuilt) and
// connecte.txt (login of the session's user, found in rest/utilisateurs.json). BUR_ANNEXES answers
// the bureauAnnexeList of rest/etude.json. No token.
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;

namespace Authentic.Stubs
{
    public class ServletMicen : ServletRest
    {
        private static readonly object cVerrou = new object();

        public override string Prefixe => "servletMicen/";

        public override void Traiter(HttpListenerContext pContexte, string pReste)
        {
            NameValueCollection lP = Parametres(pContexte.Request);
            lock (cVerrou)
                switch (lP["commande"])
                {
                    case "CHANGE_ETAT":
                        Dictionary<string, JObject> lEtats = LireJson(Donnees("servletMicen", "etats.json"), new Dictionary<string, JObject>());
                        lEtats[lP["idActe"]] = new JObject { ["idAASE"] = lP["idAASE"], ["CHRONOMICEN"] = lP["CHRONOMICEN"], ["ETAT"] = int.Parse(lP["ETAT"]), ["idSeance"] = lP["idSeance"] };
                        EcrireJson(Donnees("servletMicen", "etats.json"), lEtats);
                        Repondre(pContexte, 200, "OK");
                        return;
                    case "AJ_ANN_V4":
                        Dictionary<string, List<string>> lAnnexes = LireJson(Donnees("servletMicen", "annexes.json"), new Dictionary<string, List<string>>());
                        if (!lAnnexes.ContainsKey(lP["idActe"])) lAnnexes[lP["idActe"]] = new List<string>();
                        lAnnexes[lP["idActe"]].Add(lP["nomFichier"]);
                        EcrireJson(Donnees("servletMicen", "annexes.json"), lAnnexes);
                        Repondre(pContexte, 200, lAnnexes[lP["idActe"]].Count.ToString());
                        return;
                    case "MENTIONS_MANUSCRITES":
                        RepondreFichier(pContexte, Donnees("servletMicen", "mentions.txt"), "text/plain; charset=utf-8");
                        return;
                    case "LIB_MENTION":
                        string lLigne = LireLignes("mentions.txt").FirstOrDefault(l => l.Split(';')[0] == lP["codeMM"]);
                        if (lLigne == null) Repondre(pContexte, 404, "Mention inconnue : " + lP["codeMM"]);
                        else Repondre(pContexte, 200, lLigne.Substring(lLigne.IndexOf(';') + 1));
                        return;
                    case "BUR_ANNEXES":
                        JObject lEtude = LireJson<JObject>(Donnees("rest", "etude.json"), null);
                        RepondreJson(pContexte, lEtude?["bureauAnnexeList"] ?? new JArray());
                        return;
                    case "REGENERE_XML":
                        File.AppendAllLines(Donnees("servletMicen", "regenerations.txt"), new[] { lP["idActe"] });
                        Repondre(pContexte, 200, "OK");
                        return;
                    case "TEXTE_MAIL":
                        RepondreFichier(pContexte, Donnees("servletMicen", "texteMail.txt"), "text/plain; charset=utf-8");
                        return;
                    case "QUI_CONNECTE":
                        string lLogin = LireLignes("connecte.txt").FirstOrDefault();
                        JObject lU = LireJson(Donnees("rest", "utilisateurs.json"), new List<JObject>()).FirstOrDefault(u => (string)u["login"] == lLogin);
                        if (lU == null) Repondre(pContexte, 404, "Aucun utilisateur connecté");
                        else RepondreJson(pContexte, new { utilisateurCode = (int)lU["utilisateurId"], responsableCode = (int?)lU["responsableId"] ?? 0,
                            mstrCodeNotCleSec = (string)lU["mstrCodeNotCleSec"], mstrCodPolNotCleSec = (string)lU["mstrCodPolNotCleSec"], login = lLogin });
                        return;
                    default:
                        Repondre(pContexte, 400, "Commande inconnue : " + lP["commande"]);
                        return;
                }
        }

        private IEnumerable<string> LireLignes(string pFichier)
        {
            string lFichier = Donnees("servletMicen", pFichier);
            return File.Exists(lFichier) ? File.ReadAllLines(lFichier) : new string[0];
        }
    }
}
