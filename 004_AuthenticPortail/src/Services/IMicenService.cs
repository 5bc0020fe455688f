/*
 * Declares calls for access details, per-deed state reading and changing, annex addition,
 * mentions, annex offices, XML regeneration and mail body; ids travel as strings.
 */
using Asp;
using Authentic.Notariat.Actes;

namespace Authentic.Portail.Services
{
    /// <summary>
    /// Values are explicit, with 18 and 20 to 50 unassigned. Renumbering changes what a stored int
    /// maps to, and casting an unassigned int yields an unnamed value, not an error.
    /// </summary>
    public enum E_EtatAase
    {
        EN_PREPARATION = 1,
        ACTE_IMPARFAIT = 2,
        PROPOSE = 3,
        REJET_CONFORMITE = 4,
        REJET_SIGNATURE = 5,
        A_DEPOSE = 6,
        DEPOT_REFUSE = 7,
        DEPOT_EFFECTUE = 8,
        PRET = 9,
        TEST_INVALIDE = 10,
        TEST_VALIDE = 11,
        ACTE_AUTHENTIC = 12,

        MICEN_NOUVEAU = 13,
        MICEN_INITIALISEE = 14,
        MICEN_SUSPENDUE = 15,
        MICEN_DEPOT_NP_OK = 16,
        MICEN_SUPPRIMEE = 17,
        MICEN_EN_PREPA_ERREUR = 19,
        MICEN_REJET_SIGNATURE_PAR_DUPLICATION = 51,

    }
    public interface IMicenService
    {
        AccesAsp GetAsp();
        InfoEtat GetEtat(string idActe);
        void ChangerEtat(string idActe, string idAASE, string chrono, string idSeance, E_EtatAase etat);
        string AjouterAnnexeV4(string idActe, string pNomFichier);
        string GetMentions();
        string GetLibMention(string codeMention);
        string GetBureauxAnnexes();
        void RegenererXml(string idActe);
        string GetCorpsEmail();
    }
}
