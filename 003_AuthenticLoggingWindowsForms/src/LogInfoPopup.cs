/*
 * Shows one log entry in full: its level, time and logger above the whole message, followed by the
 * exception text when the entry carries one.
 */
using System;
using System.Windows.Forms;

namespace Authentic.Logging.Windows.Forms
{
    public class LogInfoPopup : Form
    {
        public LogInfoPopup(AuthenticLogger.Log log)
        {
            InitializeComponent();
            LabelEntete.Text = log.Level + " - " + log.Timestamp + " - " + log.LoggerName;
            // Turning "\r\n" into "\n" first makes every break "\r\n" exactly once, which the
            // multiline TextBox needs to break lines.
            TbMessage.Text = (log.Message + (log.ExceptionText == null ? "" : Environment.NewLine + log.ExceptionText)).Replace("\r\n", "\n").Replace("\n", "\r\n");
        }

        #region Composants

        private Label LabelEntete;
        private TextBox TbMessage;
        private Button BtFermer;

        /// <summary>
        /// TbMessage is added before the label and button, so it is docked last and fills only the
        /// space they leave.
        /// </summary>
        private void InitializeComponent()
        {
            this.LabelEntete = new Label();
            this.TbMessage = new TextBox();
            this.BtFermer = new Button();
            this.SuspendLayout();
            // 
            // LabelEntete
            // 
            this.LabelEntete.Dock = DockStyle.Top;
            this.LabelEntete.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.LabelEntete.Name = "LabelEntete";
            this.LabelEntete.Padding = new Padding(4);
            this.LabelEntete.Size = new System.Drawing.Size(600, 24);
            // 
            // TbMessage
            // 
            this.TbMessage.Dock = DockStyle.Fill;
            this.TbMessage.Multiline = true;
            this.TbMessage.Name = "TbMessage";
            this.TbMessage.ReadOnly = true;
            this.TbMessage.ScrollBars = ScrollBars.Both;
            this.TbMessage.WordWrap = false;
            // 
            // BtFermer
            // 
            this.BtFermer.DialogResult = DialogResult.OK;
            this.BtFermer.Dock = DockStyle.Bottom;
            this.BtFermer.Name = "BtFermer";
            this.BtFermer.Text = "Fermer";
            // 
            // LogInfoPopup
            // 
            this.AcceptButton = this.BtFermer;
            this.ClientSize = new System.Drawing.Size(600, 400);
            this.Controls.Add(this.TbMessage);
            this.Controls.Add(this.LabelEntete);
            this.Controls.Add(this.BtFermer);
            this.Name = "LogInfoPopup";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Détail du log";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
