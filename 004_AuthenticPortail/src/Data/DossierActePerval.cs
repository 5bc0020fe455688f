/*
 * Groups a domain-side case file and deed with filing and message ids held as text. The
 * constructor assigns each argument to its property without checks, and the setters stay public
 * afterwards.
 */
using Authentic.Notariat;
using Authentic.Notariat.Actes;
using Authentic.Notariat.Teleacte;

namespace Authentic.Portail.Data
{
    public class DossierActePerval
    {
        public Dossier Dossier { get; set; }
        public Acte Acte { get; set; }
        public string IdDepot { get; set; }
        public string IdMessage { get; set; }

        /// <summary>
        /// Both ids are strings, so swapped arguments compile.
        /// </summary>
        public DossierActePerval(Dossier pDossier, Acte pActe, string pIdDepot, string pIdMessage)
        {
            Dossier = pDossier;
            Acte = pActe;
            IdDepot = pIdDepot;
            IdMessage = pIdMessage;
        }
    }
}
