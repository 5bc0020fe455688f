/*
 * Runs the same scenario against SpfService and CommuneService through their shared IDGFIPService
 * interface, each bound to its own topad.xml path on the server. Retrieval is allowed while no
 * file has been sent today. Sending one forbids it, and moving the stored file's write time back
 * one day allows it again. Each data row pairs the expected server path with a factory, so the
 * fixture's token or a refused one can build either service.
 */
using System;
using System.IO;
using System.Text;
using Authentic.Portail;
using Authentic.Portail.Services;
using Authentic.Portail.Services.Rest;
using Xunit;

namespace Authentic.Tests.Portail
{
    [Collection("Portail")]
    public class DgfipTests
    {
        private readonly ServeurPortail s;

        public DgfipTests(ServeurPortail pServeur)
        {
            s = pServeur;
        }

        public static TheoryData<string, Func<AuthenticToken, IDGFIPService>> Services => new TheoryData<string, Func<AuthenticToken, IDGFIPService>>
        {
            { "rest/sdgfip/topad.xml", t => new SpfService(t) },
            { "rest/commune/topad.xml", t => new CommuneService(t) },
        };

        [Theory, MemberData(nameof(Services))]
        public void Le_fichier_est_demande_tant_qu_il_n_a_pas_ete_envoye_ce_jour(string pTopad, Func<AuthenticToken, IDGFIPService> pService)
        {
            IDGFIPService lService = pService(s.Token);
            // Removes a file left by an earlier run, so the first check starts from the allowed
            // state.
            if (File.Exists(s.Chemin(pTopad))) File.Delete(s.Chemin(pTopad));
            Assert.True(lService.AutoriserRecupererFichier());
            string lFichier = ServeurPortail.Temp();
            // The sent bytes use code page 1252, while the stored file is read back with
            // File.ReadAllText's default decoding, so the comparison checks how the É is carried.
            File.WriteAllBytes(lFichier, Encoding.GetEncoding(1252).GetBytes("<topad>Évry</topad>"));
            Assert.True(lService.EnvoyerFichier(lFichier));
            Assert.Equal("<topad>Évry</topad>", File.ReadAllText(s.Chemin(pTopad)));
            Assert.False(lService.AutoriserRecupererFichier());
            File.SetLastWriteTime(s.Chemin(pTopad), DateTime.Today.AddDays(-1));
            Assert.True(lService.AutoriserRecupererFichier());
            // a refused token (401): the body is not "true", so false
            Assert.False(pService(new AuthenticToken(s.Url, "faux")).AutoriserRecupererFichier());
            // the file sent with a refused token (401): false
            Assert.False(pService(new AuthenticToken(s.Url, "faux")).EnvoyerFichier(lFichier));
        }
    }
}
