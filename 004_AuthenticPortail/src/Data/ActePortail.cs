/*
 * Mirrors a deed as the portal transmits it: ids tying it to its case file and nature, reference,
 * amounts, planned day counts, signature and tele-deed data, and import markers. Many members are
 * typed object, so each receives whatever runtime type the deserializer picks, or null, and
 * readers must test and cast before use.
 */
using Asp;

namespace Authentic.Portail.Data
{
    public class ActePortail
    {
        public int acteId { get; set; }
        public int dossierId { get; set; }
        public int sousDossierNumero { get; set; }
        public string reference { get; set; }
        public int natureId { get; set; }
        public int sousNatureId { get; set; }
        public string natureLibelle { get; set; }
        /// <summary>
        /// Typed object here but string in DossierPortail, so the same date name is read
        /// differently in the two contracts.
        /// </summary>
        public object ouvertureDate { get; set; }
        public object isLienParente { get; set; }
        public object confrere { get; set; }
        public object confrereNom { get; set; }
        /// <summary>
        /// capital and mobilierValeur are float, with single-precision rounding on large amounts.
        /// </summary>
        public float capital { get; set; }
        public object hasMobilier { get; set; }
        public float mobilierValeur { get; set; }
        public int difficulteCoefficient { get; set; }
        public object honorairePrevisionnel { get; set; }
        public object datePrevisionnelle { get; set; }
        public object rdvDate { get; set; }
        public object situation { get; set; }
        public object signatureDate { get; set; }
        /// <summary>
        /// Four day counts, plain ints with no bound or ordering checks.
        /// </summary>
        public int piecesDemandeNombreJours { get; set; }
        public int piecesReceptionNombreJours { get; set; }
        public int preparationProjetActeNombreJours { get; set; }
        public int preparationActeDefinitifNombreJours { get; set; }
        public int raoCode { get; set; }
        public int raoCode2 { get; set; }
        public bool isReprise { get; set; }
        /// <summary>
        /// Numeric, while mettreAuRepertoire is text; the two are not kept in step here.
        /// </summary>
        public int repertoireNumero { get; set; }
        public object confrereVille { get; set; }
        public object confrereDepartement { get; set; }
        public string mettreAuRepertoire { get; set; }
        public object confrereId { get; set; }
        public object natureAssocieeCode { get; set; }
        public object modificationValeurDate { get; set; }
        public object notaireSignataireId { get; set; }
        public string signatureType { get; set; }
        public object valideTeleacte { get; set; }
        public object utilisateurAtivationTeleacteId { get; set; }
        public object activationTeleacteDate { get; set; }
        public bool isFavori { get; set; }
        public object rdvHeure { get; set; }
        public object modifApresMiseRepertoireDate { get; set; }
        public object modifApresMiseRepertoireUtilisateurId { get; set; }
        public object repriseSoft { get; set; }
        public object repriseCrpcen { get; set; }
        public object repriseId { get; set; }
    }
}
