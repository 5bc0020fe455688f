using System;
using System.IO;
using System.Reflection;
using Asp;
using Authentic.Stubs;
using Xunit;

namespace Authentic.Tests.AspTests
{
    /// <summary>The stand-in server on a free 127.0.0.1 port with a temporary data folder; Asp.exe's Main.</summary>
    public sealed class ServeurAsp : IDisposable
    {
        public ServeurAsp()
        {
            Port = ServeurAuthentic.PortLibre();
            Donnees = Temp();
            Serveur = new ServeurAuthentic(Port, Donnees);
            Serveur.Start();
        }

        public int Port { get; }
        public string Donnees { get; }
        /// <summary>
        /// Settable so a test can put a restarted server in place.
        /// </summary>
        public ServeurAuthentic Serveur { get; set; }
        public string UrlFichiers => Serveur.Url + "fichiers/";

        /// <summary>Asp.exe's Main with the fields joined by "|".</summary>
        public static int Asp(params string[] pChamps)
        {
            // The entry point is that of the assembly holding AccesAsp; the string array is
            // wrapped in an object array as its single argument, and the int it returns is the
            // exit code.
            return (int)typeof(AccesAsp).Assembly.EntryPoint.Invoke(null, new object[] { new[] { string.Join("|", pChamps) } });
        }

        public static string Temp()
        {
            string lDossier = Path.Combine(Path.GetTempPath(), "asp-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(lDossier);
            return lDossier;
        }

        public void Dispose()
        {
            Serveur.Stop();
            Directory.Delete(Donnees, true);
        }
    }

    [CollectionDefinition("Asp")]
    public class CollectionAsp : ICollectionFixture<ServeurAsp> { }
}
