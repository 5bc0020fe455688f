using System;
using System.Drawing;
using System.Windows.Forms;

namespace Authentic.Windows.Installation
{
    /// <summary>
    /// Fenêtre d'avancement de la mise à jour. Le travail tourne sur le même thread :
    /// la fenêtre se repeint à chaque appel ; Avancer ne pousse l'avancement dans la barre et ne
    /// repeint qu'au plus toutes les 100 ms, et quand le maximum est atteint (sous Mono, chaque
    /// changement de valeur d'une barre visible coûte un aller-retour X).
    /// </summary>
    public class FenProgress : Form
    {
        #region Private Members

        private Label lblTexte;

        private ProgressBar barre;

        private DateTime dernierePeinture = DateTime.MinValue;

        private int avancement;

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
            avancement = 0;
            barre.Value = 0;
            barre.Maximum = System.Math.Max(maximum, 0);
            Repeindre();
        }

        /// <summary>
        /// Avance la barre, sans dépasser le maximum
        /// </summary>
        public void Avancer(int pas)
        {
            avancement = System.Math.Min(avancement + pas, barre.Maximum);
            if ((avancement == barre.Maximum && barre.Value != avancement) || DateTime.UtcNow - dernierePeinture >= TimeSpan.FromMilliseconds(100))
            {
                barre.Value = avancement;
                Repeindre();
            }
        }

        private void Repeindre()
        {
            Refresh();
            Application.DoEvents();
            dernierePeinture = DateTime.UtcNow;
        }
    }
}
