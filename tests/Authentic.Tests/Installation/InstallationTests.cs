/*
 * Runs the installer's entry point by reflection from a fresh working folder that the constructor
 * lays out as a workstation. That layout includes folders named with literal C:\ paths, symbolic
 * links from their backslash spellings, the Outlook and Word STARTUP folders, a UserProfile value
 * and stubs/bin at the front of PATH. Dispose puts back the current folder and PATH, then deletes
 * the whole tree. Each test passes one pipe-separated command (INSTALL, LOCAL, SESSION or FIREFOX)
 * and checks the exit code and the resulting files. INSTALL is served either by a ServeurAuthentic
 * fixture or by a hand-written HttpListener.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Authentic.Stubs;
using Authentic.Utile;
using Authentic.Windows.Installation;
using Xunit;

namespace Authentic.Tests.Installation
{
    /// <summary>
    /// Authentic.Windows.Installation.exe through its Main, from a temporary working folder that holds
    /// the literal C:\ names (see README), with stubs/bin on PATH.
    /// </summary>
    [Collection("DossierCourant")]
    public class InstallationTests : IDisposable
    {
        /// <summary>
        /// The Word STARTUP folder under the profile that the constructor sets as UserProfile. The
        /// test reads it back to check that Startup templates are copied here.
        /// </summary>
        private const string Word = @"C:\Users\notaire\AppData\Roaming\Microsoft\Word\STARTUP\";
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own working folder and
        /// they share no files.
        /// </summary>
        private readonly string dossier = Path.Combine(Path.GetTempPath(), "poste-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Captured when the field is initialised, before the constructor changes the current
        /// folder, so that Dispose can restore it.
        /// </summary>
        private readonly string ancienDossier = Environment.CurrentDirectory;
        private readonly string ancienPath = Environment.GetEnvironmentVariable("PATH");

        public InstallationTests()
        {
            // Poste préparé comme le README le décrit
            Directory.CreateDirectory(dossier);
            Environment.CurrentDirectory = dossier;
            foreach (string lRep in new[] { "Fichiers", "Startup", "StartOut", "StartMS" })
            {
                Directory.CreateDirectory(@"C:\/Pelvimex/Authentic/" + lRep);
                // Links the backslash spelling, trailing backslash included, to the slash-form
                // folder, so that a path naming the folder exactly as on Windows reaches the same
                // contents.
                Lien(@"C:\/Pelvimex/Authentic/" + lRep, @"C:\Pelvimex\Authentic\" + lRep + @"\");
            }
            Directory.CreateDirectory(@"C:\Users\notaire\AppData\Roaming\Microsoft\Outlook\");
            Directory.CreateDirectory(Word);
            File.WriteAllText(@"C:\Pelvimex\Authentic\Exe\NoProxy.txt", "");
            Environment.SetEnvironmentVariable("UserProfile", @"C:\Users\notaire");
            string lStubs = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(lStubs, "stubs", "bin"))) lStubs = Path.GetDirectoryName(lStubs);
            // ':' is the Unix PATH separator, and placing stubs first makes their commands win
            // over system commands with the same name.
            Environment.SetEnvironmentVariable("PATH", Path.Combine(lStubs, "stubs", "bin") + ":" + ancienPath);
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = ancienDossier;
            Environment.SetEnvironmentVariable("PATH", ancienPath);
            Directory.Delete(dossier, true);
        }

        private static void Lien(string pCible, string pNom)
        {
            // The names are single-quoted for the shell command, and WaitForExit makes sure the
            // link exists before the constructor moves on.
            System.Diagnostics.Process.Start("ln", "-s '" + pCible + "' '" + pNom + "'").WaitForExit();
        }

        private static int Main(string pArgs)
        {
            return (int)typeof(FirefoxInstaller).Assembly.EntryPoint.Invoke(null, new object[] { pArgs.Split(' ') });
        }

        private static void Ecrire(string pFichier, string pTexte, int pAgeJours = 0)
        {
            // GetFullPath comes first so that a bare file name still yields a folder to create,
            // and a name like C:\/Pelvimex/… becomes a path inside the working folder.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(pFichier)));
            File.WriteAllText(pFichier, pTexte);
            // Back-dates the modification time by pAgeJours days; for example, 40 gives a file
            // forty days old, which the purge treats as old.
            File.SetLastWriteTime(pFichier, DateTime.Now.AddDays(-pAgeJours));
        }

        [Fact]
        public void Install_MetLePosteAJourDuServeur()
        {
            ServeurAuthentic lServeur = new ServeurAuthentic(ServeurAuthentic.PortLibre(), Path.Combine(dossier, "serveur"));
            // Everything under rest/installationPosteClient/Pelvimex/Authentic is what the server
            // offers to the workstation.
            string lInstall = Path.Combine(lServeur.DossierDonnees, "rest", "installationPosteClient", "Pelvimex", "Authentic") + "/";
            Ecrire(lInstall + "Exe/nouveau.txt", "nouveau");
            Ecrire(lInstall + "Exe/change.txt", "version 2");
            Ecrire(lInstall + "Fichiers/pareil.txt", "pareil");
            Ecrire(lInstall + "Startup/modele.dot", "modele");
            Directory.CreateDirectory(lInstall + "Exe/Vide");
            // Local copies: change.txt differs from the server version, while pareil.txt has the
            // same content and is two days old, so an unchanged timestamp later proves it was not
            // rewritten.
            Ecrire(@"C:\/Pelvimex/Authentic/Exe/change.txt", "version 1");
            Ecrire(@"C:\/Pelvimex/Authentic/Fichiers/pareil.txt", "pareil", 2);
            // Every one of these is forty days old except recent.xml, which is current; recent.txt
            // is also current.
            foreach (string lNom in new[] { "serveurAuthentic", "arrondi", "SI_1.xml", "RI_1.txt", "vieux.txt", "recent.xml" })
                Ecrire(@"C:\/Pelvimex/Authentic/Fichiers/" + lNom, "", lNom == "recent.xml" ? 0 : 40);
            Ecrire(@"C:\/Pelvimex/Authentic/Fichiers/recent.txt", "");
            lServeur.Start();
            try
            {
                // c:\Inst_AuthenTic.txt désactive les mises à jour
                File.WriteAllText(@"c:\Inst_AuthenTic.txt", "");
                // With the Inst_AuthenTic.txt marker present, the run still exits with 0 but
                // copies nothing and purges nothing.
                Assert.Equal(0, Main("INSTALL|" + lServeur.Url + "|VISIBLE"));
                Assert.False(File.Exists(@"C:\/Pelvimex/Authentic/Exe/nouveau.txt"));
                Assert.True(File.Exists(@"C:\/Pelvimex/Authentic/Fichiers/vieux.txt"));

                File.Delete(@"c:\Inst_AuthenTic.txt");
                DateTime lDatePareil = File.GetLastWriteTime(@"C:\/Pelvimex/Authentic/Fichiers/pareil.txt");
                Assert.Equal(0, Main("INSTALL|" + lServeur.Url + "|VISIBLE"));
                Assert.Equal("nouveau", File.ReadAllText(@"C:\/Pelvimex/Authentic/Exe/nouveau.txt"));
                Assert.Equal("version 2", File.ReadAllText(@"C:\/Pelvimex/Authentic/Exe/change.txt"));
                // The downloaded archive is removed once its contents have been applied.
                Assert.False(File.Exists(@"C:\Pelvimex\InstallPoste\Tmp\InstallPoste.zip"));
                Assert.True(Directory.Exists(@"C:\/Pelvimex/Authentic/Exe/Vide"));
                Assert.Equal(lDatePareil, File.GetLastWriteTime(@"C:\/Pelvimex/Authentic/Fichiers/pareil.txt"));
                // un fichier Startup reçu : les modèles Word sont recopiés dans le STARTUP de Word
                Assert.Equal("modele", File.ReadAllText(Word + "/modele.dot"));
                // la purge garde les noms protégés, les fichiers récents hors .xml
                Assert.Equal(new[] { "RI_1.txt", "SI_1.xml", "arrondi", "pareil.txt", "recent.txt", "serveurAuthentic" },
                    Directory.GetFiles(@"C:\/Pelvimex/Authentic/Fichiers").Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal));

                // second passage : rien à mettre à jour, Word n'est pas repris
                File.Delete(Word + "/modele.dot");
                // Without VISIBLE this time; once the modele.dot copy is deleted, no copy comes
                // back, because nothing is updated.
                Assert.Equal(0, Main("INSTALL|" + lServeur.Url));
                Assert.False(File.Exists(Word + "/modele.dot"));
            }
            finally
            {
                lServeur.Stop();
            }
        }

        [Fact]
        public void Install_RefuseUnCheminHorsDuRepertoire()
        {
            // un serveur dont la liste sort de C:\ : ces lignes sont ignorées, rien n'est demandé ensuite
            HttpListener lEcoute = new HttpListener();
            string lUrl = "http://127.0.0.1:" + ServeurAuthentic.PortLibre() + "/";
            lEcoute.Prefixes.Add(lUrl);
            lEcoute.Start();
            // Incremented on the listener thread and read after Main returns.
            int lRequetes = 0;
            new Thread(() =>
            {
                while (lEcoute.IsListening)
                {
                    HttpListenerContext lContexte;
                    // Closing the listener in the finally block makes GetContext throw, which ends
                    // this thread.
                    try { lContexte = lEcoute.GetContext(); } catch (Exception) { return; }
                    lRequetes++;
                    // Only the first request gets the listing, which holds a folder and a file
                    // that both use "/../". Any later request gets a 404 and would push the count
                    // past one.
                    byte[] lCorps = Encoding.UTF8.GetBytes(lRequetes == 1
                        ? "{\"listePrg\":[{\"repertoire\":\"/../dehors\"},{\"fichier\":\"/../dehors.txt\",\"md5\":\"00\"}]}" : "");
                    lContexte.Response.StatusCode = lRequetes == 1 ? 200 : 404;
                    lContexte.Response.ContentType = "application/json";
                    lContexte.Response.OutputStream.Write(lCorps, 0, lCorps.Length);
                    lContexte.Response.Close();
                }
            }) { IsBackground = true }.Start();
            try
            {
                Assert.Equal(0, Main("INSTALL|" + lUrl));
                // A single request means the file entry was never downloaded.
                Assert.Equal(1, lRequetes);
                // C:\/../dehors would resolve to the working folder's own dehors, so its absence
                // shows that the folder entry was not created.
                Assert.False(Directory.Exists("dehors"));
            }
            finally
            {
                lEcoute.Close();
            }
        }

        [Fact]
        public void Local_CopieLArborescenceEtLesMacros()
        {
            // A relative source tree inside the working folder.
            Ecrire("racine/Pelvimex/Authentic/Exe/prog.txt", "prog");
            Ecrire("racine/Pelvimex/Authentic/StartOut/macro.otm", "macro");
            Assert.Equal(0, Main("LOCAL|racine"));
            Assert.Equal("prog", File.ReadAllText(@"C:\/Pelvimex/Authentic/Exe/prog.txt"));
            // The .otm file from StartOut lands in the Outlook folder of the profile set by the
            // constructor.
            Assert.Equal("macro", File.ReadAllText(@"C:\Users\notaire\AppData\Roaming\Microsoft\Outlook\/macro.otm"));
            // une erreur donne le code 1
            Assert.Equal(1, Main("LOCAL|absente"));
        }

        [Fact]
        public void Session_EcritLIdLuParAsp()
        {
            // The installer writes the session id, and Asp's accessor reads it back through the
            // same working folder.
            Assert.Equal(0, Main("SESSION|id-42"));
            Assert.Equal("id-42", Asp.AccesAsp.GetIdSessionAuthV2());
        }

        [Fact]
        public void Firefox_ConfigEtExtensions()
        {
            // All Firefox paths come from FirefoxInstaller's static members, so the test follows
            // whatever locations they name.
            string lCfg = FirefoxInstaller.NavigateurPath + @"Firefox\custom.cfg";
            string lDest = FirefoxInstaller.PluginDestDirectory;
            Ecrire(lCfg, "pref(1);");
            Ecrire(FirefoxInstaller.PluginSourceDirectory + "/change.xpi", "v2");
            Ecrire(FirefoxInstaller.PluginSourceDirectory + "/pareil.xpi", "p");
            // change has an old copy with no recorded MD5, so it should be replaced by the source
            // version.
            Ecrire(lDest + "change@pelvimex.fr.xpi", "v1");
            // pareil's installed content differs from its source, but its recorded MD5 matches the
            // source file, so the installer should leave it alone.
            Ecrire(lDest + "pareil@pelvimex.fr.xpi", "ancien");
            Ecrire(lDest + "md5/pareil@pelvimex.fr.xpi.md5", new FileInfo(FirefoxInstaller.PluginSourceDirectory + "/pareil.xpi").MD5());
            // installateur téléchargé dont le MD5 ne correspond pas : il est supprimé
            string lInstalleur = FirefoxInstaller.DownloadPath + FirefoxInstaller.DownloadName;
            Ecrire(lInstalleur, "corrompu");
            Ecrire(FirefoxInstaller.Md5Path + FirefoxInstaller.DownloadName + ".md5", "0123456789abcdef0123456789abcdef");

            // Two runs: the exact cfg check below shows that the second run does not append the
            // lockPref line again.
            Assert.Equal(0, Main("FIREFOX"));
            Assert.Equal(0, Main("FIREFOX"));
            Assert.False(File.Exists(lInstalleur));
            Assert.Equal("pref(1);\r\nlockPref(\"extensions.autoDisableScopes\", 0);", File.ReadAllText(lCfg));
            Assert.Equal("v2", File.ReadAllText(lDest + "change@pelvimex.fr.xpi"));
            // After copying, the installer records the MD5 of the installed file in the md5
            // folder.
            Assert.Equal(new FileInfo(lDest + "change@pelvimex.fr.xpi").MD5(), File.ReadAllText(lDest + "md5/change@pelvimex.fr.xpi.md5"));
            Assert.Equal("ancien", File.ReadAllText(lDest + "pareil@pelvimex.fr.xpi"));
        }
    }
}
