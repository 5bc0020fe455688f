/*
 * Portal-side triple of filing, deed and case file; counterpart of DossierActeDepot.
 */
namespace Authentic.Portail.Data
{
    public class DossierActeDepotPortail
    {
        public DepotPortail depot { get; set; }
        public ActePortail acte { get; set; }
        public DossierPortail dossier { get; set; }
    }
}
