/*
 * A registry filing as the portal sends it, tied to its deed by acteId; dateSituation is a
 * DateTime, so its text must parse as a date.
 */
using Asp;

namespace Authentic.Portail.Data
{
    public class DepotPortail
    {
        public int depotId { get; set; }
        public int acteId { get; set; }
        public string libelle { get; set; }
        public string codeSages { get; set; }
        public string etatDepot { get; set; }
        public System.DateTime dateSituation { get; set; }
        public string primaire { get; set; }
        public string versionTeleacte { get; set; }
        public string typeDepot { get; set; }
    }
}
