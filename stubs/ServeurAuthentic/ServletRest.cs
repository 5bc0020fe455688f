// Stand-in for the office's Authentic server: base of the portal's REST areas (rest/...) and of the
// servlets that keep their data as files. Each area keeps its data under the data folder, in the
// folder named like its path; the valid X-Auth-Token values are the lines of rest/tokens.txt.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

namespace Authentic.Stubs
{
    public abstract class ServletRest : Servlet
    {
        /// <summary>Une partie d'un corps multipart/form-data</summary>
        public class Partie
        {
            public string Nom;
            public string NomFichier;
            public byte[] Octets;
            public string Texte => Encoding.UTF8.GetString(Octets);
        }

        /// <summary>Chemin sous le dossier de données.</summary>
        public string Donnees(params string[] pParties)
        {
            return Sous(Serveur.DossierDonnees, pParties);
        }

        /// <summary>Chemin sous pRacine ; refuse un chemin qui en sort.</summary>
        public static string Sous(string pRacine, params string[] pParties)
        {
            string lChemin = Path.GetFullPath(Path.Combine(new[] { pRacine }.Concat(pParties.Select(p => p.Replace('\\', '/').Trim('/'))).ToArray()));
            if (lChemin != pRacine && !lChemin.StartsWith(pRacine + Path.DirectorySeparatorChar)) throw new ArgumentException("chemin hors de " + pRacine + " : " + string.Join("/", pParties));
            return lChemin;
        }

        /// <summary>Vrai si l'en-tête X-Auth-Token est un jeton connu ; sinon répond 401.</summary>
        public bool JetonValide(HttpListenerContext pContexte)
        {
            string lJeton = pContexte.Request.Headers["X-Auth-Token"];
            string lFichier = Donnees("rest", "tokens.txt");
            if (!string.IsNullOrEmpty(lJeton) && File.Exists(lFichier) && File.ReadLines(lFichier).Any(l => l.Trim() == lJeton)) return true;
            Repondre(pContexte, 401, "X-Auth-Token absent ou inconnu");
            return false;
        }

        public static void RepondreJson(HttpListenerContext pContexte, object pValeur, int pStatut = 200)
        {
            Repondre(pContexte, pStatut, JsonConvert.SerializeObject(pValeur), "application/json; charset=utf-8");
        }

        /// <summary>Répond le contenu du fichier, ou 404 s'il manque.</summary>
        public static void RepondreFichier(HttpListenerContext pContexte, string pFichier, string pType = "application/octet-stream")
        {
            if (File.Exists(pFichier)) Repondre(pContexte, 200, File.ReadAllBytes(pFichier), pType);
            else Repondre(pContexte, 404, "Introuvable : " + Path.GetFileName(pFichier));
        }

        /// <summary>Lit un fichier JSON des données ; pDefaut s'il manque.</summary>
        public T LireJson<T>(string pFichier, T pDefaut)
        {
            return File.Exists(pFichier) ? JsonConvert.DeserializeObject<T>(File.ReadAllText(pFichier)) : pDefaut;
        }

        public static void EcrireJson(string pFichier, object pValeur)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(pFichier));
            File.WriteAllText(pFichier, JsonConvert.SerializeObject(pValeur, Formatting.Indented));
        }

        public static string MD5Hexa(byte[] pOctets)
        {
            using (MD5 lMD5 = MD5.Create())
                return string.Concat(lMD5.ComputeHash(pOctets).Select(b => b.ToString("x2")));
        }

        /// <summary>Les parties d'un corps multipart/form-data (vide pour un autre corps).</summary>
        public static List<Partie> LireMultipart(HttpListenerRequest pRequete)
        {
            List<Partie> lParties = new List<Partie>();
            string lType = pRequete.ContentType ?? "";
            int lPos = lType.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
            if (!lType.StartsWith("multipart/form-data") || lPos < 0) return lParties;
            byte[] lCorps = LireOctets(pRequete);
            byte[] lLimite = Encoding.ASCII.GetBytes("--" + lType.Substring(lPos + 9).Split(';')[0].Trim('"', ' '));
            int lDebut = Chercher(lCorps, lLimite, 0);
            while (lDebut >= 0)
            {
                int lEntete = lDebut + lLimite.Length + 2;
                int lSuivante = Chercher(lCorps, lLimite, lEntete);
                if (lSuivante < 0) break;
                int lFinEntete = Chercher(lCorps, Encoding.ASCII.GetBytes("\r\n\r\n"), lEntete);
                string lEntetes = Encoding.UTF8.GetString(lCorps, lEntete, lFinEntete - lEntete);
                lParties.Add(new Partie
                {
                    Nom = Attribut(lEntetes, "name"),
                    NomFichier = Attribut(lEntetes, "filename"),
                    Octets = lCorps.Skip(lFinEntete + 4).Take(lSuivante - 2 - lFinEntete - 4).ToArray()
                });
                lDebut = lSuivante;
            }
            return lParties;
        }

        private static string Attribut(string pEntetes, string pNom)
        {
            int lPos = pEntetes.IndexOf("; " + pNom + "=\"", StringComparison.OrdinalIgnoreCase);
            if (lPos < 0) return null;
            lPos += pNom.Length + 4;
            return pEntetes.Substring(lPos, pEntetes.IndexOf('"', lPos) - lPos);
        }

        private static int Chercher(byte[] pOctets, byte[] pMotif, int pDepart)
        {
            for (int i = pDepart; i <= pOctets.Length - pMotif.Length; i++)
            {
                int j = 0;
                while (j < pMotif.Length && pOctets[i + j] == pMotif[j]) j++;
                if (j == pMotif.Length) return i;
            }
            return -1;
        }
    }
}
