/*
 * Tests the Common.Logging adapter factory, which writes trace lines to a file and feeds one
 * window shared by every adapter. Each test gets its own temporary folder. Logger installs a fresh
 * adapter with the level, folder and rotation settings, and Fenetre uses reflection to poll the
 * private static window field until the window has a handle and has hidden itself. Tests check
 * line format and level filtering, reading back multi-line entries, concurrent logger
 * registration, saving the filter on close, and rotation with a capped number of archives.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Authentic.Logging.Windows.Forms;
using Common.Logging;
using Xunit;
using NameValueCollection = Common.Logging.Configuration.NameValueCollection;

namespace Authentic.Tests.Logging
{
    /// <summary>WinForms and the shared adapter window: these tests run alone, one at a time.</summary>
    [CollectionDefinition("Logging", DisableParallelization = true)]
    public class LoggingCollection { }

    [Collection("Logging")]
    public class AdapterTests : IDisposable
    {
        private readonly string pDossier = Path.Combine(Path.GetTempPath(), "logtests_" + Guid.NewGuid().ToString("N"));
        private string Fichier => Path.Combine(pDossier, "Trace.txt");

        public AdapterTests()
        {
            Directory.CreateDirectory(pDossier);
            // The adapter's window hides once shown, so its thread stays a background thread.
            Settings.Default.AutoPopOnLog = true;
        }

        public void Dispose()
        {
            // Lets the window started by the first logger hide itself before other tests change the settings.
            Fenetre();
            Directory.Delete(pDossier, true);
        }

        private ILog Logger(string pLevel, int pMaxFileSize = 2000000, int pNbTraceFile = 20)
        {
            // Each call replaces the global LogManager.Adapter, so the logger returned below uses
            // only these settings; sizes and counts are passed as text.
            LogManager.Adapter = new AuthenticLoggerAdapterFactoryAdapter(new NameValueCollection
            {
                { "level", pLevel }, { "nomAppliTrace", "Tests" }, { "repertoireTrace", pDossier + "/" }, { "nomFichierTrace", "Trace.txt" },
                { "maxFileSize", pMaxFileSize.ToString() }, { "nbTraceFile", pNbTraceFile.ToString() }
            });
            // The logger name appears in each trace line after the level, for example
            // "Info-Exemple.Info-visible".
            return LogManager.GetLogger("Exemple." + pLevel);
        }

        /// <summary>The adapters' shared window, once it runs and has hidden itself.</summary>
        private static LogAnalysisDialog Fenetre()
        {
            FieldInfo lChamp = typeof(AuthenticLoggerAdapter).GetField("LogAnalysisDialog", BindingFlags.NonPublic | BindingFlags.Static);
            // Tries up to 200 times at 50 ms, about ten seconds. Visible is read through Invoke
            // because the window runs on its own thread.
            for (int i = 0; i < 200; i++)
            {
                LogAnalysisDialog lFenetre = (LogAnalysisDialog)lChamp.GetValue(null);
                if (lFenetre != null && lFenetre.IsHandleCreated && !(bool)lFenetre.Invoke(new Func<bool>(() => lFenetre.Visible)))
                    return lFenetre;
                Thread.Sleep(50);
            }
            throw new TimeoutException("log window not running");
        }

        /// <summary>
        /// Expects the date as dd/MM/yyyy, then the time, four digits, a PID padded to five
        /// characters, the application name Tests, and then the given level, logger and message.
        /// </summary>
        private static string Ligne(string pSuite) => @"^\d\d/\d\d/\d{4} \d\d:\d\d:\d\d \d{4}-PID:[ \d]{5}-Tests-" + pSuite + "$";

        [Fact]
        public void LogsAtAndAboveLevelGoToFileAndWindow()
        {
            ILog lLog = Logger("Info");
            LogAnalysisDialog lFenetre = Fenetre();

            Assert.False(lLog.IsDebugEnabled);
            Assert.True(lLog.IsInfoEnabled);
            lLog.Debug("cache");
            lLog.Info("visible");
            lLog.Error("erreur", new InvalidOperationException("boom"));

            string[] lLignes = File.ReadAllLines(Fichier);
            // The Debug call is dropped, and the exception text goes on its own line after the
            // Error line.
            Assert.Equal(3, lLignes.Length);
            Assert.Matches(Ligne("Info-Exemple.Info-visible"), lLignes[0]);
            Assert.Matches(Ligne("Error-Exemple.Info-erreur"), lLignes[1]);
            Assert.Equal("System.InvalidOperationException: boom", lLignes[2]);

            // The window got both entries; the exception line continues the error when read back.
            var lLogs = (List<AuthenticLogger.Log>)typeof(LogAnalysisDialog).GetField("_logs", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(lFenetre);
            string[] lMessages = (string[])lFenetre.Invoke(new Func<string[]>(() => lLogs.Select(l => l.Message).ToArray()));
            // Only the last two entries are compared because the shared window may still hold
            // entries logged by earlier tests.
            Assert.Equal(new[] { "visible", "erreur" }, lMessages.Skip(lMessages.Length - 2));
            // false reads only the current trace file, and the exception line is joined to the
            // Error message with a newline.
            List<AuthenticLogger.Log> lRelus = ((AuthenticLogger)lLog).ReadTraceFile(false).ToList();
            Assert.Equal(new[] { "Info", "Error" }, lRelus.Select(l => l.Level.ToString()));
            Assert.Equal("erreur" + Environment.NewLine + "System.InvalidOperationException: boom", lRelus[1].Message);
            Assert.Equal("Exemple.Info", lRelus[1].LoggerName);

            // A level that names no LogLevel lets everything through.
            Assert.True(Logger("abc").IsTraceEnabled);

            // Loggers constructed on several threads at once each join the shared list once.
            Task.WaitAll(Enumerable.Range(0, 4).Select(t => Task.Factory.StartNew(() =>
            {
                // Four long-running tasks, each on its own thread, construct 300 adapters apiece,
                // 1200 in all, so the constructions overlap.
                for (int i = 0; i < 300; i++)
                    new AuthenticLoggerAdapter("Parallele." + t + "." + i);
            }, TaskCreationOptions.LongRunning)).ToArray());
            var lListe = (List<AuthenticLogger>)typeof(AuthenticLoggerAdapter).GetField("listLogger", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // Counted by prefix because the static list also holds loggers from other tests.
            Assert.Equal(1200, lListe.Count(l => l.Name.StartsWith("Parallele.")));

            // Closing the window only hides it, and saves its filter all the same.
            Settings.Default.NiveauFiltre = LogLevel.Off;
            lFenetre.Invoke(new Action(() =>
            {
                lFenetre.FiltreEnCours = new LogAnalysisDialog.Filtre("Avertissements") { Niveau = LogLevel.Warn };
                lFenetre.Close();
            }));
            Assert.Equal(LogLevel.Warn, Settings.Default.NiveauFiltre);
        }

        [Fact]
        public void RotatesAboveMaxSizeKeepsNbArchivesAndReadsThemBack()
        {
            // Archives are named Trace_dd_MM_yyyy_HH_mm_ss, and their modification dates make
            // lAncienne the older one.
            string lAncienne = Path.Combine(pDossier, "Trace_01_02_2020_10_00_00.txt"), lRecente = Path.Combine(pDossier, "Trace_01_03_2020_10_00_00.txt");
            File.WriteAllText(lAncienne, "01/02/2020 10:00:00 0000-PID:  123-Tests-Warn-Tests-ancien\n");
            File.WriteAllText(lRecente, "01/03/2020 10:00:00 0000-PID:  123-Tests-Fatal-Autre-recent\nsuite\n");
            File.SetLastWriteTime(lAncienne, new DateTime(2020, 2, 1));
            File.SetLastWriteTime(lRecente, new DateTime(2020, 3, 1));
            // A maximum size of 50 bytes and at most two archives.
            ILog lLog = Logger("All", 50, 2);

            // This line alone exceeds 50 bytes, so writing the next line rotates the file and
            // leaves only "seconde" in the current trace.
            lLog.Info("premiere ligne, plus longue que la taille maximale");
            lLog.Info("seconde");

            // The full file became a third archive, and the oldest was deleted.
            string[] lArchives = Directory.GetFiles(pDossier, "Trace_*.txt");
            Assert.Equal(2, lArchives.Length);
            Assert.False(File.Exists(lAncienne));
            Assert.Single(File.ReadAllLines(Fichier));

            AuthenticLogger lLogger = (AuthenticLogger)lLog;
            Assert.Equal(new[] { "seconde" }, lLogger.ReadTraceFile(false).Select(l => l.Message));
            List<AuthenticLogger.Log> lTout = lLogger.ReadTraceFile(true).ToList();
            // true reads the kept archive, then the rotated one, then the current file; the
            // continuation line "suite" joins the entry before it.
            Assert.Equal(new[] { "recent" + Environment.NewLine + "suite", "premiere ligne, plus longue que la taille maximale", "seconde" }, lTout.Select(l => l.Message));
            Assert.Equal(LogLevel.Fatal, lTout[0].Level);
            Assert.Equal("Autre", lTout[0].LoggerName);
            // The day comes first in the line, so 01/03/2020 is the first of March.
            Assert.Equal(new DateTime(2020, 3, 1, 10, 0, 0), lTout[0].Timestamp);
        }
    }
}
