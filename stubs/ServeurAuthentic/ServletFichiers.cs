// Stand-in for the office's Authentic server: the file-storage servlet that Asp.AccesAsp speaks.
// <url>fichiers/?commande=C&zone=Z&fichier=F[&cible=G][&session=S]: each zone is a folder of the
// data folder, F and G are paths inside it. The reply is the E_ASP_RETOUR code on the first line
// (0 echec, 1 transfertOK, 2 fichierDejaPresent, 4 fichierIntrouvable) and on the second the full
// path of the file (its MD5 for md5). download answers the bytes (404 and "4" if missing); upload
// takes them as the request body.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Security.Cryptography;

namespace Authentic.Stubs
{
    public class ServletFichiers : Servlet
    {
        private const int KEchec = 0, KTransfertOK = 1, KFichierDejaPresent = 2, KFichierIntrouvable = 4;

        public override string Prefixe => "fichiers/";

        public override void Traiter(HttpListenerContext pContexte, string pReste)
        {
            // Upload sends its bytes as the raw body, so its content type must not be
            // application/x-www-form-urlencoded: Parametres would read the body first and
            // LireOctets would then get nothing.
            NameValueCollection lParams = Parametres(pContexte.Request);
            string lFichier, lCible = null;
            try
            {
                // Every name is resolved before the command is looked at, so a missing or escaping
                // name answers code 0 with the reason, still with status 200, whatever the
                // command, download included.
                string lZone = CheminSur(Serveur.DossierDonnees, lParams["zone"]);
                lFichier = CheminSur(lZone, lParams["fichier"]);
                if (lParams["cible"] != null) lCible = CheminSur(lZone, lParams["cible"]);
            }
            catch (Exception er)
            {
                Repondre(pContexte, 200, KEchec + "\n" + er.Message);
                return;
            }
            // Existence is tested once, on fichier only; each command below reuses this value.
            bool lExiste = File.Exists(lFichier);
            switch (lParams["commande"])
            {
                case "download":
                    // A hit answers the raw bytes with no code line; only a miss carries the "4"
                    // text, and it is the only reply here with a status other than 200.
                    if (lExiste) Repondre(pContexte, 200, File.ReadAllBytes(lFichier));
                    else Repondre(pContexte, 404, KFichierIntrouvable + "\n" + lFichier);
                    return;
                case "upload":
                    // Parent folders are created as needed, and an existing file is overwritten
                    // without a code 2.
                    Directory.CreateDirectory(Path.GetDirectoryName(lFichier));
                    File.WriteAllBytes(lFichier, LireOctets(pContexte.Request));
                    Retour(pContexte, KTransfertOK, lFichier);
                    return;
                case "exists":
                    Retour(pContexte, lExiste ? KTransfertOK : KFichierIntrouvable, lFichier);
                    return;
                case "md5":
                    // BitConverter gives "AB-CD-..." pairs; the dashes are dropped and the text is
                    // lowercased, giving 32 hex characters.
                    if (lExiste) Retour(pContexte, KTransfertOK, MD5Fichier(lFichier));
                    else Retour(pContexte, KFichierIntrouvable, lFichier);
                    return;
                case "delete":
                    // Deleting a missing file changes nothing on disk and answers 4.
                    if (lExiste) File.Delete(lFichier);
                    Retour(pContexte, lExiste ? KTransfertOK : KFichierIntrouvable, lFichier);
                    return;
                case "copy":
                case "rename":
                    // Copy overwrites an existing target, while rename answers 2 instead, since
                    // File.Move would throw there. An IO error in either goes up to
                    // ServeurAuthentic, which answers 500.
                    if (lCible == null) Retour(pContexte, KEchec, "cible manquante");
                    else if (!lExiste) Retour(pContexte, KFichierIntrouvable, lFichier);
                    else if (lParams["commande"] == "rename" && File.Exists(lCible)) Retour(pContexte, KFichierDejaPresent, lCible);
                    else
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(lCible));
                        if (lParams["commande"] == "copy") File.Copy(lFichier, lCible, true);
                        else File.Move(lFichier, lCible);
                        Retour(pContexte, KTransfertOK, lCible);
                    }
                    return;
                default:
                    // A request without commande lands here too, with nothing after the colon.
                    Retour(pContexte, KEchec, "commande inconnue : " + lParams["commande"]);
                    return;
            }
        }

        /// <summary>
        /// The status is always 200; the outcome is read from the code on the first line.
        /// </summary>
        private static void Retour(HttpListenerContext pContexte, int pCode, string pValeur)
        {
            Repondre(pContexte, 200, pCode + "\n" + pValeur);
        }

        /// <summary>Chemin pNom (séparateurs / ou \) dans pDossier, refusé s'il en sort.</summary>
        private static string CheminSur(string pDossier, string pNom)
        {
            if (string.IsNullOrEmpty(pNom)) throw new Exception("nom manquant");
            // Backslashes become slashes and leading slashes are trimmed, so "/x" or "\x" stays
            // inside pDossier; GetFullPath then resolves "..".
            string lChemin = Path.GetFullPath(Path.Combine(pDossier, pNom.Replace('\\', '/').TrimStart('/')));
            // The separator in the test refuses a sibling folder sharing the prefix (data2 beside
            // data) and a name resolving to pDossier itself; zone "a" with fichier "../../b" ends
            // outside and throws.
            if (!lChemin.StartsWith(pDossier + Path.DirectorySeparatorChar)) throw new Exception("chemin hors du dossier : " + pNom);
            return lChemin;
        }

        private static string MD5Fichier(string pFichier)
        {
            using (MD5 lMD5 = MD5.Create())
                return BitConverter.ToString(lMD5.ComputeHash(File.ReadAllBytes(pFichier))).Replace("-", "").ToLowerInvariant();
        }
    }
}
