/*
 * Drives the log window directly. The constructor resets the shared settings (no automatic pop-up,
 * no filter, no silenced messages), creates a logger that writes to a temporary folder, and shows
 * a new window for it; Dispose closes and disposes the window. Private controls are reached by
 * field name through reflection, Ajouter feeds entries dated 2 May 2024 at a chosen hour, and
 * Cliquer raises the grid's protected click handler. Tests cover rows, filters, holding entries
 * while real time is off, silencing alerts, clearing, loading trace files from the logger menu,
 * and saving the filter.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Authentic.Logging.Windows.Forms;
using Common.Logging;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Xunit;

namespace Authentic.Tests.Logging
{
    [Collection("Logging")]
    public class LogAnalysisDialogTests : IDisposable
    {
        private readonly string pDossier = Path.Combine(Path.GetTempPath(), "logdlg_" + Guid.NewGuid().ToString("N"));
        private readonly AuthenticLogger pLogger;
        private LogAnalysisDialog pDialog;

        public LogAnalysisDialogTests()
        {
            // Settings.Default is shared with the other logging tests, so each value the window
            // reads is reset here.
            Settings.Default.AutoPopOnLog = false;
            Settings.Default.Filtre = false;
            Settings.Default.DesactLog = null;
            // The folder is not created here; the trace-file test creates it, which is why Dispose
            // checks that it exists.
            pLogger = new AuthenticLogger("Tests") { RepertoireTrace = pDossier + "/", NomFichierTrace = "Trace.txt" };
            pDialog = new LogAnalysisDialog(pLogger);
            pDialog.Show();
        }

        public void Dispose()
        {
            pDialog.Close();
            pDialog.Dispose();
            if (Directory.Exists(pDossier))
                Directory.Delete(pDossier, true);
        }

        /// <summary>
        /// Reads the field from the current pDialog, so after pDialog is replaced it returns the
        /// new window's controls.
        /// </summary>
        private T Champ<T>(string pNom) => (T)typeof(LogAnalysisDialog).GetField(pNom, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(pDialog);
        private DataGridView Grille => Champ<DataGridView>("DataGridView1");
        private string[] Messages() => Grille.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["Message"].Value).ToArray();

        private void Ajouter(LogLevel pLevel, string pMessage, string pLogger = "Tests", int pHeure = 10)
        {
            // The fixed day lets the date filters be placed between hours.
            pDialog.AddLog(new AuthenticLogger.Log { Level = pLevel, Timestamp = new DateTime(2024, 5, 2, pHeure, 0, 0), LoggerName = pLogger, Message = pMessage });
        }

        /// <summary>A click on a grid cell, as the grid raises it.</summary>
        private void Cliquer(int pLigne, string pColonne)
        {
            // OnCellClick is protected, so reflection raises CellClick as a real click would, with
            // the column index looked up by name.
            typeof(DataGridView).GetMethod("OnCellClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Grille, new object[] { new DataGridViewCellEventArgs(Grille.Columns[pColonne].Index, pLigne) });
        }

        [Fact]
        public void AddLogShowsARowWithLevelIconAndRegistersTheLogger()
        {
            Ajouter(LogLevel.Warn, "lent");
            Ajouter(LogLevel.Error, "panne", "Autre");

            Assert.Equal(new[] { "lent", "panne" }, Messages());
            DataGridViewRow lLigne = Grille.Rows[0];
            Assert.NotNull(lLigne.Cells["IconeNiveau"].Value);
            Assert.Equal("Warn", lLigne.Cells["Niveau"].Value);
            Assert.Equal("Tests", lLigne.Cells["Identifiant"].Value);
            // One logger item per distinct name, in the order the names were first seen.
            Assert.Equal(new object[] { "Tests", "Autre" }, Champ<CheckedComboBoxEdit>("CheckedId").Properties.Items.Select(i => i.Value));
        }

        [Fact]
        public void FiltersByLevelDatesLoggerContainsAndRegex()
        {
            Ajouter(LogLevel.Info, "connexion ouverte", "Tests", 10);
            Ajouter(LogLevel.Error, "echec 42", "Autre", 11);
            Ajouter(LogLevel.Warn, "Lent", "Tests", 12);
            Champ<CheckBox>("ckbFiltrer").Checked = true;
            SimpleButton lRafraichir = Champ<SimpleButton>("btRafraichir");

            ImageComboBoxEdit lNiveau = Champ<ImageComboBoxEdit>("cbNiveau");
            // Among Info, Error and Warn entries, index 1 shows only the Error entry, while index
            // 6, which maps to LogLevel.Off, shows all three.
            lNiveau.SelectedIndex = 1;
            lRafraichir.PerformClick();
            Assert.Equal(new[] { "echec 42" }, Messages());
            lNiveau.SelectedIndex = 6;
            lRafraichir.PerformClick();
            Assert.Equal(3, Messages().Length);

            // Both date bounds are exclusive.
            Champ<DateTimePicker>("DateApres").Value = new DateTime(2024, 5, 2, 10, 0, 0);
            Champ<DateTimePicker>("DateAvant").Value = new DateTime(2024, 5, 2, 12, 0, 0);
            lRafraichir.PerformClick();
            Assert.Equal(new[] { "echec 42" }, Messages());
            // Wide bounds put the dates back out of the way for the remaining filters.
            Champ<DateTimePicker>("DateApres").Value = new DateTime(2000, 1, 1);
            Champ<DateTimePicker>("DateAvant").Value = new DateTime(2099, 12, 31);

            CheckedListBoxItem lTests = Champ<CheckedComboBoxEdit>("CheckedId").Properties.Items.First(i => "Tests".Equals(i.Value));
            // Checking Tests keeps only that logger's entries: the 10:00 Info entry and the 12:00
            // Warn entry.
            lTests.CheckState = CheckState.Checked;
            lRafraichir.PerformClick();
            Assert.Equal(new[] { "connexion ouverte", "Lent" }, Messages());
            lTests.CheckState = CheckState.Unchecked;

            // "Contient" is case-sensitive; the regex matches anywhere in the message.
            TextBox lContient = Champ<TextBox>("TbContient");
            // "lent" does not match "Lent".
            lContient.Text = "lent";
            lRafraichir.PerformClick();
            Assert.Empty(Messages());
            Champ<RadioButton>("RadioRegex").Checked = true;
            // Only "echec 42" ends with digits.
            lContient.Text = @"\d+$";
            lRafraichir.PerformClick();
            Assert.Equal(new[] { "echec 42" }, Messages());
            // A pattern that does not parse matches no entry.
            lContient.Text = "(";
            lRafraichir.PerformClick();
            Assert.Empty(Messages());
        }

        [Fact]
        public void RealTimeOffHoldsEntriesAndMergesThemWhenOnAgain()
        {
            CheckBox lTempsReel = Champ<CheckBox>("ckbTempsReel");
            Ajouter(LogLevel.Info, "avant");
            // While real time is off, new entries are held back instead of being shown.
            lTempsReel.Checked = false;
            Ajouter(LogLevel.Info, "pendant");
            Assert.Equal(new[] { "avant" }, Messages());

            lTempsReel.Checked = true;
            Assert.Equal(new[] { "avant", "pendant" }, Messages());
        }

        [Fact]
        public void SilencingARowForOneHourHidesItsAlertUntilActiver()
        {
            Champ<CheckBox>("CheckAlerter").Checked = true;
            Ajouter(LogLevel.Error, "panne");
            // Picks the duration in the combo cell, then clicks the button cell of the same row.
            Grille.Rows[0].Cells["ColumnDesactCb"].Value = "1 heure";
            Cliquer(0, "ColumnDesactBt");

            // The key is "logger : message", and the value is the end time stored as text.
            string lFin = Settings.Default.DesactLog["Tests : panne"];
            // A one-minute margin on each side absorbs the time the test takes to run.
            Assert.InRange(DateTime.Parse(lFin), DateTime.Now.AddMinutes(59), DateTime.Now.AddMinutes(61));
            Assert.Equal("Activer", Grille.Rows[0].Cells["ColumnDesactBt"].Value);

            // Hidden, the window does not come back for the silenced message, but does for another.
            pDialog.Visible = false;
            // With CheckAlerter on, a new error normally shows the hidden window; the silenced
            // message does not.
            Ajouter(LogLevel.Error, "panne");
            Assert.False(pDialog.Visible);
            Ajouter(LogLevel.Error, "autre panne");
            Assert.True(pDialog.Visible);

            // The same button now reads Activer, and clicking it again removes the silence.
            Cliquer(0, "ColumnDesactBt");
            Assert.Null(Settings.Default.DesactLog["Tests : panne"]);
            Assert.Equal("Désactiver", Grille.Rows[0].Cells["ColumnDesactBt"].Value);
        }

        [Fact]
        public void EffacerClearsShownAndHeldEntries()
        {
            Ajouter(LogLevel.Info, "visible");
            CheckBox lTempsReel = Champ<CheckBox>("ckbTempsReel");
            lTempsReel.Checked = false;
            Ajouter(LogLevel.Info, "en attente");

            // Clears both the shown rows and the held ones, so turning real time back on brings
            // nothing back.
            Champ<SimpleButton>("ButtonClean").PerformClick();
            lTempsReel.Checked = true;
            Assert.Empty(Messages());
        }

        [Fact]
        public void LoggerMenuItemLoadsItsTraceFileWithArchivesWhenToggled()
        {
            Directory.CreateDirectory(pDossier);
            string lArchive = Path.Combine(pDossier, "Trace_01_03_2020_10_00_00.txt");
            // In the archive line, Authentic.Logging is the application name, Warn the level and
            // Tests the logger, so the Tests menu includes it.
            File.WriteAllText(lArchive, "01/03/2020 10:00:00 0000-PID:  123-Authentic.Logging-Warn-Tests-archive\n");
            // Goes to the trace file, whereas Ajouter only feeds the window.
            pLogger.Info("du fichier");
            Ajouter(LogLevel.Info, "en memoire");

            BarManager lManager = Champ<BarManager>("BarManager1");
            BarItem lMenuLogger = lManager.Items.First(i => i.Caption == "Tests");
            // The menu item replaces the rows with the current trace file only, so the in-memory
            // "en memoire" row disappears.
            lMenuLogger.PerformClick();
            Assert.Equal(new[] { "du fichier" }, Messages());

            // With the full-log switch on, archives are loaded before the current file.
            Champ<BarToggleSwitchItem>("BarToggleSwitchLogComplet").PerformClick();
            lMenuLogger.PerformClick();
            Assert.Equal(new[] { "archive", "du fichier" }, Messages());
        }

        [Fact]
        public void FiltreEnCoursRoundTripsAndIsSavedOnClose()
        {
            // Setting a filter checks ckbFiltrer and selects Warn, which is index 2.
            pDialog.FiltreEnCours = new LogAnalysisDialog.Filtre("Mon filtre") { Niveau = LogLevel.Warn };
            Assert.True(Champ<CheckBox>("ckbFiltrer").Checked);
            Assert.Equal(2, Champ<ImageComboBoxEdit>("cbNiveau").SelectedIndex);
            Assert.Equal(LogLevel.Warn, pDialog.FiltreEnCours.Niveau);
            // The getter reads the controls back, so changing the combo changes the returned
            // level.
            Champ<ImageComboBoxEdit>("cbNiveau").SelectedIndex = 6;
            Assert.Equal(LogLevel.Off, pDialog.FiltreEnCours.Niveau);
            pDialog.FiltreEnCours = new LogAnalysisDialog.Filtre("Erreurs") { Niveau = LogLevel.Error };

            // Closing saves the filter, which the next window restores.
            pDialog.Close();
            Assert.True(Settings.Default.Filtre);
            Assert.Equal(LogLevel.Error, Settings.Default.NiveauFiltre);
            pDialog.Dispose();
            pDialog = new LogAnalysisDialog(pLogger);
            Assert.Equal(LogLevel.Error, pDialog.FiltreEnCours.Niveau);

            // null unchecks the filter, and the getter then returns null.
            pDialog.FiltreEnCours = null;
            Assert.False(Champ<CheckBox>("ckbFiltrer").Checked);
            Assert.Null(pDialog.FiltreEnCours);
        }
    }
}
