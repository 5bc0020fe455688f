/*
 * Checks how AnfStockService reports each outcome of sending a PDF. A successful send stores the
 * file under rest/anfstock by its name. The other outcomes can be told apart only by the result's
 * Message text: a second send of the same file, an empty file and a refused token each give their
 * own message.
 */
using System.IO;
using Authentic.Portail;
using Authentic.Portail.Services.Rest;
using Xunit;

namespace Authentic.Tests.Portail
{
    [Collection("Portail")]
    public class AnfStockTests
    {
        private readonly ServeurPortail s;

        public AnfStockTests(ServeurPortail pServeur)
        {
            s = pServeur;
        }

        [Fact]
        public void EnvoiPdfAnfStock_stocke_le_pdf_une_seule_fois()
        {
            string lDossier = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            string lPdf = Path.Combine(lDossier, "acte-41.pdf"), lVide = Path.Combine(lDossier, "vide.pdf");
            File.WriteAllText(lPdf, "%PDF-1.4 acte 41");
            File.WriteAllText(lVide, "");
            var lService = new AnfStockService(s.Token);
            Assert.True(lService.EnvoiPdfAnfStock(new FileInfo(lPdf)).IsSuccess);
            Assert.Equal("%PDF-1.4 acte 41", File.ReadAllText(s.Chemin("rest/anfstock/acte-41.pdf")));
            Assert.Equal("Doublon", lService.EnvoiPdfAnfStock(new FileInfo(lPdf)).Message);
            Assert.Equal("Non trouvé", lService.EnvoiPdfAnfStock(new FileInfo(lVide)).Message);
            Assert.Equal("Erreur d'accès au service (Unauthorized)", new AnfStockService(new AuthenticToken(s.Url, "faux")).EnvoiPdfAnfStock(new FileInfo(lPdf)).Message);
            // A file that does not exist locally gives a message prefixed with the method name
            // instead of an exception.
            Assert.StartsWith("Erreur EnvoiPdfAnfStock : ", lService.EnvoiPdfAnfStock(new FileInfo(Path.Combine(lDossier, "absent.pdf"))).Message);
        }
    }
}
