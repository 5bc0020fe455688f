/*
 * Covers reading the study's constants from rest/etude.json. They are read both as the raw
 * ConstantesPortail object and through EtudeManager, which fills the entity in the domain Etude's
 * repository and answers parameter lookups by key. A token the server refuses turns each read into
 * null or false instead of an exception. The last test checks the push flag from MicenServiceRest,
 * which is false with the accepted token and true with the refused one.
 */
using System;
using Authentic.Portail;
using Authentic.Portail.Data;
using Authentic.Portail.Services.Rest;
using Xunit;

namespace Authentic.Tests.Portail
{
    [Collection("Portail")]
    public class EtudeTests
    {
        private readonly ServeurPortail s;

        public EtudeTests(ServeurPortail pServeur)
        {
            s = pServeur;
            // Rewritten in each constructor because ServletTests, in the same collection,
            // overwrites rest/etude.json with an object that holds only the annex offices.
            s.Ecrire("rest/etude.json", @"{""crpcen"":""75001"",""denominationActe"":""Office Martin"",""maximumSousDossiers"":9,
                ""adresse"":{""numeroVoie"":""12"",""typeVoieLong"":""rue"",""nomVoie"":""de la Paix"",""codePostal"":""75002"",""ville"":""Paris"",""paysLibelle"":""FRANCE""},
                ""bureauAnnexeList"":[{""lettre"":""B"",""nom"":""Versailles""}],
                ""projetPiloteMap"":{""pilotePush"":{""projetPiloteCode"":""PP"",""versionDebut"":""5.1""}}}");
        }

        [Fact]
        public void ReadConstantes_lit_les_constantes_de_l_etude()
        {
            ConstantesPortail c = new EtudeService(s.Token).ReadConstantes();
            Assert.Equal("75001", c.crpcen);
            Assert.Equal(9, c.maximumSousDossiers);
            Assert.Equal("Paris", c.adresse.ville);
            Assert.Equal("Versailles", c.bureauAnnexeList[0].nom);
            Assert.Equal("5.1", c.projetPiloteMap["pilotePush"].versionDebut);
        }

        [Fact]
        public void EtudeManager_charge_l_etude_du_depot_et_lit_un_parametre()
        {
            var lEtude = new Authentic.Data.Etude();
            var lManager = new EtudeManager(new EtudeService(s.Token), lEtude);
            Assert.True(lManager.Charger());
            // Charger places the loaded entity in the Etude passed to the constructor, and Entite
            // is that same instance.
            Assert.Same(lEtude.Entrepot.EtudeNotariale, lManager.Entite);
            Assert.Equal("75001", lManager.Entite.Crpcen);
            Assert.Equal("de la Paix", lManager.Entite.Adresse.NomVoie);
            Assert.Equal("FR", lManager.Entite.Adresse.Pays.Code);
            Assert.Equal("Office Martin", lManager.GetParam("denominationActe"));
            Assert.Null(lManager.GetParam("inconnu"));
            // The manager only reads, so saving is not supported.
            Assert.Throws<NotSupportedException>(() => lManager.Sauver());
        }

        [Fact]
        public void Un_jeton_refuse_donne_des_constantes_nulles()
        {
            var lToken = new AuthenticToken(s.Url, "faux");
            Assert.Null(new EtudeService(lToken).ReadConstantes());
            Assert.False(new EtudeManager(new EtudeService(lToken), new Authentic.Data.Etude()).Charger());
            Assert.Null(new EtudeManager(new EtudeService(lToken), new Authentic.Data.Etude()).GetParam("crpcen"));
        }

        [Fact]
        public void GetEtatActivationPush_est_faux_seulement_avec_la_cle_PILOTEPUSH()
        {
            Assert.False(new MicenServiceRest(s.Token).GetEtatActivationPush());
            Assert.True(new MicenServiceRest(new AuthenticToken(s.Url, "faux")).GetEtatActivationPush());
        }
    }
}
