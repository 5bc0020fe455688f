/*
 * The office's data, reached through its repository.
 */
namespace Authentic.Data
{
	public class Etude
	{
		public Entrepot Entrepot { get; private set; } = new Entrepot();
	}
}
