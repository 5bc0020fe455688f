/*
 * Lists the silenced alerts of Settings.Default.DesactLog with the time their silence ends, and
 * removes the checked ones, or all of them, so that they alert again. The list is refilled each
 * time the popup is shown, since the window reuses one instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Authentic.Logging.Windows.Forms
{
    /// <summary>
    /// Edits the shared Settings.Default.DesactLog in place; this popup never calls Save.
    /// </summary>
    public class LogReactivateAlertPopup : Form
    {
        /// <summary>
        /// The silence keys, in the order of the list's lines.
        /// </summary>
        private List<string> _cles = new List<string>();

        public LogReactivateAlertPopup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The base call comes first so that VisibleChanged subscribers run before the list is
        /// rebuilt. Hiding the popup leaves the list as it was.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
                RemplirListe();
        }

        private void RemplirListe()
        {
            ListeAlertes.Items.Clear();
            // Line i of ListeAlertes and _cles[i] name the same silence, so both are emptied and
            // filled together.
            _cles.Clear();
            if (Settings.Default.DesactLog == null)
                return;
            foreach (DictionaryEntry lAlerte in Settings.Default.DesactLog)
            {
                // StringDictionary keeps its keys lowercased, so the key stored and shown is the
                // lowercased form.
                _cles.Add((string)lAlerte.Key);
                // A key "abc" with the value "v" shows as "abc  (jusqu'au v)".
                ListeAlertes.Items.Add(lAlerte.Key + "  (jusqu'au " + lAlerte.Value + ")");
            }
        }

        private void BtReactiver_Click(object sender, EventArgs e)
        {
            // CheckedIndices index _cles. Only the dictionary changes inside the loop, not the
            // list, so every index stays valid. With DesactLog null the list is empty and the loop
            // does nothing.
            foreach (int lIndex in ListeAlertes.CheckedIndices)
                Settings.Default.DesactLog.Remove(_cles[lIndex]);
            // The refill drops the removed lines and clears every check mark.
            RemplirListe();
        }

        private void BtToutReactiver_Click(object sender, EventArgs e)
        {
            // The ?. handles the case where no alert has been silenced yet.
            Settings.Default.DesactLog?.Clear();
            RemplirListe();
        }

        #region Composants

        private CheckedListBox ListeAlertes;
        private FlowLayoutPanel PanelBoutons;
        private Button BtReactiver;
        private Button BtToutReactiver;
        private Button BtFermer;

        private void InitializeComponent()
        {
            this.ListeAlertes = new CheckedListBox();
            this.PanelBoutons = new FlowLayoutPanel();
            this.BtReactiver = new Button();
            this.BtToutReactiver = new Button();
            this.BtFermer = new Button();
            this.PanelBoutons.SuspendLayout();
            this.SuspendLayout();
            // 
            // ListeAlertes
            // 
            this.ListeAlertes.CheckOnClick = true;
            this.ListeAlertes.Dock = DockStyle.Fill;
            this.ListeAlertes.Name = "ListeAlertes";
            // 
            // PanelBoutons
            // 
            this.PanelBoutons.Controls.Add(this.BtFermer);
            this.PanelBoutons.Controls.Add(this.BtToutReactiver);
            this.PanelBoutons.Controls.Add(this.BtReactiver);
            this.PanelBoutons.Dock = DockStyle.Bottom;
            this.PanelBoutons.FlowDirection = FlowDirection.RightToLeft;
            this.PanelBoutons.Name = "PanelBoutons";
            this.PanelBoutons.Size = new System.Drawing.Size(600, 32);
            // 
            // BtReactiver
            // 
            this.BtReactiver.AutoSize = true;
            this.BtReactiver.Name = "BtReactiver";
            this.BtReactiver.Text = "Réactiver la sélection";
            this.BtReactiver.Click += new EventHandler(this.BtReactiver_Click);
            // 
            // BtToutReactiver
            // 
            this.BtToutReactiver.AutoSize = true;
            this.BtToutReactiver.Name = "BtToutReactiver";
            this.BtToutReactiver.Text = "Tout réactiver";
            this.BtToutReactiver.Click += new EventHandler(this.BtToutReactiver_Click);
            // 
            // BtFermer
            // 
            this.BtFermer.AutoSize = true;
            this.BtFermer.DialogResult = DialogResult.OK;
            this.BtFermer.Name = "BtFermer";
            this.BtFermer.Text = "Fermer";
            // 
            // LogReactivateAlertPopup
            // 
            this.CancelButton = this.BtFermer;
            this.ClientSize = new System.Drawing.Size(600, 300);
            this.Controls.Add(this.ListeAlertes);
            this.Controls.Add(this.PanelBoutons);
            this.Name = "LogReactivateAlertPopup";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Réactiver des alertes";
            this.PanelBoutons.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
