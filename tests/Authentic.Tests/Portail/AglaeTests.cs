/*
 * Exercises the stylesheet calls of AglaeService against the shared server. A sheet for the whole
 * study and a sheet for one notary are each uploaded, downloaded into a local file, compared as
 * text, and deleted. Once a sheet is gone, reading or deleting it gives null or false instead of
 * throwing, while a token the server does not accept makes a read throw. Both tests use the one
 * service built in the constructor from the fixture's accepted token.
 */
using System;
using System.IO;
using Authentic.Portail;
using Authentic.Portail.Services.Rao;
using Authentic.Portail.Services.Rest.Rao;
using Xunit;

namespace Authentic.Tests.Portail
{
    /// <summary>
    /// Joins the Portail collection, so xUnit injects the single ServeurPortail fixture and runs
    /// these classes one after another on its data folder.
    /// </summary>
    [Collection("Portail")]
    public class AglaeTests
    {
        private readonly ServeurPortail s;
        private readonly IAglaeService cAglae;

        public AglaeTests(ServeurPortail pServeur)
        {
            s = pServeur;
            cAglae = new AglaeService(s.Token);
        }

        [Fact]
        public void La_feuille_de_l_etude_est_deposee_relue_puis_supprimee()
        {
            string lFichier = ServeurPortail.Temp("<xsl:stylesheet>étude</xsl:stylesheet>"), lRecu = ServeurPortail.Temp();
            Assert.True(cAglae.PutStyleSheet(new FileInfo(lFichier)));
            Assert.True(cAglae.GetStyleSheet(new FileInfo(lRecu)));
            Assert.Equal("<xsl:stylesheet>étude</xsl:stylesheet>", File.ReadAllText(lRecu));
            Assert.True(cAglae.DeleteStyleSheet());
            // 404: null stream, false
            Assert.Null(cAglae.GetStyleSheet());
            Assert.False(cAglae.GetStyleSheet(new FileInfo(lRecu)));
            Assert.False(cAglae.DeleteStyleSheet());
            // A token other than the one in rest/tokens.txt makes the read throw, unlike the
            // absent sheet above, which only gives null.
            Assert.ThrowsAny<Exception>(() => new AglaeService(new AuthenticToken(s.Url, "faux")).GetStyleSheet());
        }

        [Fact]
        public void La_feuille_d_un_notaire_est_deposee_relue_puis_supprimee()
        {
            // The target file starts with other text, so the comparison below proves the download
            // replaced it.
            string lFichier = ServeurPortail.Temp("<xsl:stylesheet>notaire 7</xsl:stylesheet>"), lRecu = ServeurPortail.Temp("ancien");
            Assert.True(cAglae.PutStyleSheet(7, new FileInfo(lFichier)));
            Assert.True(cAglae.GetStyleSheet(7, new FileInfo(lRecu)));
            Assert.Equal("<xsl:stylesheet>notaire 7</xsl:stylesheet>", File.ReadAllText(lRecu));
            // Notary 8 has no sheet, so the download gives false.
            Assert.False(cAglae.GetStyleSheet(8, new FileInfo(lRecu)));
            Assert.True(cAglae.DeleteStyleSheet(7));
            Assert.False(cAglae.DeleteStyleSheet(7));
            // The failed download for notary 8 and the two deletions left the earlier local copy
            // unchanged.
            Assert.Equal("<xsl:stylesheet>notaire 7</xsl:stylesheet>", File.ReadAllText(lRecu));
            Assert.ThrowsAny<Exception>(() => new AglaeService(new AuthenticToken(s.Url, "faux")).GetStyleSheet(7, new FileInfo(lRecu)));
        }
    }
}
