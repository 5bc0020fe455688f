/*
 * Provides the one server fixture shared by each class in the Portail collection. The constructor
 * picks a free port and a new folder under the temp path, starts the server on them, and writes
 * the single accepted token to rest/tokens.txt. Tests reach the server through Url, Token or Asp,
 * and arrange or inspect its data with Ecrire and Chemin. Dispose stops the server and deletes the
 * folder.
 */
using System;
using System.IO;
using Authentic.Portail;
using Authentic.Stubs;
using Xunit;

namespace Authentic.Tests.Portail
{
    /// <summary>The stand-in server on a free 127.0.0.1 port, with a temporary data folder.</summary>
    public sealed class ServeurPortail : IDisposable
    {
        public const string Jeton = "jeton-test";
        private readonly ServeurAuthentic cServeur;

        public ServeurPortail()
        {
            Donnees = Path.Combine(Path.GetTempPath(), "portail-" + Guid.NewGuid().ToString("N"));
            cServeur = new ServeurAuthentic(ServeurAuthentic.PortLibre(), Donnees);
            cServeur.Start();
            Ecrire("rest/tokens.txt", Jeton);
        }

        public string Donnees { get; }
        public string Url => cServeur.Url;
        /// <summary>
        /// Each read builds a new token object, always with the accepted value.
        /// </summary>
        public AuthenticToken Token => new AuthenticToken(Url, Jeton);
        public Asp.AccesAsp Asp => new Asp.AccesAsp(Url + "fichiers/");

        /// <summary>Writes a file of the data folder; its full path.</summary>
        public string Ecrire(string pChemin, string pTexte)
        {
            string lFichier = Chemin(pChemin);
            Directory.CreateDirectory(Path.GetDirectoryName(lFichier));
            File.WriteAllText(lFichier, pTexte);
            return lFichier;
        }

        public string Chemin(string pChemin) => Path.Combine(Donnees, pChemin);

        /// <summary>
        /// Creates an empty temporary file and fills it only when text is given. These files lie
        /// outside the data folder, so Dispose does not remove them.
        /// </summary>
        public static string Temp(string pTexte = null)
        {
            string lFichier = Path.GetTempFileName();
            if (pTexte != null) File.WriteAllText(lFichier, pTexte);
            return lFichier;
        }

        public void Dispose()
        {
            cServeur.Stop();
            Directory.Delete(Donnees, true);
        }
    }

    [CollectionDefinition("Portail")]
    public class CollectionPortail : ICollectionFixture<ServeurPortail> { }
}
