/*
 * A notary of the office, known by the id of the portal user.
 */
namespace Authentic.Notariat.Etude
{
	public class Notaire
	{
		public long UtilisateurId { get; private set; }

		public Notaire(long pUtilisateurId)
		{
			UtilisateurId = pUtilisateurId;
		}
	}
}
