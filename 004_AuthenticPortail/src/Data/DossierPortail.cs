/*
 * A case file as the portal sends it: id, container number, office letter, number, reference,
 * type, label, ids of notary, clerk and secretary, dates, situation and a confidentiality flag.
 * Its dates are plain strings, so no format is checked here.
 */
namespace Authentic.Portail.Data
{
    public class DossierPortail
    {
        public int dossierId { get; set; }
        public int containerNumero { get; set; }
        public string bureauLettre { get; set; }
        public int numero { get; set; }
        public string reference { get; set; }
        public int type { get; set; }
        public string libelle { get; set; }
        public int notaireId { get; set; }
        public int clercId { get; set; }
        public int secretaireId { get; set; }
        public string ouvertureDate { get; set; }
        public string dernierAccesDate { get; set; }
        public string situation { get; set; }
        public string bureauLocalisationCode { get; set; }
        public bool isConfidentiel { get; set; }
    }
}
