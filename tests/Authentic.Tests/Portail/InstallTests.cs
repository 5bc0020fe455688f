/*
 * Tests InstallService, which is built from the server URL alone, with no token, over two files
 * the constructor places under rest/installationPosteClient. The listing must give every directory
 * before any file, and each file line carries the hex MD5 of its content. The download tests fetch
 * one file to disk, fetch several as a zip stream whose reported size must equal the bytes read,
 * and save the same zip to a file. Missing paths, and a path that climbs out of the installation
 * folder, must throw.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Authentic.Portail;
using Authentic.Portail.Services.Rest;
using Xunit;

namespace Authentic.Tests.Portail
{
    [Collection("Portail")]
    public class InstallTests
    {
        private readonly ServeurPortail s;
        private readonly InstallService cInstall;

        public InstallTests(ServeurPortail pServeur)
        {
            s = pServeur;
            cInstall = new InstallService(s.Url);
            s.Ecrire("rest/installationPosteClient/Pelvimex/Authentic/Exe/Asp.exe", "programme");
            s.Ecrire("rest/installationPosteClient/Pelvimex/Authentic/Exe/Evt/lisez-moi.txt", "bonjour");
        }

        [Fact]
        public void GetListeProgramme_rend_les_repertoires_puis_les_fichiers_avec_leur_md5()
        {
            List<LigneListeprg> lListe = cInstall.GetListeProgramme().listePrg;
            // Four directories in depth order come first, then two lines whose directory is null,
            // which are the two file lines.
            Assert.Equal(new[] { "/Pelvimex", "/Pelvimex/Authentic", "/Pelvimex/Authentic/Exe", "/Pelvimex/Authentic/Exe/Evt", null, null },
                lListe.Select(l => l.repertoire));
            LigneListeprg lAsp = lListe.Single(l => l.fichier == "/Pelvimex/Authentic/Exe/Asp.exe");
            Assert.Equal(Md5("programme"), lAsp.md5);
        }

        [Fact]
        public void GetFile_copie_le_fichier_demande_et_leve_s_il_manque()
        {
            string lLocal = ServeurPortail.Temp();
            cInstall.GetFile("/Pelvimex/Authentic/Exe/Asp.exe", new FileInfo(lLocal));
            Assert.Equal("programme", File.ReadAllText(lLocal));
            Assert.ThrowsAny<Exception>(() => cInstall.GetFile("/Pelvimex/absent.dll", new FileInfo(lLocal)));
            // Climbing with .. toward rest/tokens.txt must fail instead of returning the token
            // file.
            Assert.ThrowsAny<Exception>(() => cInstall.GetFile("../../rest/tokens.txt", new FileInfo(lLocal)));
        }

        [Fact]
        public void GetFiles_rend_le_zip_des_fichiers_et_sa_taille()
        {
            var lFichiers = new List<string> { "/Pelvimex/Authentic/Exe/Asp.exe", "/Pelvimex/Authentic/Exe/Evt/lisez-moi.txt" };
            long lTaille = 0;
            byte[] lZip;
            using (Stream lFlux = cInstall.GetFiles(lFichiers, ref lTaille))
            using (var lMemoire = new MemoryStream()) { lFlux.CopyTo(lMemoire); lZip = lMemoire.ToArray(); }
            Assert.Equal(lZip.Length, lTaille);
            Assert.Equal("bonjour", Entree(lZip, "Pelvimex/Authentic/Exe/Evt/lisez-moi.txt"));

            string lLocal = ServeurPortail.Temp();
            cInstall.GetFiles(lFichiers, new FileInfo(lLocal));
            Assert.Equal("programme", Entree(File.ReadAllBytes(lLocal), "Pelvimex/Authentic/Exe/Asp.exe"));
            Assert.ThrowsAny<Exception>(() => cInstall.GetFiles(new List<string> { "/absent" }, new FileInfo(lLocal)));
        }

        /// <summary>
        /// Reads one entry of an in-memory zip as text. Entry names have no leading slash, unlike
        /// the requested paths, and GetEntry gives null for an unknown name, so a wrong name ends
        /// in an exception.
        /// </summary>
        private static string Entree(byte[] pZip, string pNom)
        {
            using (var lArchive = new ZipArchive(new MemoryStream(pZip)))
            using (var lLecteur = new StreamReader(lArchive.GetEntry(pNom).Open()))
                return lLecteur.ReadToEnd();
        }

        /// <summary>
        /// Lower-case hex MD5 of the UTF-8 bytes, two digits per byte, which is the form the
        /// listing must report.
        /// </summary>
        private static string Md5(string pTexte)
        {
            using (var lMd5 = System.Security.Cryptography.MD5.Create())
                return string.Concat(lMd5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(pTexte)).Select(b => b.ToString("x2")));
        }
    }
}
