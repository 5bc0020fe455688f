/*
 * Holds the office-wide settings returned by IEtudeService.ReadConstantes: identity and bank
 * details, numbering and register state, fee and tax amounts, tele-deed costs, transfer file names
 * for three format sets, alert delays, clause texts and feature switches. Every member is a public
 * get/set auto-property, and a parameterless constructor exists, so a serializer such as
 * Newtonsoft.Json can create the object and fill it member by member, matching by name. Nothing
 * here validates fields or links them to each other, and a key absent from the input leaves its
 * default. The small classes after it each pair a pilot-project code with a start version.
 */
namespace Authentic.Portail.Data
{
    /// <summary>
    /// Members bind by name, so renaming a property changes which input key fills it. A JSON null
    /// aimed at an int, bool, float or DateTime member makes Newtonsoft.Json throw, while an absent
    /// key leaves 0, false or DateTime.MinValue.
    /// </summary>
    public class ConstantesPortail
    {
        public string officeType { get; set; }
        public bool possedeBureauxAnnexes { get; set; }
        /// <summary>
        /// Independent of possedeBureauxAnnexes: the list may be null or empty whatever the flag
        /// says, so check both before iterating.
        /// </summary>
        public System.Collections.Generic.List<Bureauannexelist> bureauAnnexeList { get; set; }
        /// <summary>
        /// Keyed by string with PropertyPilote values; the indexer throws KeyNotFoundException for
        /// a missing key, so use TryGetValue or ContainsKey when a key may be absent, and expect
        /// null when the whole map is absent.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, PropertyPilote> projetPiloteMap { get; set; }
        public string lettreBureau { get; set; }
        public string denominationActe { get; set; }
        public string denominationCourrier { get; set; }
        public string crpcen { get; set; }
        public string ribBanqueCode { get; set; }
        public string ribGuichetCode { get; set; }
        public string ribCompteNumero { get; set; }
        public string ribDomiciliation { get; set; }
        public string nomEtabliBancaire { get; set; }
        public int maximumSousDossiers { get; set; }
        /// <summary>
        /// Dates typed string, like this one, are kept as the received text and never parsed here,
        /// unlike the DateTime members further down.
        /// </summary>
        public string autorisationPaiementDroitDate { get; set; }
        public bool mentionRubriquesMinute { get; set; }
        public bool mentionActeNormalise { get; set; }
        public bool fiscaliteEnDeuxiemePartie { get; set; }
        public string presentationIntervenantActe { get; set; }
        public string actePrototypeNom { get; set; }
        /// <summary>
        /// A plain value: nothing in this class increments it or keeps it at or above
        /// premierNumeroDossier.
        /// </summary>
        public int prochainNumeroDossier { get; set; }
        public string presentationNumeroDossier { get; set; }
        public string automatisationReferenceActeNotaireClercSecretaire { get; set; }
        public string formatageReferenceDossier { get; set; }
        public string repertoireFiscal { get; set; }
        public string numerotationAutoRepertoire { get; set; }
        public string analyseLongueRepertoire { get; set; }
        /// <summary>
        /// Amounts are single-precision float, about seven significant digits: 0.1f is stored as
        /// roughly 0.100000001, and 123456.78f reads back as 123456.8, so sums can drift by small
        /// fractions.
        /// </summary>
        public float prixTimbre { get; set; }
        /// <summary>
        /// Nine numbered fields rather than an array: code choosing one by index needs an explicit
        /// mapping from the number to the property, and a tenth value means a new property.
        /// </summary>
        public float valeurDroitSurEtat1 { get; set; }
        public float valeurDroitSurEtat2 { get; set; }
        public float valeurDroitSurEtat3 { get; set; }
        public float valeurDroitSurEtat4 { get; set; }
        public float valeurDroitSurEtat5 { get; set; }
        public float valeurDroitSurEtat6 { get; set; }
        public float valeurDroitSurEtat7 { get; set; }
        public float valeurDroitSurEtat8 { get; set; }
        public float valeurDroitSurEtat9 { get; set; }
        public string derniereEditionRepertoireDefinitifDate { get; set; }
        public int repertoireEditeDernierNumero { get; set; }
        public string derniereEditionRegistreFormalitesDate { get; set; }
        public string bordereauxDepotsHypotheque { get; set; }
        public string bordereauxDepotsRecetteImpots { get; set; }
        public bool suiviHeures { get; set; }
        public bool suiviCoeffDifficulte { get; set; }
        /// <summary>
        /// Stored as received; the class does not check that the minimum is at most the maximum, or
        /// that either is positive.
        /// </summary>
        public int coefficientMinimum { get; set; }
        public int coefficientMaximum { get; set; }
        public int tempsMinimumComptabilise { get; set; }
        /// <summary>
        /// The current container number, its current count and the per-container maximum declared
        /// below are separate ints; nothing here rolls the number over when the count reaches the
        /// maximum.
        /// </summary>
        public int numeroContainerDossierEnCours { get; set; }
        public int nombreDossierContainerEnCours { get; set; }
        /// <summary>
        /// Null until set; the same Adresse type used for each annex office.
        /// </summary>
        public Adresse adresse { get; set; }
        public int nombreDossierMaximumContainer { get; set; }
        public int premierNumeroDossier { get; set; }
        public int anneeEnCours { get; set; }
        public bool teleacteActif { get; set; }
        public string teleacteRefUsager { get; set; }
        public string teleacteResidence { get; set; }
        public bool teleacteEnvoiMailRejetRefus { get; set; }
        /// <summary>
        /// These tele-deed cost figures share the float precision limits noted for prixTimbre.
        /// </summary>
        public float teleacteCoutInitialRequisitions { get; set; }
        public float teleacteCoutRequisition4Personnes { get; set; }
        public float teleacteCoutRequisition6Immeubles { get; set; }
        public int teleacteNombreJoursAlerteRequisition { get; set; }
        public float teleacteCoutRequisitionParImmeubleSiPasPersonne { get; set; }
        public float teleacteCoutRequisitionParPersonneSiPasImmeuble { get; set; }
        public int analyseFormalitesNbCaracteresMax { get; set; }
        public bool datePrevisionnelleObligatoire { get; set; }
        public string prefixeTelephonique { get; set; }
        /// <summary>
        /// 2007 transfer file names; the V3 and V4 sets below hold the same roles, and all three
        /// sets coexist in every instance, whatever virementsActifsVersion says.
        /// </summary>
        public string requisitionsDemandeVirement2007NomFichier { get; set; }
        public string depotActeDemandeVirement2007NomFichier { get; set; }
        public string depotInscriptionDemandeVirement2007NomFichier { get; set; }
        public string depotRadiationDemandeVirement2007NomFichier { get; set; }
        public string requisitionRetourVirement2007NomFichier { get; set; }
        public string depotActeRetourVirement2007NomFichier { get; set; }
        public string depotInscriptionRetourVirement2007NomFichier { get; set; }
        public string depotRadiationRetourVirement2007NomFichier { get; set; }
        public string virements2007EmplacementDossier { get; set; }
        public string virements2007CodeLogicielConsommateur { get; set; }
        public string virements2007CheminFtp { get; set; }
        /// <summary>
        /// Day and month counts here and nearby are ints with no bounds, so zero or negative values
        /// bind unchanged.
        /// </summary>
        public int alerteRendezVousNbJours { get; set; }
        public int descriptifImmeubleAlerteVerificationNbMois { get; set; }
        public string sauvegardeMails { get; set; }
        public string produitsTriType { get; set; }
        public bool delivranceDematerialisee { get; set; }
        public int alerteReponseNonRecueDgiNbJours { get; set; }
        public int alerteReponseNonRecueChNbJours { get; set; }
        public string sagesSpfCode { get; set; }
        public int alerteDateSensibleNbJours { get; set; }
        public int alerteDateDecesNbJours { get; set; }
        /// <summary>
        /// Text, not an enum: any string binds, and nothing here maps it to one of the three
        /// file-name sets.
        /// </summary>
        public string virementsActifsVersion { get; set; }
        public string requisitionDemandeVirementV3NomFichier { get; set; }
        public string depotActeDemandeVirementV3NomFichier { get; set; }
        public string depotInscriptionDemandeVirementV3NomFichier { get; set; }
        public string depotRadiationDemandeVirementV3NomFichier { get; set; }
        public string depotRadiationSimplifieeDemandeVirementV3NomFichier { get; set; }
        public string requisitionRetourVirementV3NomFichier { get; set; }
        public string depotActeRetourVirementV3NomFichier { get; set; }
        public string depotInscriptionRetourVirementV3NomFichier { get; set; }
        public string depotRadiationRetourVirementV3NomFichier { get; set; }
        public string depotRadiationSimplifieeRetourVirementV3NomFichier { get; set; }
        public bool partieNormaliseeSimplifiee { get; set; }
        /// <summary>
        /// Typed string, unlike the int counts nearby, so arithmetic needs a parse first, and a
        /// non-numeric value fails only at that parse.
        /// </summary>
        public string affichageRequisitionNbMois { get; set; }
        public bool controleHomonymie { get; set; }
        /// <summary>
        /// From here through clauseMentionAnnexeCopies, each clause setting is free text; no set of
        /// allowed values is enforced here.
        /// </summary>
        public string capacite { get; set; }
        public string presenceRepresentation { get; set; }
        public string interventionLogementFamille { get; set; }
        public string electionDomicile { get; set; }
        public string delaiRetractation { get; set; }
        public string loiCarrez { get; set; }
        public string classementMonumentHistorique { get; set; }
        public string quotiteDroitsVendus { get; set; }
        public string rappelServitude { get; set; }
        public string pretUsage { get; set; }
        public string garantiesPret { get; set; }
        public string perceptionPrixVente { get; set; }
        public string pouvoirsPubliciteFonciere { get; set; }
        public string clausesRubrique11 { get; set; }
        public string conditionsSuspensives { get; set; }
        public string caractereAuthentiqueAnnexes { get; set; }
        public string clauseMentionAnnexeCopies { get; set; }
        public string formatageDateActe { get; set; }
        public bool gestionSuiviInscriptions { get; set; }
        public string requisitionDemandeVirementV4NomFichier { get; set; }
        public string depotActeDemandeVirementV4NomFichier { get; set; }
        public string depotInscriptionDemandeVirementV4NomFichier { get; set; }
        public string depotRadiationDemandeVirementV4NomFichier { get; set; }
        public string depotRadiationSimplifieeDemandeVirementV4NomFichier { get; set; }
        public string depotServitudeDemandeVirementV4NomFichier { get; set; }
        public string depotAttestationProprieteDemandeVirementV4NomFichier { get; set; }
        public string depotRegularisationDemandeVirementV4NomFichier { get; set; }
        public string depotFactureDemandeVirementV4NomFichier { get; set; }
        public string requisitionRetourVirementV4NomFichier { get; set; }
        public string depotActeRetourVirementV4NomFichier { get; set; }
        public string depotInscriptionRetourVirementV4NomFichier { get; set; }
        public string depotRadiationRetourVirementV4NomFichier { get; set; }
        public string depotRadiationSimplifieeRetourVirementV4NomFichier { get; set; }
        public string depotServitudeRetourVirementV4NomFichier { get; set; }
        public string depotAttestationProprieteRetourVirementV4NomFichier { get; set; }
        public string depotRegularisationRetourVirementV4NomFichier { get; set; }
        public string depotFactureRetourVirementV4NomFichier { get; set; }
        public string renouvellementDemandeVirementV4NomFichier { get; set; }
        public string renouvellementRetourVirementV4NomFichier { get; set; }
        /// <summary>
        /// More V3 names, declared after the V4 set; declaration order has no effect on binding by
        /// name, so these belong with the V3 run above.
        /// </summary>
        public string depotServitudeDemandeVirementV3NomFichier { get; set; }
        public string depotAttestationProprieteDemandeVirementV3NomFichier { get; set; }
        public string depotRegularisationDemandeVirementV3NomFichier { get; set; }
        public string depotFactureDemandeVirementV3NomFichier { get; set; }
        public string renouvellementDemandeVirementV3NomFichier { get; set; }
        public string depotServitudeRetourVirementV3NomFichier { get; set; }
        public string depotAttestationProprieteRetourVirementV3NomFichier { get; set; }
        public string depotRegularisationRetourVirementV3NomFichier { get; set; }
        public string depotFactureRetourVirementV3NomFichier { get; set; }
        public string renouvellementRetourVirementV3NomFichier { get; set; }
        /// <summary>
        /// The RIB fields near the top and these IBAN zones are held side by side; nothing here
        /// keeps them consistent or chooses between them.
        /// </summary>
        public string utilisationRibIban { get; set; }
        public string ibanZonePays { get; set; }
        public string ibanZoneBban { get; set; }
        public string ibanZoneBic { get; set; }
        public string ibanDomiciliationCompte { get; set; }
        /// <summary>
        /// Size limits are whole megabytes in ints; this one, the critical size and the
        /// deed-plus-mention maximum below are independent, with no ordering enforced between them.
        /// </summary>
        public int micenTailleMaxActesEnMo { get; set; }
        public string micenEtat { get; set; }
        public bool bordereauTriChronologiqueFormalites { get; set; }
        public string formaliteDroits { get; set; }
        public bool acteGestionHistoriqueMatrimonial { get; set; }
        public string numeroLotEnChiffresEtLettres { get; set; }
        public string siret { get; set; }
        public int micenTailleCritiqueActesEnMo { get; set; }
        public int micenTailleMaximaleActeEtMentionEnMo { get; set; }
        public string csnNumero { get; set; }
        public bool envoiJournalierRadarV2 { get; set; }
        public string choixMicenOrdreAnnexes { get; set; }
        public bool modificationReferencesAutomatiques { get; set; }
        public string urlNouvelleCompta { get; set; }
        public string logicielComptaType { get; set; }
        public string cheminComptaxe { get; set; }
        /// <summary>
        /// Three numbered pairs of day count and label; each day count belongs with the label of
        /// the same number only through naming.
        /// </summary>
        public int dateSensible1AlerteNbJours { get; set; }
        public string dateSensible1Libelle { get; set; }
        public int dateSensible2AlerteNbJours { get; set; }
        public string dateSensible2Libelle { get; set; }
        public int dateSensible3AlerteNbJours { get; set; }
        public string dateSensible3Libelle { get; set; }
        public string denominationActeNotaireSalarie { get; set; }
        public string prototypeCourrierVueDefaut { get; set; }
        public string micenVersion { get; set; }
        public int micenTailleNoteEnMo { get; set; }
        public bool dateEnvoiAutoGereDansProduits { get; set; }
        public string comptabilisationMotsNuls { get; set; }
        public string tableauSignature { get; set; }
        public bool hebergeSurCloud { get; set; }
        public int alerteModele1NbJours { get; set; }
        /// <summary>
        /// The start hour is kept as text while the next start below is a DateTime; an absent next
        /// start reads as DateTime.MinValue.
        /// </summary>
        public string sixiemeSensTraitementHeureDemarrage { get; set; }
        public System.DateTime sixiemeSensTraitementProchainDemarrage { get; set; }
        public string situationChoixParDefaut { get; set; }
        public string lotsDesignationAvecTantiemes { get; set; }
        public string requisitionDefautTypeSuivi { get; set; }
        public string acteFormatageNbPages { get; set; }
        public bool airmailConfirmerRdvParSms { get; set; }
        public string airmailConfirmationRdvMessage { get; set; }
        public bool airmailRappelerRdvParSms { get; set; }
        public string airmailRappelMessage { get; set; }
        public int airmailRappelNbJour { get; set; }
        public string airmailServeur { get; set; }
        public string micenMailAjout { get; set; }
        public bool genererLieuDitEtude { get; set; }
        public string urlSupportDematerialiseReal { get; set; }
        public System.DateTime annuaireNotairesRmnDerniereMaj { get; set; }
        public int micenNombreMentions { get; set; }
        public int micenNombreNotes { get; set; }
        public string micenTexteMail { get; set; }
        public bool scanDocActif { get; set; }
        public string urlStockAnf { get; set; }
        public bool depotV2Actif { get; set; }
        public string dateDerniereDemandeFusionSPF { get; set; }
        public string urlRefSafer { get; set; }
        public bool repriseLibelleDossierCreationActe { get; set; }
        public bool rebalisageAuto { get; set; }

        /// <summary>
        /// Sets nothing: strings, lists, the dictionary and adresse stay null, numbers 0, flags
        /// false and DateTime members DateTime.MinValue until filled.
        /// </summary>
        public ConstantesPortail() { }
    }

    /// <summary>
    /// Four typed slots, each a code and a start version; any slot stays null when absent from the
    /// input.
    /// </summary>
    public class Projetpilotemap
    {
        public PERVALV4 PERVALV4 { get; set; }
        public Depotv2 depotV2 { get; set; }
        public Accesportailanf accesPortailANF { get; set; }
        public Demandescomplementairesanf demandesComplementairesANF { get; set; }

        public Projetpilotemap() { }
    }

    /// <summary>
    /// This class and the three below share the same two string members but are distinct types, so
    /// code written for one does not accept another.
    /// </summary>
    public class PERVALV4
    {
        public string projetPiloteCode { get; set; }
        public string versionDebut { get; set; }

        public PERVALV4() { }

    }

    public class Depotv2
    {
        public string projetPiloteCode { get; set; }
        public string versionDebut { get; set; }

        public Depotv2() { }

        }

    public class Accesportailanf
    {
        public string projetPiloteCode { get; set; }
        public string versionDebut { get; set; }

        public Accesportailanf() { }
    }
    public class Demandescomplementairesanf
    {
        public string projetPiloteCode { get; set; }
        public string versionDebut { get; set; }
        public Demandescomplementairesanf() { }
    }
}
