/*
 * Pairs a portal deed and case file with filing and message ids; IPervalService returns these
 * keyed by string.
 */
using Asp;

namespace Authentic.Portail.Data
{
    public class DossierActePervalPortail
    {
        public ActePortail acte { get; set; }
        public DossierPortail dossier { get; set; }
        public string IdDepot { get; set; }
        public string IdMessage { get; set; }
    }
}
