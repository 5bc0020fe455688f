/*
 * One deed type as INatureService returns it: its id with parent and sub-type ids, label,
 * numbering, register and tax settings, difficulty coefficient, two report codes and feature
 * flags. Nothing links it to a parent object; the hierarchy exists only through ids.
 */
namespace Authentic.Portail.Data
{
    public class Nature
    {
        public int natureId { get; set; }
        /// <summary>
        /// A plain int here but int? in NatureFilter: an absent parent reads as 0, and a JSON null
        /// cannot bind to it.
        /// </summary>
        public int naturePereId { get; set; }
        public int sousNatureId { get; set; }
        public string libelle { get; set; }
        public bool isAvecNumerotation { get; set; }
        public bool isMiseRepertoireMultiple { get; set; }
        public string regimeFiscal { get; set; }
        public int paiementMontant { get; set; }
        public string registreFormalite { get; set; }
        public bool isAvecProprieteOrigine { get; set; }
        public bool isAvecEffetRelatif { get; set; }
        public int difficulteCoefficient { get; set; }
        public int codeSousNatureRao { get; set; }
        public int codeSousNatureRao2 { get; set; }
        public bool isDeclarationRessources { get; set; }
        public bool isActeUnique { get; set; }
        public bool isNouvelleNature { get; set; }
        public bool isAvecSaisieDescriptifImmobilier { get; set; }
        public bool isWikiExiste { get; set; }
        public string referenceType { get; set; }
        public string moduleBible { get; set; }
        public string reference { get; set; }
        public bool isAvecSousNature { get; set; }
        public bool isPropositionLienParente { get; set; }
        public bool isDonationPartage { get; set; }
        public bool isDesactive { get; set; }
    }
}
