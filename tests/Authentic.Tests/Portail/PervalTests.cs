/*
 * Checks PervalService against one product file, 61, written by the constructor. DossierManager
 * turns the products read for a list of ids into deposit records, skipping ids that have no file,
 * and names the container and sub-folder after their numbers. EnvoiDepotPerval stores a message id
 * on an existing product, and a later read returns it; an unknown product or a refused token
 * throws.
 */
using System;
using System.Collections.Generic;
using Authentic.Portail;
using Authentic.Portail.Services.Rest;
using Xunit;

namespace Authentic.Tests.Portail
{
    [Collection("Portail")]
    public class PervalTests
    {
        private readonly ServeurPortail s;
        private readonly PervalService cPerval;

        public PervalTests(ServeurPortail pServeur)
        {
            s = pServeur;
            cPerval = new PervalService(s.Token);
            s.Ecrire("rest/pervalProduit/61.json", @"{""acte"":{""acteId"":610,""sousDossierNumero"":2,""ouvertureDate"":""2023-11-20T00:00:00"",""signatureDate"":""2024-02-01T11:00:00""},
                ""dossier"":{""containerNumero"":1,""numero"":8}}");
        }

        [Fact]
        public void ChargerInfosDepotPerval_construit_le_dossier_et_l_acte()
        {
            // Product 62 has no file, so only one record comes back.
            var lListe = new DossierManager().ChargerInfosDepotFromReadInfosDossierPerval(cPerval, new List<int> { 61, 62 });
            var d = Assert.Single(lListe);
            Assert.Equal("61", d.IdDepot);
            Assert.Equal("container1", d.Dossier.Container.Nom);
            Assert.Same(d.Acte.SousDossier, d.Dossier.SousDossiers[0]);
            // Names are built from numbers: containerNumero 1 gives container1 and
            // sousDossierNumero 2 gives Sous2.
            Assert.Equal("Sous2", d.Acte.SousDossier.Nom);
            Assert.Equal("610", d.Acte.Id);
            Assert.Equal(new DateTime(2024, 2, 1, 11, 0, 0), d.Acte.DateSignature);
        }

        [Fact]
        public void EnvoiDepotPerval_donne_son_message_au_produit()
        {
            cPerval.EnvoiDepotPerval("61", "MSG-9", "CONV-3", new DateTime(2024, 3, 5, 14, 7, 9));
            Assert.Equal("MSG-9", cPerval.ReadInfosDossierPerval(new List<int> { 61 })["61"].IdMessage);
            Assert.ThrowsAny<Exception>(() => cPerval.EnvoiDepotPerval("62", "MSG-9", "CONV-3", DateTime.Now));
            Assert.ThrowsAny<Exception>(() => new PervalService(new AuthenticToken(s.Url, "faux")).ReadInfosDossierPerval(new List<int> { 61 }));
        }
    }
}
