/*
 * Tests the services that reach the server through the servlet accessor instead of a token.
 * HistorisationService stores a version for each act and reports whether it is the latest.
 * MicenService changes states, numbers annexes, looks up mentions and the email text, and
 * regenerates XML against the servletMicen data. TeleprocService removes a filing's signed flux.
 * Failures either reach the caller as exceptions or, for some lookups, come back as empty text.
 */
using System;
using System.IO;
using Authentic.Portail.Services;
using Authentic.Portail.Services.Rest;
using Authentic.Stubs;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Authentic.Tests.Portail
{
    [Collection("Portail")]
    public class ServletTests
    {
        private readonly ServeurPortail s;

        public ServletTests(ServeurPortail pServeur)
        {
            s = pServeur;
        }

        [Fact]
        public void Les_versions_d_acte_sont_ecrites_puis_relues()
        {
            var lHisto = new HistorisationService(s.Asp);
            // Act 900 has no version yet, so the version is empty text, not null.
            Assert.Equal("", lHisto.GetNumVersionActe("900").version);
            Assert.Equal("1.9", lHisto.SetNumVersionActe("900", "1.9").version);
            GetVersionReponse lReponse = lHisto.SetNumVersionActe("901", "1.10");
            // Once act 901 holds 1.10 it is the up-to-date act, act 900 then reports aJour false,
            // and LAST and FIRST give 1.10 and 1.9.
            Assert.True(lReponse.aJour);
            lReponse = lHisto.GetNumVersionActe("900");
            Assert.Equal("1.9", lReponse.version);
            Assert.False(lReponse.aJour);
            Assert.Equal("1.10", lHisto.GetNumVersion(E_HISTO_VERSION.LAST).version);
            Assert.Equal("1.9", lHisto.GetNumVersion(E_HISTO_VERSION.FIRST).version);
        }

        [Fact]
        public void Les_commandes_du_servlet_Micen_agissent_sur_ses_donnees()
        {
            var lMicen = new MicenService(s.Asp);
            s.Ecrire("servletMicen/mentions.txt", "M1;Mention en marge\nM2;Mention de publicité");
            s.Ecrire("servletMicen/texteMail.txt", "Veuillez trouver ci-joint la copie.");
            s.Ecrire("rest/etude.json", @"{""bureauAnnexeList"":[{""lettre"":""B"",""nom"":""Versailles""}]}");

            lMicen.ChangerEtat("50", "A50", "C7", "S1", E_EtatAase.DEPOT_EFFECTUE);
            JObject lEtat = (JObject)JObject.Parse(File.ReadAllText(s.Chemin("servletMicen/etats.json")))["50"];
            // DEPOT_EFFECTUE is stored as its number 8, the same masitu value used in
            // MicenRestTests.
            Assert.Equal(8, (int)lEtat["ETAT"]);
            Assert.Equal("C7", (string)lEtat["CHRONOMICEN"]);
            // a server that cannot be reached: the state change is raised as failed
            var lInjoignable = new MicenService(new Asp.AccesAsp("http://127.0.0.1:" + ServeurAuthentic.PortLibre() + "/fichiers/"));
            Assert.ThrowsAny<Exception>(() => lInjoignable.ChangerEtat("50", "A50", "C7", "S1", E_EtatAase.DEPOT_EFFECTUE));
            // Annex numbers count up for each act: the first annex of act 50 gets 1 and the next
            // gets 2.
            Assert.Equal("1", lMicen.AjouterAnnexeV4("50", "plan.pdf"));
            Assert.Equal("2", lMicen.AjouterAnnexeV4("50", "diagnostic.pdf"));
            Assert.StartsWith("M1;Mention en marge", lMicen.GetMentions());
            Assert.Equal("Mention de publicité", lMicen.GetLibMention("M2"));
            Assert.Equal("Versailles", (string)JArray.Parse(lMicen.GetBureauxAnnexes())[0]["nom"]);
            lMicen.RegenererXml("50");
            // Trim removes surrounding whitespace from the recorded act id before the comparison.
            Assert.Equal("50", File.ReadAllText(s.Chemin("servletMicen/regenerations.txt")).Trim());
            Assert.Equal("Veuillez trouver ci-joint la copie.", lMicen.GetCorpsEmail());
            // a servlet error is logged and gives an empty reply
            Assert.Equal("", lMicen.GetLibMention("M9"));
        }

        [Fact]
        public void DesignerDepot_retire_la_signature_du_depot()
        {
            string lSigne = s.Ecrire("rest/teleacte/depot/57/fluxSigne", "<signé/>");
            new TeleprocService(s.Asp).DesignerDepot("57");
            Assert.False(File.Exists(lSigne));
            // the filing is no longer signed: the servlet's 404 reaches the caller
            Assert.ThrowsAny<Exception>(() => new TeleprocService(s.Asp).DesignerDepot("57"));
        }
    }
}
