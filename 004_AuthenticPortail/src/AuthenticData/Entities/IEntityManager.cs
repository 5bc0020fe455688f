/*
 * A manager of one entity: it exposes the entity and loads, saves or deletes it.
 */
namespace Authentic.Data.Entities
{
	public interface IEntityManager<T>
	{
		T Entite { get; }

		bool Charger();

		bool Sauver();

		bool Supprimer();
	}
}
