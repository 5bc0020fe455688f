/*
 * Tests TeleacteService and DossierManager over two filings that the constructor writes under
 * rest/teleacte/depot: 12 of type REQUI and 15 of type ACTE. Loading builds linked container,
 * folder, sub-folder, act and filing objects. Other tests sign, send and read back the fluxes of
 * filing 12, process returns that update a filing's state, exchange the unsigned and signed
 * registration slip, and handle the pending timestamp request. Unknown filings and refused tokens
 * mostly throw, while missing fluxes give null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Authentic.Notariat.Teleacte;
using Authentic.Portail;
using Authentic.Portail.Services.Rest;
using Xunit;

namespace Authentic.Tests.Portail
{
    [Collection("Portail")]
    public class TeleacteTests
    {
        private readonly ServeurPortail s;
        private readonly TeleacteService cTeleacte;

        public TeleacteTests(ServeurPortail pServeur)
        {
            s = pServeur;
            cTeleacte = new TeleacteService(s.Token);
            // Both filings have acteId 5 in their filing part, while the act part gets the id plus
            // 100, so filing 12 has act 112 and filing 15 has act 115.
            foreach (var (lId, lType) in new[] { (12, "REQUI"), (15, "ACTE") })
                s.Ecrire("rest/teleacte/depot/" + lId + ".json", @"{""depot"":{""depotId"":" + lId + @",""acteId"":5,""typeDepot"":""" + lType + @""",""etatDepot"":""A_SIGNER"",""dateSituation"":""2024-03-01T10:00:00""},
                ""acte"":{""acteId"":" + (lId + 100) + @",""sousDossierNumero"":3,""ouvertureDate"":""2024-01-02T09:30:00"",""signatureDate"":""2024-03-05T14:07:09""},
                ""dossier"":{""containerNumero"":7,""numero"":42}}");
        }

        [Fact]
        public void ChargerInfosDepot_construit_l_arbre_du_domaine()
        {
            // Filing 99 has no file and is dropped, leaving two records in the order requested.
            var lListe = new DossierManager().ChargerInfosDepotFromReadInfosDossierDepots(cTeleacte, new List<int> { 12, 15, 99 });
            Assert.Equal(2, lListe.Count);
            var d = lListe[0];
            Assert.Equal("container7", d.Dossier.Container.Nom);
            // Each object links back to its parent: the folder is the container's first folder,
            // the sub-folder is the folder's first, and the act is the sub-folder's first.
            Assert.Same(d.Dossier, d.Dossier.Container.Dossiers[0]);
            Assert.Equal("dossier42", d.Dossier.Nom);
            Assert.Same(d.Acte.SousDossier, d.Dossier.SousDossiers[0]);
            Assert.Equal("Sous3", d.Acte.SousDossier.Nom);
            Assert.Same(d.Acte, d.Acte.SousDossier.Actes[0]);
            // The act id comes from the act part (112), not from acteId 5 of the filing part.
            Assert.Equal("112", d.Acte.Id);
            Assert.Equal(new DateTime(2024, 1, 2, 9, 30, 0), d.Acte.DateCreation);
            Assert.Equal(new DateTime(2024, 3, 5, 14, 7, 9), d.Acte.DateSignature);
            Assert.Equal("12", d.Depot.Id);
            // REQUI maps to Integral and ACTE maps to Actes.
            Assert.Equal(Depot.E_TypeDepot.Integral, d.Depot.TypeDepot);
            Assert.Equal(Depot.E_TypeDepot.Actes, lListe[1].Depot.TypeDepot);
        }

        [Fact]
        public void La_signature_puis_l_envoi_d_un_depot_sont_gardes_et_relus()
        {
            s.Ecrire("rest/teleacte/depot/12/fluxNonSigne", "<depot>12</depot>");
            // The unsigned flux is a server file written directly; the signed flux below exists
            // only after SignatureDepot uploads it.
            Assert.Equal("<depot>12</depot>", new StreamReader(cTeleacte.GetFluxDepot("12")).ReadToEnd());
            cTeleacte.SignatureDepot("12", "Je signe", new FileInfo(ServeurPortail.Temp("<depot signe>12</depot>")));
            Assert.Equal("<depot signe>12</depot>", new StreamReader(cTeleacte.GetFluxDepotSigne("12")).ReadToEnd());
            cTeleacte.EnvoiDepot("12", "Je signe", new FileInfo(ServeurPortail.Temp("envoye")), "PLA-1");
            Assert.Contains("\"idMessage\": \"PLA-1\"", File.ReadAllText(s.Chemin("rest/teleacte/depot/12/envoi.json")));
            Assert.Equal("envoye", File.ReadAllText(s.Chemin("rest/teleacte/depot/12/fluxEnvoye")));
            // Filing 15 is sent without a file, and the extra argument is kept in envoi.json.
            cTeleacte.EnvoiDepot("15", "Je signe", null, "PLA-2", "annulation");
            Assert.Contains("annulation", File.ReadAllText(s.Chemin("rest/teleacte/depot/15/envoi.json")));
            // unknown filing (404) or no file (400): throws; missing flux: null
            Assert.ThrowsAny<Exception>(() => cTeleacte.SignatureDepot("77", "x", new FileInfo(ServeurPortail.Temp("x"))));
            Assert.ThrowsAny<Exception>(() => cTeleacte.EnvoiDepot("77", "x", null, "PLA-3"));
            // Filing 15 has no unsigned flux file, so the read gives null instead of throwing.
            Assert.Null(cTeleacte.GetFluxDepot("15"));
            Assert.Null(cTeleacte.GetFluxDepotSigne("77"));
        }

        [Fact]
        public void TraiterRetours_met_a_jour_l_etat_des_depots()
        {
            s.Ecrire("rest/teleacte/retours/r1.json", @"{""depotId"":15,""etatDepot"":""DEPOSE"",""dateSituation"":""2024-04-02T08:00:00""}");
            // Processing applies the return to filing 15 and moves the return file into the
            // traites folder.
            cTeleacte.TraiterRetours();
            var lDepot = cTeleacte.ReadInfosDossierDepots(new List<int> { 15 })["15"].depot;
            Assert.Equal("DEPOSE", lDepot.etatDepot);
            Assert.Equal(new DateTime(2024, 4, 2, 8, 0, 0), lDepot.dateSituation);
            Assert.True(File.Exists(s.Chemin("rest/teleacte/retours/traites/r1.json")));
            Assert.ThrowsAny<Exception>(() => new TeleacteService(new AuthenticToken(s.Url, "faux")).TraiterRetours());
        }

        [Fact]
        public void Le_bordereau_d_inscription_est_lu_puis_rendu_signe()
        {
            s.Ecrire("rest/produitPlanete/31/bordereauInscriptionNonSigne", "bordereau 31");
            string lFichier = ServeurPortail.Temp();
            cTeleacte.GetBordereauInscriptionNonSigne("31", new FileInfo(lFichier));
            Assert.Equal("bordereau 31", File.ReadAllText(lFichier));
            // The local file is changed before the upload, so the stored signed slip can be told
            // apart from the unsigned one.
            File.WriteAllText(lFichier, "bordereau 31 signé");
            cTeleacte.PutBordereauInscriptionSigne("31", new FileInfo(lFichier));
            Assert.Equal("bordereau 31 signé", File.ReadAllText(s.Chemin("rest/produitPlanete/31/bordereauInscriptionSigne")));
            // Slip 32 has no file on the server, so both the download and the upload throw.
            Assert.ThrowsAny<Exception>(() => cTeleacte.GetBordereauInscriptionNonSigne("32", new FileInfo(lFichier)));
            Assert.ThrowsAny<Exception>(() => cTeleacte.PutBordereauInscriptionSigne("32", new FileInfo(lFichier)));
        }

        [Fact]
        public void L_horodatage_demande_est_joint_ou_annule()
        {
            s.Ecrire("rest/sdgfip/horodatageDemande", "demande");
            Assert.True(cTeleacte.HorodatageDemandeFaite());
            // Merging a JSON stamp stores it in fusion.json and clears the pending request, so the
            // next check gives false.
            Assert.True(cTeleacte.MiseAJourFusion(@"{""timbre"":""T-2024""}"));
            Assert.Contains("T-2024", File.ReadAllText(s.Chemin("rest/sdgfip/fusion.json")));
            Assert.False(cTeleacte.HorodatageDemandeFaite());
            // A new request is written, so the cancellation has something to cancel.
            s.Ecrire("rest/sdgfip/horodatageDemande", "demande");
            cTeleacte.AnnuleHorodatageDemandeFaite();
            Assert.False(cTeleacte.HorodatageDemandeFaite());
            // only 204 cancels: nothing waiting (404) throws; a stamp that is not JSON (400) throws
            Assert.ThrowsAny<Exception>(() => cTeleacte.AnnuleHorodatageDemandeFaite());
            Assert.ThrowsAny<Exception>(() => cTeleacte.MiseAJourFusion("timbre"));
        }
    }
}
