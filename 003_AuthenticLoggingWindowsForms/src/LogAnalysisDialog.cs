/*
 * Collects log entries from one or more loggers into a grid, filters and redraws them, and lets
 * the user silence a repeated alert for a set time. Entries arrive through AddLog, which moves to
 * the UI thread and checks the per-message silence table in Settings.Default.DesactLog. It then
 * either shows the entry through FiltrerLog and ShowLog, or holds it in _hiddenLogs while
 * real-time display is off. Every full redraw goes through checkFiltreAndShow, which rebuilds the
 * grid from _logs with or without the filter. Filter state, window location and the silence table
 * live in Settings.Default: InitDialog restores them after InitializeComponent, and the closing
 * handlers write them back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Collections.Specialized;
using System.Diagnostics;
using DevExpress.XtraBars;
using Authentic.Utile;
using Common.Logging;

namespace Authentic.Logging.Windows.Forms
{
    public class LogAnalysisDialog : Form
    {
        /// <summary>
        /// Wraps a single logger in the list so that both constructors share InitDialog.
        /// InitializeComponent must run first because InitDialog fills controls that it creates.
        /// </summary>
        public LogAnalysisDialog(AuthenticLogger logger)
        {
            InitializeComponent();
            loggers = new List<AuthenticLogger>();
            loggers.Add(logger);
            InitDialog();
        }

        /// <summary>
        /// Copies the sequence, so later changes to the caller's collection do not alter the menu
        /// or the Id lookup.
        /// </summary>
        public LogAnalysisDialog(IEnumerable<AuthenticLogger> listeLoggers)
        {
            InitializeComponent();
            loggers = new List<AuthenticLogger>(listeLoggers);
            InitDialog();
        }

        /// <summary>
        /// Fills the level combo, builds one menu button per logger, restores the window position
        /// and applies the saved filter settings.
        /// </summary>
        private void InitDialog()
        {
            // Initialiser la biliste de niveau de filtre
            this.cbNiveau.Properties.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Fatal", 3));
            // The second argument is an index into ImageCollection1 that matches the icon ShowLog
            // draws for that level. Error uses 0, the same high-priority image as in the grid, and
            // Fatal above uses 3, the error annotation.
            this.cbNiveau.Properties.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Error", 0));
            this.cbNiveau.Properties.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Warn", 6));
            this.cbNiveau.Properties.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Info", 16));
            this.cbNiveau.Properties.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Debug", 7));
            this.cbNiveau.Properties.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Trace", 15));
            // Tout has no image. Its position, 6, is the one FiltrerLog treats as no level
            // restriction and FiltreEnCours maps to LogLevel.Off, so the order of these Add calls
            // must stay in step with both switches.
            this.cbNiveau.Properties.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Tout"));
            this.cbNiveau.Properties.SmallImages = this.ImageCollection1;

            foreach (AuthenticLogger logger in loggers)
            {
                var button = new DevExpress.XtraBars.BarButtonItem();
                button.Caption = logger.Name;
                // Ids start at 1 so that BarManager1_ItemClick can map Id - 1 back to the position
                // in loggers. For example, the second logger gets FindIndex 1 and Id 2.
                button.Id = loggers.FindIndex(log => logger.Equals(log)) + 1;
                button.Name = logger.NomFichierTrace;                
                button.AllowRightClickInMenu = false;
                
                this.BarManager1.Items.Add(button);
                // Keeps MaxItemId one past the highest Id assigned so far.
                this.BarManager1.MaxItemId = button.Id + 1;
                this.PopupMenu1.LinksPersistInfo.Add(new DevExpress.XtraBars.LinkPersistInfo(button));
            }

            // Manual placement is needed so that the Location set below is used instead of the
            // system default position.
            this.StartPosition = FormStartPosition.Manual;
            DateApres.CustomFormat = "dd/MM/yyyy HH:mm";
            DateAvant.CustomFormat = "dd/MM/yyyy HH:mm";

            // A saved point that no longer lies on any attached screen, for example after a
            // monitor is removed, falls back to the top-left corner.
            bool validLocation = false;
            foreach (Screen screen in Screen.AllScreens)
            {

                if (screen.Bounds.Contains(Settings.Default.LogAnalysisDialogLocation))
                {
                    validLocation = true;
                    break;
                }

            }

            if (validLocation)
                Location = Settings.Default.LogAnalysisDialogLocation;
            else
                Location = new System.Drawing.Point(0, 0);
            AutoPopOnLog = Settings.Default.AutoPopOnLog;
            // Changing Checked can raise ckbFiltrer_CheckedChanged, which redraws the still empty
            // grid. Assigning FiltreEnCours afterwards selects the saved level in cbNiveau.
            ckbFiltrer.Checked = Settings.Default.Filtre;
            _filtreDefaut.Niveau = Settings.Default.NiveauFiltre;
            if (ckbFiltrer.Checked)
                FiltreEnCours = _filtreDefaut;
        }

        NotifyIcon notifyIcon = new NotifyIcon();

        /// <summary>
        /// The initial true is replaced by the saved setting in InitDialog.
        /// </summary>
        public bool AutoPopOnLog { get; set; } = true;

        /// <summary>
        /// Grid row count after the last ShowLog; OnShown reads it.
        /// </summary>
        private int _logFiltreCount = 0;
        /// <summary>
        /// _logs holds every entry received while real-time display was on and is the source for
        /// each redraw. _hiddenLogs buffers entries received while it was off, until ckbTempsReel
        /// is checked again.
        /// </summary>
        private List<AuthenticLogger.Log> _logs = new List<AuthenticLogger.Log>();
        private List<AuthenticLogger.Log> _hiddenLogs = new List<AuthenticLogger.Log>();

        /// <summary>
        /// Every filter passed to the FiltreEnCours setter, without duplicates. _filtreDefaut
        /// carries the saved level and becomes the current filter when none is set.
        /// </summary>
        private List<Filtre> _filtres = new List<Filtre>();
        private Filtre _filtreDefaut = new Filtre("Default");
        private Filtre _filtre;
        /// <summary>
        /// One instance is reused for every ButtonReactivate click.
        /// </summary>
        private LogReactivateAlertPopup popupActiver = new LogReactivateAlertPopup();

        #region Dialogues

        /// <summary>
        /// A logger's position in this list is its menu button Id minus one.
        /// </summary>
        private List<AuthenticLogger> loggers { get; set; }

        #endregion

        #region Methodes de la fenetre

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // With auto-pop on, the form hides as soon as it is first shown, because Visible is
            // true at this point. It comes back when AddLog raises an alert or when the tray icon
            // opens it.
            if (AutoPopOnLog)
            {
                if (Visible || _logFiltreCount <= 0)
                    Visible = false;
            }

        }

        [System.Runtime.InteropServices.DllImport("user32")]
        private static extern int SetForegroundWindow(int hwnd);

        /// <summary>
        /// Passes this form's window handle to the Win32 call declared above. Reading Handle
        /// creates the window if it does not exist yet.
        /// </summary>
        public long SetForegroundWindow()
        {
            return SetForegroundWindow(this.Handle.ToInt32());
        }
        #endregion

        #region API d'exposition

        /// <summary>
        /// Rejects a logger whose Name equals one already held (ordinal, case-sensitive comparison)
        /// and returns false; otherwise appends it and returns true.
        /// </summary>
        public bool AddLogger(AuthenticLogger logger)
        {
            foreach (AuthenticLogger log in loggers)
            {
                if (log.Name.Equals(logger.Name))
                    return false;
            }

            loggers.Add(logger);
            return true;
        }

        /// <summary>
        /// Same shape as AddLog, so Invoke can call AddLog again on the UI thread.
        /// </summary>
        delegate bool LogHandler(AuthenticLogger.Log log);

        public bool AddLog(AuthenticLogger.Log log)
        {
            // Calls from other threads rerun AddLog on the UI thread and wait for its result. That
            // call already registers the source name, so the loop below normally finds it and
            // returns res. The lock keeps it from reading the list while the UI thread adds to it.
            if (this.InvokeRequired)
            {
                var res = (bool)this.Invoke(new LogHandler(AddLog), new object[] { log });

                lock (this.CheckedId.Properties.Items)
                {
                    foreach (DevExpress.XtraEditors.Controls.CheckedListBoxItem item in this.CheckedId.Properties.Items)
                    {
                        if (item.Value.ToString() == log.LoggerName)
                            return res;
                    }

                    this.CheckedId.Properties.Items.Add(new DevExpress.XtraEditors.Controls.CheckedListBoxItem(log.LoggerName));
                    this.CheckedId.Properties.DropDownRows = this.CheckedId.Properties.Items.Count + 1;
                }

                return res;
            }

            // Silence entries are keyed by source and message joined with " : ", and the value is
            // the end time as text.
            string logDesactivee = log.LoggerName + " : " + log.Message;
            bool showNotif = true;
            // Example: silenced at 10:00 for one hour, the stored end is 11:00. An entry at 10:30
            // keeps showNotif false. An entry at 11:05 removes the expired key and may alert
            // again.
            if (!Settings.Default.DesactLog.IsNullOrEmpty())
            {
                if (!Settings.Default.DesactLog[logDesactivee].IsNullOrEmpty())
                {
                    if (Settings.Default.DesactLog[logDesactivee].HasValue<string>())
                    {
                        if (DateTime.Parse(Settings.Default.DesactLog[logDesactivee]).CompareTo(DateTime.Now) <= 0)
                            Settings.Default.DesactLog.Remove(logDesactivee);
                        else
                            showNotif = false;
                    }
                }
            }

            // Only entries received in real-time mode go into _logs, so they are the only ones
            // later redraws and filters can see.
            if (ckbTempsReel.Checked)
            {
                _logs.Add(log);
                if (ckbFiltrer.Checked)
                {
                    if (FiltrerLog(log))
                    {
                        ShowLog(log);
                        // The non-short-circuit & still needs all three conditions: alerting on,
                        // form hidden and message not silenced. A silenced entry is still added to
                        // the grid.
                        if (CheckAlerter.Checked & !Visible & showNotif)
                            Visible = true;
                    }
                }
                else
                {
                    ShowLog(log);
                    if (CheckAlerter.Checked & !Visible & showNotif)
                        Visible = true;
                }
            }
            else
            {
                // Held back without touching the grid; ckbTempsReel_CheckedChanged merges these
                // into _logs.
                _hiddenLogs.Add(log);
            }

            // Adds each new source name once to the checked source list used by the filter.
            // DropDownRows is kept one above the item count so every name fits without scrolling.
            lock (this.CheckedId.Properties.Items)
            {
                foreach (DevExpress.XtraEditors.Controls.CheckedListBoxItem item in this.CheckedId.Properties.Items)
                {
                    if (item.Value.ToString() == log.LoggerName)
                        return true;
                }

                this.CheckedId.Properties.Items.Add(new DevExpress.XtraEditors.Controls.CheckedListBoxItem(log.LoggerName));
                this.CheckedId.Properties.DropDownRows = this.CheckedId.Properties.Items.Count + 1;
            }

            return true;
        }
        #endregion

        #region Affichage

        /// <summary>
        /// Appends one grid row for the entry and marks it as silenced when its alert is currently
        /// disabled.
        /// </summary>
        private bool ShowLog(AuthenticLogger.Log log)
        {
            // The six values fill the first six columns in order. Index 5 stays null, leaving the
            // duration combo empty, and the button shows the column text Désactiver.
            object[] row = new object[6];
            switch (log.Level)
            {
                case LogLevel.Fatal:
                    row[0] = Authentic.Logging.Windows.Forms.Resources.Resources._109_AllAnnotations_Error_32x32_72;
                    break;
                case LogLevel.Error:
                    row[0] = Authentic.Logging.Windows.Forms.Resources.Resources._009_HighPriority_32x32_72;
                    break;
                case LogLevel.Warn:
                    row[0] = Authentic.Logging.Windows.Forms.Resources.Resources._109_AllAnnotations_Warning_32x32_72;
                    break;
                case LogLevel.Info:
                    row[0] = Authentic.Logging.Windows.Forms.Resources.Resources.Task_Inspector_Suggestion;
                    break;
                case LogLevel.Debug:
                    row[0] = Authentic.Logging.Windows.Forms.Resources.Resources._112_RightArrowLong_Green_32x32_72;
                    break;
                case LogLevel.Trace:
                    row[0] = Authentic.Logging.Windows.Forms.Resources.Resources.search;
                    break;
                // Levels not listed, such as Off, leave the icon cell empty.
                default:
                    break;
            }
            row[1] = log.Level.ToString();
            row[2] = log.Timestamp.ToString();
            row[3] = log.LoggerName;
            row[4] = log.Message;
           
            var index = DataGridView1.Rows.Add(row);
            var rowItem = DataGridView1.Rows[index];
            // The Tag keeps the entry itself for the detail popup on double-click.
            rowItem.Tag = log;
            _logFiltreCount = DataGridView1.Rows.Count;

            // Same expiry check as AddLog: an expired key is removed here too, so a redraw cleans
            // up stale entries.
            string logDesactive = log.LoggerName + " : " + log.Message;
            if (!Settings.Default.DesactLog.IsNullOrEmpty())
            {
                if (!Settings.Default.DesactLog[logDesactive].IsNullOrEmpty())
                {
                    if (Settings.Default.DesactLog[logDesactive].HasValue<string>())
                    {
                        DateTime endTime = DateTime.Parse(Settings.Default.DesactLog[logDesactive]);
                        if (endTime.CompareTo(DateTime.Now) <= 0)
                            Settings.Default.DesactLog.Remove(logDesactive);
                        else
                        {
                            // A button cell valued Activer is what DataGridView1_CellClick tests
                            // to take the reactivate branch. The text cell shows the end time in
                            // place of the duration picker.
                            var bouton = new DataGridViewButtonCell();
                            bouton.Value = "Activer";
                            // RemoveAt and Insert, since under Mono the cell indexer's setter inserts
                            // the cell instead of replacing the column's cell.
                            rowItem.Cells.RemoveAt(DataGridView1.Columns["ColumnDesactBt"].Index);
                            rowItem.Cells.Insert(DataGridView1.Columns["ColumnDesactBt"].Index, bouton);
                            var combo = new DataGridViewTextBoxCell();
                            combo.Value = endTime.ToString();
                            rowItem.Cells.RemoveAt(DataGridView1.Columns["ColumnDesactCb"].Index);
                            rowItem.Cells.Insert(DataGridView1.Columns["ColumnDesactCb"].Index, combo);
                        }
                    }
                }
            }
                
            return true;
        }

        /// <summary>
        /// Enabling the filter group and redrawing keep the grid in step with the checkbox in both
        /// directions.
        /// </summary>
        private void ckbFiltrer_CheckedChanged(object sender, EventArgs e)
        {
            gcFiltrer.Enabled = ckbFiltrer.Checked;
            checkFiltreAndShow();
        }

        /// <summary>
        /// Rebuilds the grid from every entry in _logs, with layout suspended so rows are not laid
        /// out one by one.
        /// </summary>
        private void ShowLogs()
        {
            DataGridView1.SuspendLayout();
            DataGridView1.Rows.Clear();
            foreach (AuthenticLogger.Log log in _logs)
                ShowLog(log);
            DataGridView1.ResumeLayout();
        }

        /// <summary>
        /// Same rebuild as ShowLogs, but keeps only entries that pass FiltrerLog.
        /// </summary>
        private int FiltrerLogs()
        {
            int count = 0;
            DataGridView1.SuspendLayout();
            DataGridView1.Rows.Clear();
            foreach (AuthenticLogger.Log log in _logs)
            {
                if (FiltrerLog(log))
                    ShowLog(log);
            }
            DataGridView1.ResumeLayout();
            return count;
        }

        /// <summary>
        /// Each active criterion can only turn result from true to false, so an entry passes only
        /// when it meets all of them.
        /// </summary>
        private bool FiltrerLog(AuthenticLogger.Log log)
        {
            bool result = true;

            // Indexes follow the Add order in InitDialog; index 6, Tout, falls to the default and
            // lets every level through.
            if (result && cbNiveau.SelectedIndex > -1)
            {
                switch (cbNiveau.SelectedIndex)
                {
                    case 0:
                        result = log.Level.Equals(LogLevel.Fatal);
                        break;
                    case 1:
                        result = log.Level.Equals(LogLevel.Error);
                        break;
                    case 2:
                        result = log.Level.Equals(LogLevel.Warn);
                        break;
                    case 3:
                        result = log.Level.Equals(LogLevel.Info);
                        break;
                    case 4:
                        result = log.Level.Equals(LogLevel.Debug);
                        break;
                    case 5:
                        result = log.Level.Equals(LogLevel.Trace);
                        break;
                    default:
                        result = true;
                        break;
                }
            }

            // DateAvant is the upper bound and DateApres the lower, and both are exclusive. With
            // DateApres at 10:00 and DateAvant at 12:00, an entry at 11:30 passes, while entries
            // at exactly 10:00 or 12:00 fail. A bound is skipped only when its picker holds a
            // zero-tick value.
            if (DateAvant.Value != DateTime.MinValue)
            {
                if (log.Timestamp.CompareTo(DateAvant.Value) >= 0)
                    result = false;
            }
            if (DateApres.Value != DateTime.MinValue)
            {
                if (log.Timestamp.CompareTo(DateApres.Value) <= 0)
                    result = false;
            }

            // When no source is checked, every source passes. Otherwise LoggerName must be among
            // the checked values.
            if (!this.CheckedId.Properties.Items.GetCheckedValues().IsNullOrEmpty())
            {
                if (!this.CheckedId.Properties.Items.GetCheckedValues().Contains(log.LoggerName))
                    result = false;
            }

            if (!TbContient.Text.IsNullOrEmpty())
            {
                if (RadioRegex.Checked)
                {
                    // A new Regex is built for every entry tested, and Match succeeds on a hit
                    // anywhere in the message. A pattern that does not parse matches no entry.
                    try
                    {
                        Regex r = new Regex(TbContient.Text);
                        if (!r.Match(log.Message).Success)
                            result = false;
                    }
                    catch (ArgumentException)
                    {
                        result = false;
                    }
                }
                else
                {
                    // String.Contains compares ordinally, so this mode is case-sensitive.
                    if (!log.Message.Contains(TbContient.Text))
                        result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Reads and writes the filter as a Filtre object, in sync with ckbFiltrer and cbNiveau.
        /// </summary>
        public Filtre FiltreEnCours
        {
            get
            {
                // The getter writes the combo selection into the current filter, which is
                // _filtreDefaut itself when none was set. With no selection or Tout, the level
                // becomes Off. With filtering off, it clears _filtre and returns null.
                if (ckbFiltrer.Checked)
                {
                    if (_filtre == null)
                        _filtre = _filtreDefaut;
                    if (cbNiveau.SelectedIndex > -1)
                    {
                        switch (cbNiveau.SelectedIndex)
                        {
                            case 0:
                                _filtre.Niveau = LogLevel.Fatal;
                                break;
                            case 1:
                                _filtre.Niveau = LogLevel.Error;
                                break;
                            case 2:
                                _filtre.Niveau = LogLevel.Warn;
                                break;
                            case 3:
                                _filtre.Niveau = LogLevel.Info;
                                break;
                            case 4:
                                _filtre.Niveau = LogLevel.Debug;
                                break;
                            case 5:
                                _filtre.Niveau = LogLevel.Trace;
                                break;
                            case 6:
                                _filtre.Niveau = LogLevel.Off;
                                break;
                            default:
                                break;
                        }
                    }
                    else
                        _filtre.Niveau = LogLevel.Off;
                }
                else
                    _filtre = null;
                
                return _filtre;
            }

            set
            {
                // A non-null filter is recorded in _filtres, turns filtering on and selects its
                // level. Null turns filtering off.
                _filtre = value;
                if (_filtre != null)
                {
                    if (!_filtres.Contains(value))
                        _filtres.Add(value);
                    ckbFiltrer.Checked = true;
                    switch (_filtre.Niveau)
                    {
                        case LogLevel.Off:
                            cbNiveau.SelectedIndex = 6;
                            break;
                        case LogLevel.Fatal:
                            cbNiveau.SelectedIndex = 0;
                            break;
                        case LogLevel.Error:
                            cbNiveau.SelectedIndex = 1;
                            break;
                        case LogLevel.Warn:
                            cbNiveau.SelectedIndex = 2;
                            break;
                        case LogLevel.Info:
                            cbNiveau.SelectedIndex = 3;
                            break;
                        case LogLevel.Debug:
                            cbNiveau.SelectedIndex = 4;
                            break;
                        case LogLevel.Trace:
                            cbNiveau.SelectedIndex = 5;
                            break;
                        default:
                            // Levels without their own entry select Tout.
                            cbNiveau.SelectedIndex = 6;
                            break;
                    }
                }
                else
                    ckbFiltrer.Checked = false;
            }
        }

        /// <summary>
        /// Serializable holder for a filter: a name fixed at construction and a log level.
        /// </summary>
        [Serializable]
        public class Filtre
        {
            private LogLevel _niveau;

            public Filtre(string _nom)
            {
                Nom = _nom;
            }

            public string Nom { get; private set; }

            public LogLevel Niveau
            {
                get
                {
                    return _niveau;
                }
                set
                {
                    _niveau = value;
                }
            }
        }

        #endregion

        #region Evenements de la DataGridView

        /// <summary>
        /// Persists whether filtering is on, the level (Off when there is no filter) and the window
        /// location.
        /// </summary>
        private void LogAnalysisDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            Settings.Default.Filtre = ckbFiltrer.Checked;
            if (FiltreEnCours != null)
                Settings.Default.NiveauFiltre = FiltreEnCours.Niveau;
            else
                Settings.Default.NiveauFiltre = LogLevel.Off;
            Settings.Default.LogAnalysisDialogLocation = Location;
            Settings.Default.Save();
            Settings.Default.Save();

        }

        /// <summary>
        /// Header clicks arrive with row index -1 and are ignored. The entry comes from the Tag set
        /// in ShowLog and opens in a modal detail popup owned by this form.
        /// </summary>
        private void DataGridView1_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex < 0)
                return;
            DataGridViewRow selectedRow = DataGridView1.Rows[e.RowIndex];
            AuthenticLogger.Log info = (AuthenticLogger.Log)selectedRow.Tag;
            using (LogInfoPopup popup = new LogInfoPopup(info))
                popup.ShowDialog(this);
        }

        #endregion

        #region Autres evenements

        /// <summary>
        /// Reapplies the current filter, or redraws everything, to pick up changes made in the
        /// filter controls.
        /// </summary>
        private void btRafraichir_Click(object sender, EventArgs e)
        {
            checkFiltreAndShow();
        }


        /// <summary>
        /// Merges held entries in arrival order and redraws. Unchecking does nothing at once; new
        /// entries simply start going to _hiddenLogs.
        /// </summary>
        private void ckbTempsReel_CheckedChanged(object sender, EventArgs e)
        {
            if (ckbTempsReel.Checked)
            {
                foreach (AuthenticLogger.Log log in _hiddenLogs)
                    _logs.Add(log);
                _hiddenLogs.Clear();
                checkFiltreAndShow();
            }
        }
        private void OuvrirToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Both the tray menu and a double-click on the tray icon bring the hidden form back.
            if (!Visible)
                Visible = true;
        }
        private void NotifyIcon1_DoubleClick(object sender, EventArgs e)
        {
            if (!Visible)
                Visible = true;
        }

        #endregion

        /// <summary>
        /// Handles the silence button column. The key is rebuilt from the Identifiant and Message
        /// cells, matching the key AddLog and ShowLog use.
        /// </summary>
        private void DataGridView1_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
                return;
            if (e.ColumnIndex.Equals(this.DataGridView1.Columns["ColumnDesactBt"].Index))
            {
                DataGridViewRow selectedRow = DataGridView1.Rows[e.RowIndex];
                string logDesactivee = selectedRow.Cells["Identifiant"].Value.ToString() + " : " + selectedRow.Cells["Message"].Value.ToString();

                // Nothing happens until a duration is picked in the combo cell.
                if (selectedRow.Cells["ColumnDesactBt"].Value.Equals("Désactiver"))
                {
                    if (selectedRow.Cells["ColumnDesactCb"].Value != null)
                    {
                        DateTime enddate = DateTime.Now;
                        // Any text other than the three designer choices leaves the end time at
                        // now, so the entry is already expired.
                        switch (selectedRow.Cells["ColumnDesactCb"].Value.ToString())
                        {
                            case "1 heure":
                                enddate = enddate.AddHours(1);
                                break;
                            case "24 heures":
                                enddate = enddate.AddDays(1);
                                break;
                            case "7 jours":
                                enddate = enddate.AddDays(7);
                                break;
                        }
                        // The table is created on first use.
                        if (Settings.Default.DesactLog == null)
                            Settings.Default.DesactLog = new StringDictionary();
                        // StringDictionary keys are case-insensitive, so messages that differ only
                        // in case share one entry. Add throws ArgumentException if the key already
                        // exists.
                        Settings.Default.DesactLog.Add(logDesactivee, enddate.ToString());
                        checkFiltreAndShow();
                    }
                }
                else if (selectedRow.Cells["ColumnDesactBt"].Value.Equals("Activer"))
                {
                    // Removing the key re-enables alerts at once, and the redraw restores the
                    // Désactiver button.
                    Settings.Default.DesactLog.Remove(logDesactivee);
                    checkFiltreAndShow();
                }
            }
        }

        private void ButtonClean_Click(object sender, EventArgs e)
        {
            // Clears both lists, so the held entries are lost too, then redraws an empty grid.
            _logs.Clear();
            _hiddenLogs.Clear();
            ShowLogs();
        }

        private void ButtonReactivate_Click(object sender, EventArgs e)
        {   
            // Opens the shared popup modally, then redraws so each row shows its current silence
            // state.
            popupActiver.ShowDialog();
            checkFiltreAndShow();
        }

        /// <summary>
        /// The single redraw entry point that respects the Filtrer checkbox.
        /// </summary>
        private void checkFiltreAndShow()
        {
            if (ckbFiltrer.Checked)
                FiltrerLogs();
            else
                ShowLogs();
        }

        private void LogAnalysisDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Saving here keeps silence changes made during the session, and the filter and
            // location too, as the adapters' window cancels its closing and only hides.
            LogAnalysisDialog_FormClosed(sender, null);
        }

        /// <summary>
        /// Fires for every bar item. Only Ids from 1 to loggers.Count belong to the logger buttons
        /// built in InitDialog.
        /// </summary>
        private void BarManager1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (e.Item.Id <= loggers.Count && e.Item.Id > 0)
            {
                var logger = loggers[e.Item.Id - 1];
                DataGridView1.Rows.Clear();
                // Passes the archived-logs toggle state to ReadTraceFile.
                List<AuthenticLogger.Log> list = new List<AuthenticLogger.Log>(logger.ReadTraceFile(BarToggleSwitchLogComplet.Checked));
                _logs.Clear();
                _hiddenLogs.Clear();
                // Each entry goes through AddLog, so real-time mode, filtering, silencing and
                // alerting apply just as they do for live entries.
                foreach (var log in list)
                    AddLog(log);
            }
        }

        #region Composants

        /// <summary>
        /// The container owns the non-control components, which Dispose releases.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.SplitContainer SplitContainer1;
        private System.Windows.Forms.CheckBox ckbTempsReel;
        private System.Windows.Forms.DataGridView DataGridView1;
        private System.Windows.Forms.CheckBox ckbFiltrer;
        private DevExpress.XtraEditors.ImageComboBoxEdit cbNiveau;
        private DevExpress.Utils.ImageCollection ImageCollection1;
        private DevExpress.XtraEditors.GroupControl gcFiltrer;
        private DevExpress.XtraEditors.LabelControl LabelControl1;
        private DevExpress.XtraEditors.SimpleButton btRafraichir;
        private DevExpress.XtraEditors.LabelControl LabelControl2;
        private DevExpress.XtraScheduler.DateNavigator DateNavigator1;
        private DevExpress.XtraScheduler.SchedulerStorage SchedulerStorage1;
        private DevExpress.XtraEditors.LabelControl LabelControl3;
        private DevExpress.XtraEditors.CheckedComboBoxEdit CheckedId;
        private DevExpress.XtraEditors.LabelControl LabelControl4;
        private System.Windows.Forms.TextBox TbContient;
        private System.Windows.Forms.RadioButton RadioRegex;
        private System.Windows.Forms.RadioButton RadioContient;
        private System.Windows.Forms.NotifyIcon NotifyIcon1;
        private System.Windows.Forms.ContextMenuStrip ContextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem OuvrirToolStripMenuItem;
        private System.Windows.Forms.CheckBox CheckAlerter;
        private System.Windows.Forms.DateTimePicker DateApres;
        private System.Windows.Forms.DateTimePicker DateAvant;
        /// <summary>
        /// The grid columns, in this order, receive the row array ShowLog builds. Their names are
        /// also looked up as strings in ShowLog and DataGridView1_CellClick.
        /// </summary>
        private System.Windows.Forms.DataGridViewImageColumn IconeNiveau;
        private System.Windows.Forms.DataGridViewTextBoxColumn Niveau;
        private System.Windows.Forms.DataGridViewTextBoxColumn Timestamp;
        private System.Windows.Forms.DataGridViewTextBoxColumn Identifiant;
        private System.Windows.Forms.DataGridViewTextBoxColumn Message;
        private System.Windows.Forms.DataGridViewComboBoxColumn ColumnDesactCb;
        private System.Windows.Forms.DataGridViewButtonColumn ColumnDesactBt;
        private DevExpress.XtraEditors.SimpleButton ButtonClean;
        private DevExpress.XtraEditors.SimpleButton ButtonReactivate;
        private DevExpress.XtraEditors.DropDownButton DropDownButton1;
        private DevExpress.XtraBars.PopupMenu PopupMenu1;
        private DevExpress.XtraBars.BarManager BarManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarButtonItem BarButtonItem1;
        private DevExpress.XtraBars.BarCheckItem BarCheckItem1;
        private DevExpress.XtraBars.BarToggleSwitchItem BarToggleSwitchLogComplet;
        private DevExpress.XtraBars.BarCheckItem BarCheckItem2;

        /// <summary>
        /// Releases the container's components, and the finally block still runs the base Dispose
        /// if that throws.
        /// </summary>
        [DebuggerNonUserCode]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components != null)
                    components.Dispose();
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Builds the controls. Several designer values feed the logic above: the date pickers
        /// start at wide bounds, so the date filter initially passes everything between them.
        /// gcFiltrer starts disabled, and real-time display starts checked. The combo duration
        /// texts and the Désactiver button text must match the strings tested in
        /// DataGridView1_CellClick.
        /// </summary>
        [DebuggerStepThrough]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LogAnalysisDialog));
            this.SplitContainer1 = new System.Windows.Forms.SplitContainer();
            this.DropDownButton1 = new DevExpress.XtraEditors.DropDownButton();
            this.PopupMenu1 = new DevExpress.XtraBars.PopupMenu(this.components);
            this.BarToggleSwitchLogComplet = new DevExpress.XtraBars.BarToggleSwitchItem();
            this.BarManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.BarButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.BarCheckItem1 = new DevExpress.XtraBars.BarCheckItem();
            this.BarCheckItem2 = new DevExpress.XtraBars.BarCheckItem();
            this.ButtonReactivate = new DevExpress.XtraEditors.SimpleButton();
            this.ButtonClean = new DevExpress.XtraEditors.SimpleButton();
            this.CheckAlerter = new System.Windows.Forms.CheckBox();
            this.btRafraichir = new DevExpress.XtraEditors.SimpleButton();
            this.ckbFiltrer = new System.Windows.Forms.CheckBox();
            this.gcFiltrer = new DevExpress.XtraEditors.GroupControl();
            this.DateAvant = new System.Windows.Forms.DateTimePicker();
            this.DateApres = new System.Windows.Forms.DateTimePicker();
            this.RadioRegex = new System.Windows.Forms.RadioButton();
            this.RadioContient = new System.Windows.Forms.RadioButton();
            this.TbContient = new System.Windows.Forms.TextBox();
            this.CheckedId = new DevExpress.XtraEditors.CheckedComboBoxEdit();
            this.LabelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.LabelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.LabelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.LabelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.cbNiveau = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.ImageCollection1 = new DevExpress.Utils.ImageCollection(this.components);
            this.ckbTempsReel = new System.Windows.Forms.CheckBox();
            this.DataGridView1 = new System.Windows.Forms.DataGridView();
            this.IconeNiveau = new System.Windows.Forms.DataGridViewImageColumn();
            this.Niveau = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Timestamp = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Identifiant = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Message = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnDesactCb = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.ColumnDesactBt = new System.Windows.Forms.DataGridViewButtonColumn();
            this.SchedulerStorage1 = new DevExpress.XtraScheduler.SchedulerStorage(this.components);
            this.NotifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.ContextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.OuvrirToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.SplitContainer1)).BeginInit();
            this.SplitContainer1.Panel1.SuspendLayout();
            this.SplitContainer1.Panel2.SuspendLayout();
            this.SplitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PopupMenu1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BarManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gcFiltrer)).BeginInit();
            this.gcFiltrer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CheckedId.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbNiveau.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ImageCollection1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DataGridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SchedulerStorage1)).BeginInit();
            this.ContextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // SplitContainer1
            // 
            this.SplitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SplitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.SplitContainer1.Location = new System.Drawing.Point(0, 0);
            this.SplitContainer1.Name = "SplitContainer1";
            this.SplitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.SplitContainer1.Panel1.Controls.Add(this.DropDownButton1);
            this.SplitContainer1.Panel1.Controls.Add(this.ButtonReactivate);
            this.SplitContainer1.Panel1.Controls.Add(this.ButtonClean);
            this.SplitContainer1.Panel1.Controls.Add(this.CheckAlerter);
            this.SplitContainer1.Panel1.Controls.Add(this.btRafraichir);
            this.SplitContainer1.Panel1.Controls.Add(this.ckbFiltrer);
            this.SplitContainer1.Panel1.Controls.Add(this.gcFiltrer);
            this.SplitContainer1.Panel1.Controls.Add(this.ckbTempsReel);
            this.SplitContainer1.Panel2.Controls.Add(this.DataGridView1);
            this.SplitContainer1.Size = new System.Drawing.Size(1030, 605);
            this.SplitContainer1.SplitterDistance = 138;
            this.SplitContainer1.TabIndex = 0;
            // 
            // DropDownButton1
            // 
            this.DropDownButton1.DropDownArrowStyle = DevExpress.XtraEditors.DropDownArrowStyle.Hide;
            this.DropDownButton1.DropDownControl = this.PopupMenu1;
            this.DropDownButton1.Location = new System.Drawing.Point(96, 8);
            this.DropDownButton1.Name = "DropDownButton1";
            this.DropDownButton1.Size = new System.Drawing.Size(193, 23);
            this.DropDownButton1.TabIndex = 9;
            this.DropDownButton1.Text = "Afficher un fichier de log";
            // 
            // PopupMenu1
            // 
            this.PopupMenu1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
                new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.BarToggleSwitchLogComplet, DevExpress.XtraBars.BarItemPaintStyle.Standard)});
            this.PopupMenu1.Manager = this.BarManager1;
            this.PopupMenu1.Name = "PopupMenu1";
            // 
            // BarToggleSwitchLogComplet
            // 
            this.BarToggleSwitchLogComplet.AllowRightClickInMenu = false;
            this.BarToggleSwitchLogComplet.Caption = "Afficher les logs archivés";
            this.BarToggleSwitchLogComplet.Id = 0;
            this.BarToggleSwitchLogComplet.Name = "BarToggleSwitchLogComplet";
            // 
            // BarManager1
            // 
            this.BarManager1.DockControls.Add(this.barDockControlTop);
            this.BarManager1.DockControls.Add(this.barDockControlBottom);
            this.BarManager1.DockControls.Add(this.barDockControlLeft);
            this.BarManager1.DockControls.Add(this.barDockControlRight);
            this.BarManager1.Form = this;
            this.BarManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
                this.BarButtonItem1,
                this.BarToggleSwitchLogComplet,
                this.BarCheckItem1,
                this.BarCheckItem2});
            this.BarManager1.MaxItemId = 4;
            this.BarManager1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarManager1_ItemClick);
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this.BarManager1;
            this.barDockControlTop.Size = new System.Drawing.Size(1030, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 605);
            this.barDockControlBottom.Manager = this.BarManager1;
            this.barDockControlBottom.Size = new System.Drawing.Size(1030, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            this.barDockControlLeft.Manager = this.BarManager1;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 605);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(1030, 0);
            this.barDockControlRight.Manager = this.BarManager1;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 605);
            // 
            // BarButtonItem1
            // 
            this.BarButtonItem1.Caption = "BarButtonItem1";
            this.BarButtonItem1.Id = 0;
            this.BarButtonItem1.Name = "BarButtonItem1";
            // 
            // BarCheckItem1
            // 
            this.BarCheckItem1.Caption = "BarCheckItem1";
            this.BarCheckItem1.Id = 2;
            this.BarCheckItem1.Name = "BarCheckItem1";
            // 
            // BarCheckItem2
            // 
            this.BarCheckItem2.Caption = "BarCheckItem2";
            this.BarCheckItem2.Id = 3;
            this.BarCheckItem2.Name = "BarCheckItem2";
            // 
            // ButtonReactivate
            // 
            this.ButtonReactivate.Location = new System.Drawing.Point(455, 8);
            this.ButtonReactivate.Name = "ButtonReactivate";
            this.ButtonReactivate.Size = new System.Drawing.Size(126, 23);
            this.ButtonReactivate.TabIndex = 8;
            this.ButtonReactivate.Text = "Réactiver des alertes";
            this.ButtonReactivate.Click += new System.EventHandler(this.ButtonReactivate_Click);
            // 
            // ButtonClean
            // 
            this.ButtonClean.Location = new System.Drawing.Point(328, 8);
            this.ButtonClean.Name = "ButtonClean";
            this.ButtonClean.Size = new System.Drawing.Size(104, 23);
            this.ButtonClean.TabIndex = 7;
            this.ButtonClean.Text = "Effacer le tableau";
            this.ButtonClean.Click += new System.EventHandler(this.ButtonClean_Click);
            // 
            // CheckAlerter
            // 
            this.CheckAlerter.AutoSize = true;
            this.CheckAlerter.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CheckAlerter.Location = new System.Drawing.Point(668, 12);
            this.CheckAlerter.Name = "CheckAlerter";
            this.CheckAlerter.Size = new System.Drawing.Size(63, 17);
            this.CheckAlerter.TabIndex = 5;
            this.CheckAlerter.Text = "Alerter";
            this.CheckAlerter.UseVisualStyleBackColor = true;
            // 
            // btRafraichir
            // 
            this.btRafraichir.Location = new System.Drawing.Point(894, 8);
            this.btRafraichir.Name = "btRafraichir";
            this.btRafraichir.Size = new System.Drawing.Size(109, 23);
            this.btRafraichir.TabIndex = 4;
            this.btRafraichir.Text = "Rafraîchir";
            this.btRafraichir.Click += new System.EventHandler(this.btRafraichir_Click);
            // 
            // ckbFiltrer
            // 
            this.ckbFiltrer.AutoSize = true;
            this.ckbFiltrer.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ckbFiltrer.Location = new System.Drawing.Point(12, 12);
            this.ckbFiltrer.Name = "ckbFiltrer";
            this.ckbFiltrer.Size = new System.Drawing.Size(51, 17);
            this.ckbFiltrer.TabIndex = 3;
            this.ckbFiltrer.Text = "Filtrer";
            this.ckbFiltrer.UseVisualStyleBackColor = true;
            this.ckbFiltrer.CheckedChanged += new System.EventHandler(this.ckbFiltrer_CheckedChanged);
            // 
            // gcFiltrer
            // 
            this.gcFiltrer.Controls.Add(this.DateAvant);
            this.gcFiltrer.Controls.Add(this.DateApres);
            this.gcFiltrer.Controls.Add(this.RadioRegex);
            this.gcFiltrer.Controls.Add(this.RadioContient);
            this.gcFiltrer.Controls.Add(this.TbContient);
            this.gcFiltrer.Controls.Add(this.CheckedId);
            this.gcFiltrer.Controls.Add(this.LabelControl4);
            this.gcFiltrer.Controls.Add(this.LabelControl3);
            this.gcFiltrer.Controls.Add(this.LabelControl2);
            this.gcFiltrer.Controls.Add(this.LabelControl1);
            this.gcFiltrer.Controls.Add(this.cbNiveau);
            this.gcFiltrer.Enabled = false;
            this.gcFiltrer.Location = new System.Drawing.Point(3, 35);
            this.gcFiltrer.Name = "gcFiltrer";
            this.gcFiltrer.Size = new System.Drawing.Size(1024, 100);
            this.gcFiltrer.TabIndex = 2;
            this.gcFiltrer.Text = "Filtres";
            // 
            // DateAvant
            // 
            this.DateAvant.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.DateAvant.Location = new System.Drawing.Point(451, 26);
            this.DateAvant.Name = "DateAvant";
            this.DateAvant.Size = new System.Drawing.Size(133, 21);
            this.DateAvant.TabIndex = 15;
            this.DateAvant.Value = new System.DateTime(2099, 12, 31, 0, 0, 0, 0);
            // 
            // DateApres
            // 
            this.DateApres.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.DateApres.Location = new System.Drawing.Point(270, 26);
            this.DateApres.Name = "DateApres";
            this.DateApres.Size = new System.Drawing.Size(133, 21);
            this.DateApres.TabIndex = 14;
            this.DateApres.Value = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
            // 
            // RadioRegex
            // 
            this.RadioRegex.AutoSize = true;
            this.RadioRegex.Location = new System.Drawing.Point(136, 67);
            this.RadioRegex.Name = "RadioRegex";
            this.RadioRegex.Size = new System.Drawing.Size(122, 17);
            this.RadioRegex.TabIndex = 13;
            this.RadioRegex.Text = "Expression régulière";
            this.RadioRegex.UseVisualStyleBackColor = true;
            // 
            // RadioContient
            // 
            this.RadioContient.AutoSize = true;
            this.RadioContient.Checked = true;
            this.RadioContient.Location = new System.Drawing.Point(10, 67);
            this.RadioContient.Name = "RadioContient";
            this.RadioContient.Size = new System.Drawing.Size(109, 17);
            this.RadioContient.TabIndex = 12;
            this.RadioContient.TabStop = true;
            this.RadioContient.Text = "Message contient";
            this.RadioContient.UseVisualStyleBackColor = true;
            // 
            // TbContient
            // 
            this.TbContient.Location = new System.Drawing.Point(273, 66);
            this.TbContient.Name = "TbContient";
            this.TbContient.Size = new System.Drawing.Size(300, 21);
            this.TbContient.TabIndex = 10;
            // 
            // CheckedId
            // 
            this.CheckedId.EditValue = "";
            this.CheckedId.Location = new System.Drawing.Point(703, 29);
            this.CheckedId.Name = "CheckedId";
            this.CheckedId.Properties.AllowMultiSelect = true;
            this.CheckedId.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.CheckedId.Size = new System.Drawing.Size(100, 20);
            this.CheckedId.TabIndex = 10;
            // 
            // LabelControl4
            // 
            this.LabelControl4.Location = new System.Drawing.Point(639, 30);
            this.LabelControl4.Name = "LabelControl4";
            this.LabelControl4.Size = new System.Drawing.Size(50, 13);
            this.LabelControl4.TabIndex = 7;
            this.LabelControl4.Text = "Identifiant";
            // 
            // LabelControl3
            // 
            this.LabelControl3.Location = new System.Drawing.Point(423, 30);
            this.LabelControl3.Name = "LabelControl3";
            this.LabelControl3.Size = new System.Drawing.Size(6, 13);
            this.LabelControl3.TabIndex = 5;
            this.LabelControl3.Text = "à";
            // 
            // LabelControl2
            // 
            this.LabelControl2.Location = new System.Drawing.Point(184, 30);
            this.LabelControl2.Name = "LabelControl2";
            this.LabelControl2.Size = new System.Drawing.Size(69, 13);
            this.LabelControl2.TabIndex = 3;
            this.LabelControl2.Text = "Timestamp de ";
            // 
            // LabelControl1
            // 
            this.LabelControl1.Location = new System.Drawing.Point(10, 30);
            this.LabelControl1.Name = "LabelControl1";
            this.LabelControl1.Size = new System.Drawing.Size(33, 13);
            this.LabelControl1.TabIndex = 2;
            this.LabelControl1.Text = "Niveau";
            // 
            // cbNiveau
            // 
            this.cbNiveau.Location = new System.Drawing.Point(58, 27);
            this.cbNiveau.Name = "cbNiveau";
            this.cbNiveau.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbNiveau.Properties.DropDownRows = 8;
            this.cbNiveau.Properties.LargeImages = this.ImageCollection1;
            this.cbNiveau.Size = new System.Drawing.Size(100, 20);
            this.cbNiveau.TabIndex = 1;
            // 
            // ImageCollection1
            // 
            this.ImageCollection1.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("ImageCollection1.ImageStream")));
            this.ImageCollection1.InsertImage(global::Authentic.Logging.Windows.Forms.Resources.Resources._009_HighPriority_32x32_72, "_009_HighPriority_32x32_72", typeof(global::Authentic.Logging.Windows.Forms.Resources.Resources), 0);
            this.ImageCollection1.Images.SetKeyName(0, "_009_HighPriority_32x32_72");
            this.ImageCollection1.InsertImage(global::Authentic.Logging.Windows.Forms.Resources.Resources._010_LowPriority_32x42_72, "_010_LowPriority_32x42_72", typeof(global::Authentic.Logging.Windows.Forms.Resources.Resources), 1);
            this.ImageCollection1.Images.SetKeyName(1, "_010_LowPriority_32x42_72");
            this.ImageCollection1.InsertImage(global::Authentic.Logging.Windows.Forms.Resources.Resources._109_AllAnnotations_Complete_32x32_72, "_109_AllAnnotations_Complete_32x32_72", typeof(global::Authentic.Logging.Windows.Forms.Resources.Resources), 2);
            this.ImageCollection1.Images.SetKeyName(2, "_109_AllAnnotations_Complete_32x32_72");
            this.ImageCollection1.InsertImage(global::Authentic.Logging.Windows.Forms.Resources.Resources._109_AllAnnotations_Error_32x32_72, "_109_AllAnnotations_Error_32x32_72", typeof(global::Authentic.Logging.Windows.Forms.Resources.Resources), 3);
            this.ImageCollection1.Images.SetKeyName(3, "_109_AllAnnotations_Error_32x32_72");
            this.ImageCollection1.InsertImage(global::Authentic.Logging.Windows.Forms.Resources.Resources._109_AllAnnotations_Info_32x32_72, "_109_AllAnnotations_Info_32x32_72", typeof(global::Authentic.Logging.Windows.Forms.Resources.Resources), 4);
            this.ImageCollection1.Images.SetKeyName(4, "_109_AllAnnotations_Info_32x32_72");
            this.ImageCollection1.InsertImage(global::Authentic.Logging.Windows.Forms.Resources.Resources._109_AllAnnotations_RedWarning_256, "_109_AllAnnotations_RedWarning_256", typeof(global::Authentic.Logging.Windows.Forms.Resources.Resources), 5);
            this.ImageCollection1.Images.SetKeyName(5, "_109_AllAnnotations_RedWarning_256");
            this.ImageCollection1.InsertImage(global::Authentic.Logging.Windows.Forms.Resources.Resources._109_AllAnnotations_Warning_32x32_72, "_109_AllAnnotations_Warning_32x32_72", typeof(global::Authentic.Logging.Windows.Forms.Resources.Resources), 6);
            this.ImageCollection1.Images.SetKeyName(6, "_109_AllAnnotations_Warning_32x32_72");
            this.ImageCollection1.InsertImage(global::Authentic.Logging.Windows.Forms.Resources.Resources._112_RightArrowLong_Green_32x32_72, "_112_RightArrowLong_Green_32x32_72", typeof(global::Authentic.Logging.Windows.Forms.Resources.Resources), 7);
            this.ImageCollection1.Images.SetKeyName(7, "_112_RightArrowLong_Green_32x32_72");
            this.ImageCollection1.InsertImage(global::Authentic.Logging.Windows.Forms.Resources.Resources._112_Tick_Green_32x32_72, "_112_Tick_Green_32x32_72", typeof(global::Authentic.Logging.Windows.Forms.Resources.Resources), 8);
            this.ImageCollection1.Images.SetKeyName(8, "_112_Tick_Green_32x32_72");
            this.ImageCollection1.InsertImage(global::Authentic.Logging.Windows.Forms.Resources.Resources._1683_Lightbulb_32x32, "_1683_Lightbulb_32x32", typeof(global::Authentic.Logging.Windows.Forms.Resources.Resources), 9);
            this.ImageCollection1.Images.SetKeyName(9, "_1683_Lightbulb_32x32");
            this.ImageCollection1.InsertImage(global::Authentic.Logging.Windows.Forms.Resources.Resources.Annotation_New, "Annotation_New", typeof(global::Authentic.Logging.Windows.Forms.Resources.Resources), 10);
            this.ImageCollection1.Images.SetKeyName(10, "Annotation_New");
            this.ImageCollection1.InsertImage(global::Authentic.Logging.Windows.Forms.Resources.Resources.base_asterick_32, "base_asterick_32", typeof(global::Authentic.Logging.Windows.Forms.Resources.Resources), 11);
            this.ImageCollection1.Images.SetKeyName(11, "base_asterick_32");
            this.ImageCollection1.InsertImage(global::Authentic.Logging.Windows.Forms.Resources.Resources.base_bubble, "base_bubble", typeof(global::Authentic.Logging.Windows.Forms.Resources.Resources), 12);
            this.ImageCollection1.Images.SetKeyName(12, "base_bubble");
            this.ImageCollection1.InsertImage(global::Authentic.Logging.Windows.Forms.Resources.Resources.base_cog_32, "base_cog_32", typeof(global::Authentic.Logging.Windows.Forms.Resources.Resources), 13);
            this.ImageCollection1.Images.SetKeyName(13, "base_cog_32");
            this.ImageCollection1.InsertImage(global::Authentic.Logging.Windows.Forms.Resources.Resources.base_scroll_32, "base_scroll_32", typeof(global::Authentic.Logging.Windows.Forms.Resources.Resources), 14);
            this.ImageCollection1.Images.SetKeyName(14, "base_scroll_32");
            this.ImageCollection1.InsertImage(global::Authentic.Logging.Windows.Forms.Resources.Resources.search, "search", typeof(global::Authentic.Logging.Windows.Forms.Resources.Resources), 15);
            this.ImageCollection1.Images.SetKeyName(15, "search");
            this.ImageCollection1.InsertImage(global::Authentic.Logging.Windows.Forms.Resources.Resources.Task_Inspector_Suggestion, "Task_Inspector_Suggestion", typeof(global::Authentic.Logging.Windows.Forms.Resources.Resources), 16);
            this.ImageCollection1.Images.SetKeyName(16, "Task_Inspector_Suggestion");
            this.ImageCollection1.InsertImage(global::Authentic.Logging.Windows.Forms.Resources.Resources.RaoPuceDroite, "RaoPuceDroite", typeof(global::Authentic.Logging.Windows.Forms.Resources.Resources), 17);
            this.ImageCollection1.Images.SetKeyName(17, "RaoPuceDroite");
            this.ImageCollection1.InsertImage(global::Authentic.Logging.Windows.Forms.Resources.Resources.RaoPuceGauche, "RaoPuceGauche", typeof(global::Authentic.Logging.Windows.Forms.Resources.Resources), 18);
            this.ImageCollection1.Images.SetKeyName(18, "RaoPuceGauche");
            // 
            // ckbTempsReel
            // 
            this.ckbTempsReel.AutoSize = true;
            this.ckbTempsReel.Checked = true;
            this.ckbTempsReel.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckbTempsReel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ckbTempsReel.Location = new System.Drawing.Point(737, 12);
            this.ckbTempsReel.Name = "ckbTempsReel";
            this.ckbTempsReel.Size = new System.Drawing.Size(151, 17);
            this.ckbTempsReel.TabIndex = 0;
            this.ckbTempsReel.Text = "Affichage Temps Réel";
            this.ckbTempsReel.UseVisualStyleBackColor = true;
            this.ckbTempsReel.CheckedChanged += new System.EventHandler(this.ckbTempsReel_CheckedChanged);
            // 
            // DataGridView1
            // 
            this.DataGridView1.AllowUserToAddRows = false;
            this.DataGridView1.AllowUserToDeleteRows = false;
            this.DataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
                this.IconeNiveau,
                this.Niveau,
                this.Timestamp,
                this.Identifiant,
                this.Message,
                this.ColumnDesactCb,
                this.ColumnDesactBt});
            this.DataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DataGridView1.Location = new System.Drawing.Point(0, 0);
            this.DataGridView1.Name = "DataGridView1";
            this.DataGridView1.RowHeadersVisible = false;
            this.DataGridView1.Size = new System.Drawing.Size(1030, 463);
            this.DataGridView1.TabIndex = 0;
            this.DataGridView1.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGridView1_CellClick);
            this.DataGridView1.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.DataGridView1_CellMouseDoubleClick);
            // 
            // IconeNiveau
            // 
            this.IconeNiveau.HeaderText = "";
            this.IconeNiveau.ImageLayout = System.Windows.Forms.DataGridViewImageCellLayout.Zoom;
            this.IconeNiveau.Name = "IconeNiveau";
            this.IconeNiveau.Width = 30;
            // 
            // Niveau
            // 
            this.Niveau.HeaderText = "Niveau";
            this.Niveau.Name = "Niveau";
            this.Niveau.Width = 50;
            // 
            // Timestamp
            // 
            this.Timestamp.HeaderText = "Timestamp";
            this.Timestamp.Name = "Timestamp";
            this.Timestamp.Width = 120;
            // 
            // Identifiant
            // 
            this.Identifiant.HeaderText = "Identifiant";
            this.Identifiant.Name = "Identifiant";
            this.Identifiant.Width = 120;
            // 
            // Message
            // 
            this.Message.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Message.HeaderText = "Message";
            this.Message.MinimumWidth = 300;
            this.Message.Name = "Message";
            // 
            // ColumnDesactCb
            // 
            this.ColumnDesactCb.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.ComboBox;
            this.ColumnDesactCb.DropDownWidth = 4;
            this.ColumnDesactCb.HeaderText = "Durée de désactivation de l'alerte";
            this.ColumnDesactCb.Items.AddRange(new object[] {
                "1 heure",
                "24 heures",
                "7 jours"});
            this.ColumnDesactCb.Name = "ColumnDesactCb";
            this.ColumnDesactCb.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ColumnDesactCb.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.ColumnDesactCb.Width = 140;
            // 
            // ColumnDesactBt
            // 
            this.ColumnDesactBt.HeaderText = "Désactiver";
            this.ColumnDesactBt.Name = "ColumnDesactBt";
            this.ColumnDesactBt.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ColumnDesactBt.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.ColumnDesactBt.Text = "Désactiver";
            this.ColumnDesactBt.UseColumnTextForButtonValue = true;
            this.ColumnDesactBt.Width = 70;
            // 
            // NotifyIcon1
            // 
            this.NotifyIcon1.ContextMenuStrip = this.ContextMenuStrip1;
            this.NotifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("NotifyIcon1.Icon")));
            this.NotifyIcon1.Text = "Authentic Logging";
            this.NotifyIcon1.Visible = true;
            this.NotifyIcon1.DoubleClick += new System.EventHandler(this.NotifyIcon1_DoubleClick);
            // 
            // ContextMenuStrip1
            // 
            this.ContextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.OuvrirToolStripMenuItem});
            this.ContextMenuStrip1.Name = "ContextMenuStrip1";
            this.ContextMenuStrip1.Size = new System.Drawing.Size(108, 26);
            // 
            // OuvrirToolStripMenuItem
            // 
            this.OuvrirToolStripMenuItem.Name = "OuvrirToolStripMenuItem";
            this.OuvrirToolStripMenuItem.Size = new System.Drawing.Size(107, 22);
            this.OuvrirToolStripMenuItem.Text = "Ouvrir";
            this.OuvrirToolStripMenuItem.Click += new System.EventHandler(this.OuvrirToolStripMenuItem_Click);
            // 
            // LogAnalysisDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1030, 605);
            this.Controls.Add(this.SplitContainer1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "LogAnalysisDialog";
            this.ShowIcon = false;
            this.Text = "LogAnalysisDialog";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LogAnalysisDialog_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.LogAnalysisDialog_FormClosed);
            this.SplitContainer1.Panel1.ResumeLayout(false);
            this.SplitContainer1.Panel1.PerformLayout();
            this.SplitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SplitContainer1)).EndInit();
            this.SplitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PopupMenu1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BarManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gcFiltrer)).EndInit();
            this.gcFiltrer.ResumeLayout(false);
            this.gcFiltrer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CheckedId.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbNiveau.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ImageCollection1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DataGridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SchedulerStorage1)).EndInit();
            this.ContextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
