using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace Asp
{
    /// <summary>
    /// Client du servlet de stockage de fichiers du serveur Authentic. Chaque commande
    /// (ModAsp.E_ASP_COMMANDE) porte sur un fichier d'une zone (ModAsp.E_ASP_ZONE) ; le serveur
    /// répond un code ModAsp.E_ASP_RETOUR sur la première ligne, et sur la seconde le chemin complet
    /// du fichier sur le serveur (l'empreinte MD5 pour la commande md5).
    /// La chaîne ref transmise aux méthodes part comme identifiant de session ; quand le dernier
    /// booléen est vrai, elle reçoit en retour le chemin complet, ou le texte de l'erreur.
    /// Un transfert (GetFile, PutFile) qui échoue lève une exception.
    /// </summary>
    public class AccesAsp
    {
        /// <summary>
        /// URL du servlet de fichiers, par exemple http://serveur/fichiers/
        /// </summary>
        private string cUrl;

        public AccesAsp(string pUrl)
        {
            cUrl = pUrl;
            // la racine du serveur est le dossier qui porte le servlet de fichiers
            BaseServerUrl = new Uri(new Uri(pUrl.TrimEnd('/')), "./").ToString();
        }

        /// <summary>
        /// URL racine du serveur, terminée par "/"
        /// </summary>
        public string BaseServerUrl { get; private set; }

        #region Configuration
        /// <summary>
        /// Adresse du serveur Authentic : première ligne de serveurAuthentic.cfg
        /// </summary>
        public static string GetServeurAuthenticV2()
        {
            return PremiereLigne(ModAsp.KRepFichier + "serveurAuthentic.cfg");
        }

        /// <summary>
        /// Identifiant de la session AuthV2 : première ligne du fichier AuthV2.txt des évènements
        /// </summary>
        public static string GetIdSessionAuthV2()
        {
            return PremiereLigne(ModAsp.KRepExe + @"Evt\AuthV2.txt");
        }

        private static string PremiereLigne(string pFichier)
        {
            if (!File.Exists(pFichier)) return "";
            return File.ReadLines(pFichier).FirstOrDefault() ?? "";
        }
        #endregion Configuration

        #region Fichiers
        public bool PutFile(string pFichierLocal, string pFichierServeur, ModAsp.E_ASP_ZONE pZone, ref string pRetour, bool pMajRetour)
        {
            string lSession = pRetour;
            string lReponse;
            using (WebClient lClient = NouveauClient())
                lReponse = Encoding.UTF8.GetString(lClient.UploadData(UrlCommande(ModAsp.E_ASP_COMMANDE.upload, pZone, pFichierServeur, lSession), File.ReadAllBytes(pFichierLocal)));
            if (!Resultat(lReponse, "Envoi de " + pFichierLocal, ref pRetour, pMajRetour)) throw new Exception("Echec de l'envoi de " + pFichierLocal + " : " + pRetour);
            VerifierMD5(pFichierLocal, pFichierServeur, pZone, lSession);
            return true;
        }

        public bool GetFile(string pFichierServeur, string pFichierLocal, ModAsp.E_ASP_ZONE pZone, ref string pRetour, bool pMajRetour)
        {
            string lSession = pRetour;
            string lReponse = ModRest.DoRestRequestAsString(UrlCommande(ModAsp.E_ASP_COMMANDE.exists, pZone, pFichierServeur, lSession));
            if (!Resultat(lReponse, "Réception de " + pFichierServeur, ref pRetour, pMajRetour)) throw new Exception("Echec de la réception de " + pFichierServeur + " : " + pRetour);
            using (WebClient lClient = NouveauClient())
                lClient.DownloadFile(UrlCommande(ModAsp.E_ASP_COMMANDE.download, pZone, pFichierServeur, lSession), pFichierLocal);
            VerifierMD5(pFichierLocal, pFichierServeur, pZone, lSession);
            return true;
        }

        public bool DeleteFile(string pFichierServeur, ModAsp.E_ASP_ZONE pZone, ref string pRetour, bool pMajRetour)
        {
            return Resultat(ModRest.DoRestRequestAsString(UrlCommande(ModAsp.E_ASP_COMMANDE.delete, pZone, pFichierServeur, pRetour)), "Suppression de " + pFichierServeur, ref pRetour, pMajRetour);
        }

        public bool CopyFile(string pFichierSource, string pFichierCible, ModAsp.E_ASP_ZONE pZone, ref string pRetour, bool pMajRetour)
        {
            return Resultat(ModRest.DoRestRequestAsString(UrlCommande(ModAsp.E_ASP_COMMANDE.copy, pZone, pFichierSource, pRetour) + "&cible=" + Uri.EscapeDataString(pFichierCible)), "Copie de " + pFichierSource, ref pRetour, pMajRetour);
        }

        public bool RenameFile(string pFichierSource, string pFichierCible, ModAsp.E_ASP_ZONE pZone, ref string pRetour, bool pMajRetour)
        {
            return Resultat(ModRest.DoRestRequestAsString(UrlCommande(ModAsp.E_ASP_COMMANDE.rename, pZone, pFichierSource, pRetour) + "&cible=" + Uri.EscapeDataString(pFichierCible)), "Renommage de " + pFichierSource, ref pRetour, pMajRetour);
        }
        #endregion Fichiers

        /// <summary>
        /// Envoie "commande=..&amp;cle=valeur" au servlet pUrlRelative du serveur et rend le texte de
        /// la réponse ; en POST (formulaire) si pPost, sinon en GET dans la requête.
        /// </summary>
        public string SendWebRequest(string pUrlRelative, string pParametres, bool pPost)
        {
            string lUrl = BaseServerUrl + pUrlRelative;
            if (!pPost) return ModRest.DoRestRequestAsString(lUrl + "?" + pParametres);
            using (WebClient lClient = NouveauClient())
            {
                lClient.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                return lClient.UploadString(lUrl, pParametres);
            }
        }

        #region Outils
        private string UrlCommande(ModAsp.E_ASP_COMMANDE pCommande, ModAsp.E_ASP_ZONE pZone, string pFichier, string pSession)
        {
            return cUrl + (cUrl.Contains("?") ? "&" : "?") + "commande=" + pCommande + "&zone=" + pZone
                + "&fichier=" + Uri.EscapeDataString(pFichier) + "&session=" + Uri.EscapeDataString(pSession ?? "");
        }

        private WebClient NouveauClient()
        {
            WebClient lClient = new WebClient();
            lClient.Encoding = Encoding.UTF8;
            // J'utilise le proxy pour les essais en Local
            if (ModTools.UtiliseProxyLocal()) lClient.Proxy = new WebProxy("http://127.0.0.1:80", true);
            return lClient;
        }

        /// <summary>
        /// Lit la réponse du servlet ; vrai si transfertOK. Si pMajRetour, pRetour reçoit le chemin
        /// complet du fichier sur le serveur, ou le texte de l'erreur.
        /// </summary>
        private bool Resultat(string pReponse, string pAction, ref string pRetour, bool pMajRetour)
        {
            string[] lLignes = pReponse.Split('\n');
            ModAsp.E_ASP_RETOUR lRetour = (ModAsp.E_ASP_RETOUR)int.Parse(lLignes[0].Trim());
            bool lOK = lRetour == ModAsp.E_ASP_RETOUR.transfertOK;
            if (!lOK) ModTrace.WriteTrace(pAction + " : " + lRetour);
            if (pMajRetour) pRetour = lOK ? (lLignes.Length > 1 ? lLignes[1].Trim() : "") : pAction + " : " + lRetour;
            return lOK;
        }

        /// <summary>
        /// Compare l'empreinte MD5 du fichier local à celle du fichier du serveur
        /// </summary>
        private void VerifierMD5(string pFichierLocal, string pFichierServeur, ModAsp.E_ASP_ZONE pZone, string pSession)
        {
            string lMD5Serveur = "";
            string lReponse = ModRest.DoRestRequestAsString(UrlCommande(ModAsp.E_ASP_COMMANDE.md5, pZone, pFichierServeur, pSession));
            Resultat(lReponse, "MD5 de " + pFichierServeur, ref lMD5Serveur, true);
            if (lMD5Serveur != ModTools.CrypterFichierEnMD5(pFichierLocal))
                throw new Exception("Empreinte MD5 différente entre " + pFichierLocal + " et " + pFichierServeur);
        }
        #endregion Outils
    }
}
