/*
 * Runs the TESTDEBIT command through ServeurAsp.Asp twice, from a temporary current folder and
 * under the fr-FR culture. The first run has no serveurAuthentic.cfg and must return -1. The
 * second run comes after the test writes the fixture's server URL into serveurAuthentic.cfg and
 * places a 200 KB file in the server data tree, and it must return a positive rate.
 */
using System.Globalization;
using System.IO;
using System.Threading;
using Asp;
using Xunit;

namespace Authentic.Tests.AspTests
{
    /// <summary>TESTDEBIT reads and writes C:\ names: run from a temporary current folder.</summary>
    [Collection("DossierCourant")]
    public class TestDebitTests : IClassFixture<ServeurAsp>
    {
        private readonly ServeurAsp s;

        public TestDebitTests(ServeurAsp pServeur)
        {
            s = pServeur;
        }

        [Fact]
        public void TestDebit_rend_un_debit_en_Ko_par_seconde()
        {
            string lDossier = Directory.GetCurrentDirectory();
            CultureInfo lCulture = Thread.CurrentThread.CurrentCulture;
            string lTravail = ServeurAsp.Temp();
            try
            {
                // Set first, so that the C:\ names the command uses resolve inside the temporary
                // folder.
                Directory.SetCurrentDirectory(lTravail);
                Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");
                Assert.Equal(-1, ServeurAsp.Asp("TESTDEBIT"));
                File.WriteAllText(ModAsp.KRepFichier + "serveurAuthentic.cfg", s.Serveur.Url.TrimEnd('/') + "\n");
                string lPdf = Path.Combine(s.Donnees, "ftp/Pelvimex/Install_Client/Pelvimex/Authentic/exe/AideLissageDS.pdf");
                Directory.CreateDirectory(Path.GetDirectoryName(lPdf));
                File.WriteAllBytes(lPdf, new byte[200 * 1024]);
                Assert.InRange(ServeurAsp.Asp("TESTDEBIT"), 1, int.MaxValue);
            }
            finally
            {
                // The folder is restored before the delete because lTravail is still the current
                // folder until this point.
                Directory.SetCurrentDirectory(lDossier);
                Thread.CurrentThread.CurrentCulture = lCulture;
                Directory.Delete(lTravail, true);
            }
        }
    }
}
