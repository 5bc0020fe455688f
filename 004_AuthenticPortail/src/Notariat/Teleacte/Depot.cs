/*
 * A tele-deed filing: its id and its type, a full filing (Integral) or deeds only (Actes).
 */
namespace Authentic.Notariat.Teleacte
{
	public class Depot
	{
		public enum E_TypeDepot { Integral, Actes }

		public string Id { get; private set; }

		public E_TypeDepot TypeDepot { get; set; }

		public Depot(string pId)
		{
			Id = pId;
		}
	}
}
