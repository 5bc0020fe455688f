// Stand-in for the office's Authentic server: base class of the areas it serves. A subclass names
// the path prefix it answers (e.g. "fichiers/", "rest/..."), and is found and registered by
// ServeurAuthentic on its own; helpers read parameters and write replies.
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Web;

namespace Authentic.Stubs
{
    public abstract class Servlet
    {
        /// <summary>Chemin servi, relatif à la racine, terminé par "/" (ex. "fichiers/")</summary>
        public abstract string Prefixe { get; }

        public ServeurAuthentic Serveur { get; internal set; }

        /// <summary>Traite une requête ; pReste est le chemin qui suit le préfixe.</summary>
        public abstract void Traiter(HttpListenerContext pContexte, string pReste);

        /// <summary>Appelé au démarrage et à l'arrêt du serveur.</summary>
        public virtual void Demarrer() { }
        public virtual void Arreter() { }

        /// <summary>Paramètres de la requête et, pour un formulaire, du corps (qui est alors lu).</summary>
        public static NameValueCollection Parametres(HttpListenerRequest pRequete)
        {
            NameValueCollection lParams = HttpUtility.ParseQueryString(pRequete.Url.Query, Encoding.UTF8);
            if (pRequete.HasEntityBody && (pRequete.ContentType ?? "").StartsWith("application/x-www-form-urlencoded"))
                lParams.Add(HttpUtility.ParseQueryString(LireTexte(pRequete), Encoding.UTF8));
            return lParams;
        }

        public static byte[] LireOctets(HttpListenerRequest pRequete)
        {
            using (MemoryStream lMemoire = new MemoryStream())
            {
                pRequete.InputStream.CopyTo(lMemoire);
                return lMemoire.ToArray();
            }
        }

        public static string LireTexte(HttpListenerRequest pRequete)
        {
            return Encoding.UTF8.GetString(LireOctets(pRequete));
        }

        public static void Repondre(HttpListenerContext pContexte, int pStatut, string pTexte, string pType = "text/plain; charset=utf-8")
        {
            Repondre(pContexte, pStatut, Encoding.UTF8.GetBytes(pTexte ?? ""), pType);
        }

        public static void Repondre(HttpListenerContext pContexte, int pStatut, byte[] pOctets, string pType = "application/octet-stream")
        {
            pContexte.Response.StatusCode = pStatut;
            pContexte.Response.ContentType = pType;
            pContexte.Response.ContentLength64 = pOctets.Length;
            pContexte.Response.OutputStream.Write(pOctets, 0, pOctets.Length);
            pContexte.Response.OutputStream.Close();
        }
    }
}
