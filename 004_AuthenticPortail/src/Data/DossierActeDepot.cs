/*
 * Bundles a domain-side case file, deed and filing, the object-model counterpart of
 * DossierActeDepotPortail; the constructor assigns all three without checks.
 */
using Authentic.Notariat;
using Authentic.Notariat.Actes;
using Authentic.Notariat.Teleacte;

namespace Authentic.Portail.Data
{
    public class DossierActeDepot
    {
        public Dossier Dossier { get; set; }
        public Acte Acte { get; set; }
        public Depot Depot { get; set; }

        public DossierActeDepot(Dossier pDossier, Acte pActe, Depot pDepot)
        {
            Dossier = pDossier;
            Acte = pActe;
            Depot = pDepot;
        }
    }
}
