/*
 * A country: its ISO 3166 code and its French label.
 */
namespace Authentic.Notariat.Localisation
{
	public class Pays
	{
		public string Code { get; private set; }

		public string Libelle { get; private set; }

		public Pays(string pCode, string pLibelle)
		{
			Code = pCode;
			Libelle = pLibelle;
		}
	}
}
