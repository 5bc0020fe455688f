/*
 * Tests ActeService against a ServeurPortail fixture shared through the Portail collection.
 * s.Ecrire places files that the server serves under rest/, s.Chemin locates where uploads are
 * stored, and s.Token supplies a valid token. Tests cover text retrieval, versioned document
 * downloads, and put/get round trips for four document kinds, each also checked with a refused
 * token and a 404.
 */
using System;
using System.IO;
using Authentic.Portail;
using Authentic.Portail.Services.Rest;
using Xunit;

namespace Authentic.Tests.Portail
{
    [Collection("Portail")]
    public class ActeTests
    {
        private readonly ServeurPortail s;
        private readonly ActeService cActes;

        public ActeTests(ServeurPortail pServeur)
        {
            s = pServeur;
            // Built with the fixture's valid token for each test.
            cActes = new ActeService(s.Token);
        }

        [Fact]
        public void ActeRepertoire_rend_le_texte_et_leve_si_absent()
        {
            s.Ecrire("rest/acte/41/repertoire.txt", "41|VENTE|12/03/2024");
            Assert.Equal("41|VENTE|12/03/2024", cActes.ActeRepertoire(41));
            Assert.ThrowsAny<Exception>(() => cActes.ActeRepertoire(42));
            // The token "faux" is refused, so the call throws.
            Assert.ThrowsAny<Exception>(() => new ActeService(new AuthenticToken(s.Url, "faux")).ActeRepertoire(41));
        }

        [Fact]
        public void GetActe_enregistre_la_version_demandee()
        {
            s.Ecrire("rest/acte/41/2.doc", "version deux");
            s.Ecrire("rest/acte/41/3.doc", "version trois");
            string lDoc = ServeurPortail.Temp();
            Assert.True(cActes.GetActe("41", "2", new FileInfo(lDoc)));
            Assert.Equal("version deux", File.ReadAllText(lDoc));
            // 404 for a version the server does not hold: false, and the document is left as it was
            Assert.False(cActes.GetActe("41", "9", new FileInfo(lDoc)));
            Assert.Equal("version deux", File.ReadAllText(lDoc));
        }

        /// <summary>
        /// Each row gives the server folder where the put stores and the get reads, followed by the
        /// put and get delegates; the id is appended to the folder, for example "rest/mail/" + "7".
        /// </summary>
        public static TheoryData<string, Func<ActeService, string, FileInfo, bool>, Func<ActeService, string, FileInfo, bool>> Paires =>
            new TheoryData<string, Func<ActeService, string, FileInfo, bool>, Func<ActeService, string, FileInfo, bool>>
            {
                { "rest/pieceJointe/", (a, i, f) => a.PutPieceJointe(i, f), (a, i, f) => a.GetPieceJointe(i, f) },
                { "rest/mail/", (a, i, f) => a.PutMail(i, f), (a, i, f) => a.GetMail(i, f) },
                { "rest/dossier/note/", (a, i, f) => a.PutNoteDossier(i, f), (a, i, f) => a.GetNoteDossier(i, f) },
                { "rest/element/", (a, i, f) => a.PutElement(i, f), (a, i, f) => a.GetElement(i, f) },
            };

        [Theory, MemberData(nameof(Paires))]
        public void Un_document_depose_est_relu_a_l_identique(string pDossier, Func<ActeService, string, FileInfo, bool> pPut, Func<ActeService, string, FileInfo, bool> pGet)
        {
            byte[] lOctets = new byte[3000];
            // The fixed seed 7 produces the same 3000 bytes on every run.
            new Random(7).NextBytes(lOctets);
            string lEnvoi = ServeurPortail.Temp(), lRecu = ServeurPortail.Temp("ancien");
            File.WriteAllBytes(lEnvoi, lOctets);
            Assert.True(pPut(cActes, "7", new FileInfo(lEnvoi)));
            Assert.Equal(lOctets, File.ReadAllBytes(s.Chemin(pDossier + "7")));
            // a refused token (401): false, and nothing is stored
            Assert.False(pPut(new ActeService(new AuthenticToken(s.Url, "faux")), "9", new FileInfo(lEnvoi)));
            Assert.False(File.Exists(s.Chemin(pDossier + "9")));
            Assert.True(pGet(cActes, "7", new FileInfo(lRecu)));
            Assert.Equal(lOctets, File.ReadAllBytes(lRecu));
            // 404 on the stream: false, and the target file is left as it was
            Assert.False(pGet(cActes, "8", new FileInfo(lEnvoi)));
            Assert.Equal(lOctets, File.ReadAllBytes(lEnvoi));
        }
    }
}
