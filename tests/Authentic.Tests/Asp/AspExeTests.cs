using System;
using System.IO;
using Asp;
using Authentic.Stubs;
using Xunit;

namespace Authentic.Tests.AspTests
{
    [Collection("Asp")]
    public class AspExeTests
    {
        private readonly ServeurAsp s;
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so each test gets a fresh local
        /// folder from ServeurAsp.Temp.
        /// </summary>
        private readonly string cLocal = ServeurAsp.Temp();

        public AspExeTests(ServeurAsp pServeur)
        {
            s = pServeur;
        }

        /// <summary>
        /// Bytes are written only when given, so one call either creates an input file or just
        /// names an output path in the local folder.
        /// </summary>
        private string Local(string pNom, byte[] pOctets = null)
        {
            string lFichier = Path.Combine(cLocal, pNom);
            if (pOctets != null) File.WriteAllBytes(lFichier, pOctets);
            return lFichier;
        }

        /// <summary>
        /// Random is seeded with the size, so a given size gives the same bytes on every run and a
        /// failure can be reproduced.
        /// </summary>
        private static byte[] Octets(int pTaille)
        {
            byte[] lOctets = new byte[pTaille];
            new Random(pTaille).NextBytes(lOctets);
            return lOctets;
        }

        /// <summary>
        /// pNom may hold "/" subfolders, as in "dossier/f.bin", which land under the zone's folder
        /// of the server data.
        /// </summary>
        private string Serveur(string pZone, string pNom) => Path.Combine(s.Donnees, pZone, pNom);

        [Fact]
        public void Local_supprime_copie_et_renomme_dans_le_meme_dossier()
        {
            string lSource = Local("a.txt", Octets(10));
            // In LOCAL mode the verbs are accepted in any case, and rename takes a bare new name
            // kept in the source's folder.
            Assert.Equal(0, ServeurAsp.Asp("LOCAL", "COPY", lSource, Local("b.txt")));
            Assert.Equal(File.ReadAllBytes(lSource), File.ReadAllBytes(Local("b.txt")));
            Assert.Equal(0, ServeurAsp.Asp("LOCAL", "rename", Local("b.txt"), "c.txt"));
            Assert.True(File.Exists(Local("c.txt")));
            Assert.False(File.Exists(Local("b.txt")));
            Assert.Equal(0, ServeurAsp.Asp("LOCAL", "DELETE", lSource, ""));
            Assert.False(File.Exists(lSource));
            // DELETE with no file field exits with 1.
            Assert.Equal(1, ServeurAsp.Asp("LOCAL", "DELETE"));
        }

        [Fact]
        public void Ancien_mode_envoie_recoit_copie_renomme_et_supprime_en_zone_ftp()
        {
            byte[] lOctets = Octets(70000);
            string lUrl = s.UrlFichiers;
            // In the old mode the fields are the verb, the server path, then the local file, and
            // the server path is resolved inside the ftp zone.
            Assert.Equal(0, ServeurAsp.Asp(lUrl, "PUT", "dossier/f.bin", Local("f.bin", lOctets)));
            Assert.Equal(lOctets, File.ReadAllBytes(Serveur("ftp", "dossier/f.bin")));
            Assert.Equal(0, ServeurAsp.Asp(lUrl, "GET", "dossier/f.bin", Local("g.bin")));
            Assert.Equal(lOctets, File.ReadAllBytes(Local("g.bin")));
            Assert.Equal(0, ServeurAsp.Asp(lUrl, "COPY", "dossier/f.bin", "copie.bin"));
            Assert.Equal(0, ServeurAsp.Asp(lUrl, "RENAME", "copie.bin", "dossier/renomme.bin"));
            Assert.Equal(lOctets, File.ReadAllBytes(Serveur("ftp", "dossier/renomme.bin")));
            Assert.False(File.Exists(Serveur("ftp", "copie.bin")));
            // DELETE names the server file in the last field
            Assert.Equal(0, ServeurAsp.Asp(lUrl, "DELETE", "", "dossier/f.bin"));
            Assert.False(File.Exists(Serveur("ftp", "dossier/f.bin")));
            // Reading the file deleted just above must fail with 1.
            Assert.Equal(1, ServeurAsp.Asp(lUrl, "GET", "dossier/f.bin", Local("h.bin")));
        }

        [Fact]
        public void Mode_zone_travaille_dans_le_dossier_de_la_zone()
        {
            byte[] lOctets = Octets(3000);
            // In zone mode a field names the zone before the server name; "Bible" lands in folder
            // "bible" and the leading "/" of "/acte.doc" is dropped, as the next assert shows.
            Assert.Equal(0, ServeurAsp.Asp(s.UrlFichiers, "PUT", "Bible", "/acte.doc", Local("acte.doc", lOctets)));
            Assert.Equal(lOctets, File.ReadAllBytes(Serveur("bible", "acte.doc")));
            Assert.Equal(0, ServeurAsp.Asp(s.UrlFichiers, "GET", "bible", "acte.doc", Local("retour.doc")));
            Assert.Equal(lOctets, File.ReadAllBytes(Local("retour.doc")));
            Assert.Equal(0, ServeurAsp.Asp(s.UrlFichiers, "DELETE", "bible", "", "acte.doc"));
            Assert.Equal(1, ServeurAsp.Asp(s.UrlFichiers, "GET", "bible", "acte.doc", Local("retour2.doc")));
        }

        [Fact]
        public void Mode_retour_chemin_envoie_recoit_et_supprime()
        {
            byte[] lOctets = Octets(500);
            // An extra last field "chemin" leaves the transfers working as they do in zone mode.
            Assert.Equal(0, ServeurAsp.Asp(s.UrlFichiers, "PUT", "export", "e.xml", Local("e.xml", lOctets), "chemin"));
            Assert.Equal(0, ServeurAsp.Asp(s.UrlFichiers, "GET", "export", "e.xml", Local("f.xml"), "chemin"));
            Assert.Equal(lOctets, File.ReadAllBytes(Local("f.xml")));
            Assert.Equal(0, ServeurAsp.Asp(s.UrlFichiers, "DELETE", "export", "", "e.xml", "chemin"));
            Assert.False(File.Exists(Serveur("export", "e.xml")));
        }

        [Fact]
        public void Une_entree_fausse_sort_en_1()
        {
            string lFichier = Local("x.txt", Octets(5));
            // Each call breaks one rule in turn: an unknown verb, COPY given a zone, an unknown
            // zone, too few fields, a path leaving the zone through "..", and a port from
            // PortLibre on which no server was started.
            Assert.Equal(1, ServeurAsp.Asp(s.UrlFichiers, "MOVE", "x.txt", lFichier));
            Assert.Equal(1, ServeurAsp.Asp(s.UrlFichiers, "COPY", "bible", "x.txt", lFichier));
            Assert.Equal(1, ServeurAsp.Asp(s.UrlFichiers, "PUT", "grenier", "x.txt", lFichier));
            Assert.Equal(1, ServeurAsp.Asp(s.UrlFichiers, "PUT", "x.txt"));
            Assert.Equal(1, ServeurAsp.Asp(s.UrlFichiers, "PUT", "ftp", "../../hors.txt", lFichier));
            Assert.Equal(1, ServeurAsp.Asp("http://127.0.0.1:" + ServeurAuthentic.PortLibre() + "/fichiers/", "PUT", "x.txt", lFichier));
        }

        [Fact]
        public void La_chaine_de_retour_recoit_le_chemin_ou_l_erreur_si_demande()
        {
            var lAsp = new AccesAsp(s.UrlFichiers);
            // BaseServerUrl is the server root, without the "fichiers/" suffix of the URL the
            // object was built with.
            Assert.Equal(s.Serveur.Url, lAsp.BaseServerUrl);
            string lRetour = "session";
            // With the last argument false, lRetour keeps its value; with true it receives the
            // server file's path on success, or the error text on failure.
            Assert.True(lAsp.PutFile(Local("r.txt", Octets(8)), "r.txt", ModAsp.E_ASP_ZONE.client, ref lRetour, false));
            Assert.Equal("session", lRetour);
            Assert.True(lAsp.GetFile("r.txt", Local("r2.txt"), ModAsp.E_ASP_ZONE.client, ref lRetour, true));
            Assert.Equal(Serveur("client", "r.txt"), lRetour);
            Assert.False(lAsp.RenameFile("absent.txt", "r.txt", ModAsp.E_ASP_ZONE.client, ref lRetour, true));
            Assert.Contains("fichierIntrouvable", lRetour);
        }
    }
}
