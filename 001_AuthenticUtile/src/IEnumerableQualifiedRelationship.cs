/*
 * Combines key-based lookup with enumeration of relations, and exposes the keys and items
 * separately.
 */
using System.Collections.Generic;

namespace Authentic.Utile
{
    public interface IEnumerableQualifiedRelationship<K, O> : IQualifiedRelationship<K, O>, IEnumerable<QualifiedRelation<K, O>>
    {
        IEnumerable<K> Keys { get; }
        IEnumerable<O> Items { get; }
    }
}
