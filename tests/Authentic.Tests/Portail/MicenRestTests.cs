/*
 * Tests the read calls of MicenServiceRest against files placed under rest/micenaase. GetEtat
 * parses one act's state JSON into InfoEtat: the masitu text is mapped to E_EtatAase and also kept
 * as a number, and an act with no file gives null. The second theory runs each archived-document
 * getter on the same act id, one row per server file name, and checks that the content comes back
 * as a stream.
 */
using System;
using System.IO;
using Authentic.Portail;
using Authentic.Portail.Services;
using Authentic.Portail.Services.Rest;
using Xunit;

namespace Authentic.Tests.Portail
{
    [Collection("Portail")]
    public class MicenRestTests
    {
        private readonly ServeurPortail s;
        private readonly MicenServiceRest cMicen;

        public MicenRestTests(ServeurPortail pServeur)
        {
            s = pServeur;
            cMicen = new MicenServiceRest(s.Token);
        }

        [Theory]
        [InlineData("8", E_EtatAase.DEPOT_EFFECTUE)]
        [InlineData("12", E_EtatAase.ACTE_AUTHENTIC)]
        public void GetEtat_lit_l_etat_de_l_acte(string pSitu, E_EtatAase pEtat)
        {
            s.Ecrire("rest/micenaase/etat/A1.json", @"{""masitu"":""" + pSitu + @""",""manumchrono"":""2024-0042"",""aasecode"":""R75056492010C00396""}");
            InfoEtat lEtat = cMicen.GetEtat("A1");
            Assert.Equal(pEtat, lEtat.etat);
            Assert.Equal(int.Parse(pSitu), lEtat.numSitu);
            Assert.Equal("2024-0042", lEtat.numChrono);
            // No state file exists for A2, so the call gives null instead of throwing.
            Assert.Null(cMicen.GetEtat("A2"));
        }

        public static TheoryData<string, Func<MicenServiceRest, string, Stream>> Documents => new TheoryData<string, Func<MicenServiceRest, string, Stream>>
        {
            { "acteAAE", (m, i) => m.GetActeAAE(i) },
            { "annexeAAE", (m, i) => m.GetAnnexeAAE(i) },
            { "copieAuthPdf", (m, i) => m.GetCopieAuthentiquePdf(i) },
            { "copieExePdf", (m, i) => m.GetCopieExecutoirePdf(i) },
            { "mentionPdf", (m, i) => m.GetMentionPdf(i) },
            { "notePdf", (m, i) => m.GetNotePdf(i) },
            { "copieSimplePdf", (m, i) => m.GetCopieSimplePdf(i) },
            { "recueilPdf", (m, i) => m.GetRecueilPdf(i) },
        };

        [Theory, MemberData(nameof(Documents))]
        public void Chaque_document_archive_est_rendu(string pDocument, Func<MicenServiceRest, string, Stream> pGet)
        {
            s.Ecrire("rest/micenaase/R750/" + pDocument, "contenu " + pDocument);
            Assert.Equal("contenu " + pDocument, new StreamReader(pGet(cMicen, "R750")).ReadToEnd());
            // a missing document (404) throws, except the annexe, which gives null
            if (pDocument == "annexeAAE") Assert.Null(pGet(cMicen, "R751"));
            else Assert.ThrowsAny<Exception>(() => pGet(cMicen, "R751"));
        }
    }
}
