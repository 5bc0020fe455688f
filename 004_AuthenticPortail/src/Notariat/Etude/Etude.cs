/*
 * The notarial office: its CRPCEN number and its address.
 */
using Authentic.Notariat.Localisation;

namespace Authentic.Notariat.Etude
{
	public class Etude
	{
		public string Crpcen { get; set; }

		public AdresseGenerique Adresse { get; set; }
	}
}
