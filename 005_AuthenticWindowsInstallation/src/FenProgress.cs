using System;
using System.Drawing;
using System.Windows.Forms;

namespace Authentic.Windows.Installation
{
    /// <summary>
    /// Fenêtre d'avancement de la mise à jour. Le travail tourne sur le même thread :
    /// la fenêtre se repeint à chaque appel.
    /// </summary>
    public class FenProgress : Form
    {
        #region Private Members

        private Label lblTexte;

        private ProgressBar barre;

        #endregion

        public FenProgress()
        {
            lblTexte = new Label { Location = new Point(12, 12), Size = new Size(360, 20) };
            barre = new ProgressBar { Location = new Point(12, 40), Size = new Size(360, 23), Minimum = 0 };
            ClientSize = new Size(384, 75);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            Controls.Add(lblTexte);
            Controls.Add(barre);
        }

        /// <summary>
        /// Affiche la fenêtre sans bloquer
        /// </summary>
        public void ShowMe(string titre, string texte)
        {
            Text = titre;
            lblTexte.Text = texte;
            Show();
            Repeindre();
        }

        public void SetText(string texte)
        {
            lblTexte.Text = texte;
            Repeindre();
        }

        /// <summary>
        /// Redimensionne la barre et la remet à zéro (0 accepté : taille inconnue)
        /// </summary>
        public void SetMaximum(int maximum)
        {
            barre.Value = 0;
            barre.Maximum = System.Math.Max(maximum, 0);
            Repeindre();
        }

        /// <summary>
        /// Avance la barre, sans dépasser le maximum
        /// </summary>
        public void Avancer(int pas)
        {
            barre.Value = System.Math.Min(barre.Value + pas, barre.Maximum);
            Repeindre();
        }

        private void Repeindre()
        {
            Refresh();
            Application.DoEvents();
        }
    }
}
