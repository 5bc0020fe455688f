/*
 * Finds a country by its French label in the table of the countries the office deals with. The
 * label is compared without regard to case or surrounding spaces; an unknown or empty label gives
 * null.
 */
using System;
using System.Linq;

namespace Authentic.Notariat.Localisation
{
	public static class PaysManager
	{
		private static readonly Pays[] lPays =
		{
			new Pays("FR", "France"), new Pays("BE", "Belgique"), new Pays("CH", "Suisse"),
			new Pays("LU", "Luxembourg"), new Pays("MC", "Monaco"), new Pays("DE", "Allemagne"),
			new Pays("ES", "Espagne"), new Pays("IT", "Italie"), new Pays("PT", "Portugal"),
			new Pays("GB", "Royaume-Uni"), new Pays("NL", "Pays-Bas"), new Pays("AD", "Andorre")
		};

		public static Pays FindPays(string pPaysLibelle)
		{
			string lLibelle = (pPaysLibelle ?? "").Trim();
			return lPays.FirstOrDefault(p => string.Equals(p.Libelle, lLibelle, StringComparison.OrdinalIgnoreCase));
		}
	}
}
