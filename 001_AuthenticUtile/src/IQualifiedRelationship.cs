/*
 * Maps a key to an item through a read-only indexer.
 */
namespace Authentic.Utile
{
    public interface IQualifiedRelationship<K, O>
    {
        O this[K key] { get; }
    }
}
