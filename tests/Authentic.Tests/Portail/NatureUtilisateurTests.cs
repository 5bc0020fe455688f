/*
 * Seeds lists of natures and users as JSON, then checks the filters of NatureService and
 * UtilisateurService and the session user from UserService. A nature filter narrows by parent and
 * then by sub-nature. A user filter sends the type by name and can keep only active users, while
 * ChargerNotaires returns each notary whether active or not. UserService goes through the servlet
 * address instead of a token, and finds the user whose login is in servletMicen/connecte.txt.
 */
using System;
using System.Linq;
using Authentic.Portail;
using Authentic.Portail.Data;
using Authentic.Portail.Services;
using Authentic.Portail.Services.Rest;
using Xunit;

namespace Authentic.Tests.Portail
{
    [Collection("Portail")]
    public class NatureUtilisateurTests
    {
        private readonly ServeurPortail s;

        public NatureUtilisateurTests(ServeurPortail pServeur)
        {
            s = pServeur;
            s.Ecrire("rest/natures.json", @"[{""natureId"":1,""naturePereId"":0,""libelle"":""Vente""},
                {""natureId"":2,""naturePereId"":1,""sousNatureId"":5,""libelle"":""Vente en l'état futur""},
                {""natureId"":3,""naturePereId"":1,""sousNatureId"":6,""libelle"":""Vente à terme""}]");
            s.Ecrire("rest/utilisateurs.json", @"[{""utilisateurId"":11,""type"":""NOTAIRE"",""login"":""jmartin"",""intitule"":""Maître Martin"",""actif"":true},
                {""utilisateurId"":12,""type"":""CLERC"",""login"":""pdurand"",""intitule"":""Paul Durand"",""actif"":true},
                {""utilisateurId"":13,""type"":""NOTAIRE"",""login"":""lbernard"",""intitule"":""Maître Bernard"",""actif"":false}]");
        }

        [Fact]
        public void Les_natures_sont_lues_toutes_ou_filtrees()
        {
            var lService = new NatureService(s.Token);
            Assert.Equal(new[] { 1, 2, 3 }, lService.GetAllNature().Select(n => n.natureId));
            // Parent 1 keeps natures 2 and 3, and adding sub-nature 6 leaves only nature 3.
            Assert.Equal(new[] { 2, 3 }, lService.FindNature(new NatureFilter { naturePereId = 1 }).Select(n => n.natureId));
            Assert.Equal("Vente à terme", lService.FindNature(new NatureFilter { naturePereId = 1, sousNatureId = 6 }).Single().libelle);
            Assert.ThrowsAny<Exception>(() => new NatureService(new AuthenticToken(s.Url, "faux")).GetAllNature());
        }

        [Fact]
        public void Find_envoie_le_type_par_son_nom_et_ChargerNotaires_rend_les_notaires()
        {
            var lService = new UtilisateurService(s.Token);
            var lClercs = lService.Find(new UtilisateurService.UtilisateurFilter { type = TypeUtilisateur.Clerc }).ToList();
            Assert.Equal(12, lClercs.Single().utilisateurId);
            Assert.Equal(TypeUtilisateur.Clerc, lClercs.Single().type);
            // Of the two notaries, 13 is inactive, so actifOnly keeps 11 alone; ChargerNotaires
            // below ignores activity and returns both.
            Assert.Equal(new[] { 11L }, lService.Find(new UtilisateurService.UtilisateurFilter { type = TypeUtilisateur.Notaire, actifOnly = true })
                .Select(u => (long)u.utilisateurId));
            Assert.Equal(new[] { 11L, 13L }, lService.ChargerNotaires().Select(n => n.UtilisateurId));
            Assert.ThrowsAny<Exception>(() => new UtilisateurService(new AuthenticToken(s.Url, "faux")).ChargerNotaires());
        }

        [Fact]
        public void GetUserConnecte_rend_l_utilisateur_de_la_session_ou_null()
        {
            var lService = new UserService(s.Asp);
            // Removes the session file, so the first call sees no connected user and returns null.
            if (System.IO.File.Exists(s.Chemin("servletMicen/connecte.txt"))) System.IO.File.Delete(s.Chemin("servletMicen/connecte.txt"));
            Assert.Null(lService.GetUserConnecte());
            s.Ecrire("servletMicen/connecte.txt", "jmartin");
            UserConnecte lUser = lService.GetUserConnecte();
            // The login in the session file is matched to user 11 of utilisateurs.json.
            Assert.Equal(11, lUser.utilisateurCode);
            Assert.Equal("jmartin", lUser.login);
        }
    }
}
