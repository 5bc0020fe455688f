/*
 * The repository of the office's entities. It holds the single notarial office entity, shared with
 * the managers that load it.
 */
namespace Authentic.Data
{
	public class Entrepot
	{
		public Notariat.Etude.Etude EtudeNotariale { get; private set; }

		public void SetEtudeNotariale(Notariat.Etude.Etude pEtude)
		{
			EtudeNotariale = pEtude;
		}
	}
}
