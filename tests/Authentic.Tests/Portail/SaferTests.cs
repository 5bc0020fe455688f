/*
 * Tests SaferService with two instances, one holding the accepted token and one a refused token.
 * The tests cover the three reference files, each kept under its own name, and incoming messages
 * with an optional stored reply. They also cover a retrieval session that opens once until it is
 * closed, saving a signed flux, and history links that are appended instead of replaced. Depending
 * on the call, the refused token comes back either as false or as an exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Authentic.Portail;
using Authentic.Portail.Data;
using Authentic.Portail.Services.Rest;
using Xunit;

namespace Authentic.Tests.Portail
{
    [Collection("Portail")]
    public class SaferTests
    {
        private readonly ServeurPortail s;
        /// <summary>
        /// Built for each test from the fixture; cRefuse carries a token that is not in
        /// rest/tokens.txt.
        /// </summary>
        private readonly SaferService cSafer, cRefuse;

        public SaferTests(ServeurPortail pServeur)
        {
            s = pServeur;
            cSafer = new SaferService(s.Token);
            cRefuse = new SaferService(new AuthenticToken(s.Url, "faux"));
        }

        [Fact]
        public void EnvoyerFichiersReferentiel_garde_les_trois_referentiels()
        {
            Assert.True(cSafer.EnvoyerFichiersReferentiel("<tarif/>", "<éligible/>", "<departements/>"));
            Assert.Equal("<tarif/>", File.ReadAllText(s.Chemin("rest/safer/referentiel/demandeTrtRapideType.xml")));
            Assert.Equal("<éligible/>", File.ReadAllText(s.Chemin("rest/safer/referentiel/saferEnDematType.xml")));
            Assert.Equal("<departements/>", File.ReadAllText(s.Chemin("rest/safer/referentiel/listeDepartementSaferType.xml")));
            Assert.ThrowsAny<Exception>(() => cRefuse.EnvoyerFichiersReferentiel("a", "b", "c"));
        }

        [Fact]
        public void IntegrerMessage_rend_la_reponse_du_message_s_il_en_a_une()
        {
            string lRetour = "x";
            // A prepared reply for M1, which IntegrerMessage must copy into the ref argument.
            s.Ecrire("rest/saferMsgIn/reponses/M1.xml", "<reponse>M1</reponse>");
            Assert.True(cSafer.IntegrerMessage("reception", "M1", Encoding.UTF8.GetBytes("<msg>1</msg>"), ref lRetour));
            Assert.Equal("<reponse>M1</reponse>", lRetour);
            Assert.Equal("<msg>1</msg>", File.ReadAllText(s.Chemin("rest/saferMsgIn/reception/M1.xml")));
            // 204: true and an empty reply; a refused call: false and an empty reply
            Assert.True(cSafer.IntegrerMessage("emission", "M2", Encoding.UTF8.GetBytes("<msg>2</msg>"), ref lRetour));
            Assert.Equal("", lRetour);
            // Reset, so the refused call is seen clearing the reply instead of just leaving the
            // earlier empty one.
            lRetour = "x";
            Assert.False(cRefuse.IntegrerMessage("emission", "M3", new byte[1], ref lRetour));
            Assert.Equal("", lRetour);
        }

        [Fact]
        public void La_recuperation_des_retours_s_ouvre_une_fois_puis_se_ferme()
        {
            Assert.True(cSafer.InitRecuperationRetousSafer());
            // A second open while a session is in progress is refused.
            Assert.False(cSafer.InitRecuperationRetousSafer());
            Assert.True(cSafer.FinRecuperationRetousSafer(true));
            Assert.EndsWith(" True\n", File.ReadAllText(s.Chemin("rest/saferMsgIn/recuperations.txt")));
            // With no session open, a second close gives false.
            Assert.False(cSafer.FinRecuperationRetousSafer(false));
            Assert.False(cRefuse.InitRecuperationRetousSafer());
        }

        [Fact]
        public void Le_flux_signe_et_les_liens_de_retour_sont_gardes()
        {
            Assert.True(cSafer.SaveSignedFlux(5, "S1", "PLA-7", "<signe/>"));
            Assert.Contains("<signe/>", File.ReadAllText(s.Chemin("rest/saferMsgIn/signes/S1/PLA-7.json")));
            Assert.False(cRefuse.SaveSignedFlux(5, "S1", "PLA-7", "<signe/>"));
            var lLiens = new List<IdentifiantsEnvoiSafer> { new IdentifiantsEnvoiSafer("S75", "<m/>", "C1", "E1", "PLA-7") };
            Assert.True(cSafer.SaveSaferHistoMessageId("40", lLiens));
            // Posting the same link list twice appends it, giving two entries in 40.json.
            Assert.True(cSafer.SaveSaferHistoMessageId("40", lLiens));
            Assert.Equal(2, Newtonsoft.Json.Linq.JArray.Parse(File.ReadAllText(s.Chemin("rest/saferHisto/40.json"))).Count);
            Assert.ThrowsAny<Exception>(() => cSafer.SaveSaferHistoMessageId("40", null));
        }
    }
}
