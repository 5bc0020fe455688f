/*
 * A postal address: number, street type and name, complement, postcode, town and country.
 */
namespace Authentic.Notariat.Localisation
{
	public class AdresseGenerique
	{
		public string Numero { get; set; }
		public string TypeVoie { get; set; }
		public string NomVoie { get; set; }
		public string Complement { get; set; }
		public string CodePostal { get; set; }
		public string Commune { get; set; }
		public Pays Pays { get; set; }
	}
}
