/*
 * Turns the portal's combined records into notarial domain objects. For each entry in the
 * dictionary returned by the Teleacte or Perval service, it builds a container with its dossier,
 * and a sous-dossier with its acte. For a filing it also builds the depot. The acte's sous-dossier
 * is then attached to the dossier, and all of it is wrapped in one result object. The
 * Charger*Portail helpers build every object fresh on each call, so nothing is shared between
 * entries or between calls.
 */
using System.Collections.Generic;
using Authentic.Portail.Data;
using Authentic.Portail.Services;
using Microsoft.VisualBasic.CompilerServices;

namespace Authentic.Portail
{
	public class DossierManager
	{
		private Common.Logging.ILog log = Common.Logging.LogManager.GetLogger(typeof(DossierManager));

		/// <summary>
		/// Renseigne les info dossiers depots
		/// </summary>
		public List<DossierActeDepot> ChargerInfosDepotFromReadInfosDossierDepots(ITeleacteService wsPortailTeleacte, List<int> listeIdDepot)
			{
			var getInfosDossierDepot = wsPortailTeleacte.ReadInfosDossierDepots(listeIdDepot);
			List<DossierActeDepot> lstInfosDossierDepot = new List<DossierActeDepot>();
			// Results come out in the dictionary's enumeration order, and an empty dictionary
			// gives an empty list.
			foreach (var keyDepot in getInfosDossierDepot.Keys)
				{
				DossierActeDepotPortail wsDossierActeDepot = getInfosDossierDepot[keyDepot];
				Authentic.Notariat.Dossier dossier = ChargerDossierPortail(wsDossierActeDepot.dossier);
				Authentic.Notariat.Actes.Acte acte = ChargerActePortail(wsDossierActeDepot.acte);
				Authentic.Notariat.Teleacte.Depot depot = ChargerDepotPortail(wsDossierActeDepot.depot);
				// Both trees are built apart first. This call links the acte's sous-dossier under
				// the dossier, so the wrapper sees one connected tree from container down to acte.
				dossier.AddSousDossier(acte.SousDossier);
				DossierActeDepot dossierActeDepot = new DossierActeDepot(dossier, acte, depot);
				lstInfosDossierDepot.Add(dossierActeDepot);
				}

			return lstInfosDossierDepot;
			}

		/// <summary>
		/// Renseigne les info dossiers depots
		/// </summary>
		public List<DossierActePerval> ChargerInfosDepotFromReadInfosDossierPerval(IPervalService wsPortailPerval, List<int> listeIdDepot)
			{
			var getInfosDossierDepot = wsPortailPerval.ReadInfosDossierPerval(listeIdDepot);
			List<DossierActePerval> lstInfosDossierDepot = new List<DossierActePerval>();
			foreach (var keyDepot in getInfosDossierDepot.Keys)
				{
				DossierActePervalPortail wsDossierActeDepot = getInfosDossierDepot[keyDepot];
				Authentic.Notariat.Dossier dossier = ChargerDossierPortail(wsDossierActeDepot.dossier);
				Authentic.Notariat.Actes.Acte acte = ChargerActePortail(wsDossierActeDepot.acte);
				dossier.AddSousDossier(acte.SousDossier);
				// Perval records carry no depot, so the dictionary key and the message id are
				// passed straight into the wrapper.
				DossierActePerval dossierActeDepot = new DossierActePerval(dossier, acte, keyDepot, wsDossierActeDepot.IdMessage);
				lstInfosDossierDepot.Add(dossierActeDepot);
				}

			return lstInfosDossierDepot;
			}

		public Authentic.Notariat.Dossier ChargerDossierPortail(DossierPortail pDossierPortail)
			{
			// Names are built by prefixing the portal numbers: containerNumero 7 and numero 42
			// give "container7" and "dossier42". Two entries in the same container still get two
			// distinct Container objects.
			Authentic.Notariat.Container container = new Authentic.Notariat.Container("container" + pDossierPortail.containerNumero);
			Authentic.Notariat.Dossier dossier = new Authentic.Notariat.Dossier(container, "dossier" + pDossierPortail.numero);
			container.AddDossier(dossier);

			return dossier;
			}

		public Authentic.Notariat.Actes.Acte ChargerActePortail(ActePortail pActePortail)
			{
			// A sousDossierNumero of 3 gives the name "Sous3", and the acte is registered in it
			// below.
			Authentic.Notariat.SousDossier sousDossier = new Authentic.Notariat.SousDossier("Sous" + pActePortail.sousDossierNumero);
			Authentic.Notariat.Actes.Acte acte = new Authentic.Notariat.Actes.Acte(sousDossier, pActePortail.acteId.ToString());
			// Conversions.ToDate applies Visual Basic conversion rules and throws when a value
			// cannot be read as a date.
			acte.DateCreation = Conversions.ToDate(pActePortail.ouvertureDate);
			acte.DateSignature = Conversions.ToDate(pActePortail.signatureDate);

			sousDossier.AddActe(acte);

			return acte;
			}

		public Authentic.Notariat.Teleacte.Depot ChargerDepotPortail(DepotPortail pDepotPortail)
			{
			Authentic.Notariat.Teleacte.Depot depot = new Authentic.Notariat.Teleacte.Depot(pDepotPortail.depotId.ToString());
			// The match is exact and case-sensitive. Any other value, null included, leaves
			// TypeDepot as the Depot constructor set it.
			switch (pDepotPortail.typeDepot)
				{
				case "REQUI":
					depot.TypeDepot = Authentic.Notariat.Teleacte.Depot.E_TypeDepot.Integral;
					break;

				case "ACTE":
					depot.TypeDepot = Authentic.Notariat.Teleacte.Depot.E_TypeDepot.Actes;
					break;

				}
			return depot;
			}
		}
	}
