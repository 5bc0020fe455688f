/*
 * Defines read-only contracts for a linked item that exposes its value, index and neighbouring
 * items, and for two bi-dictionaries that look up in both directions. Each lookup follows the Try
 * pattern: it returns a bool and places the result in an out parameter.
 */
using System;
using System.Collections;
using System.Collections.Generic;

#region Linked item
namespace Authentic.Utile.Collections
{
    public interface ILinkedItem<out T>
    {
        T Item { get; }
        int Index { get; }

        ILinkedItem<T> Previous { get; }
        ILinkedItem<T> Next { get; }
        ILinkedItem<T> Head { get; }
        ILinkedItem<T> Tail { get; }

        IEnumerable<ILinkedItem<T>> After { get; }
    }
}
#endregion

#region Read-only bi-dictionaries
namespace Authentic.Utile.Collections
{
    public interface IOneToManyReadOnlyBiDictionary<TFirst, TSecond>
    {
        IEnumerable<TFirst> Firsts { get; }

        IEnumerable<TSecond> Seconds { get; }

        bool TryGetByFirst(TFirst first, out IEnumerable<TSecond> seconds);

        /// <summary>
        /// Yields a single first for each second, where the many-to-many form yields a sequence of
        /// firsts.
        /// </summary>
        bool TryGetBySecond(TSecond second, out TFirst first);
    }

    public interface IManyToManyReadOnlyBiDictionary<TFirst, TSecond>
    {
        IEnumerable<TFirst> Firsts { get; }

        IEnumerable<TSecond> Seconds { get; }

        bool TryGetByFirst(TFirst first, out IEnumerable<TSecond> seconds);

        bool TryGetBySecond(TSecond second, out IEnumerable<TFirst> firsts);
    }
}
#endregion
