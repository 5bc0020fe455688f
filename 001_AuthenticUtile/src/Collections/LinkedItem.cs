/*
 * Turns a sequence into a chain of nodes built lazily as it is walked: all nodes share one
 * enumerator, and a node reads the following element only the first time its Next is read, then
 * keeps it. AsLinkedEnumeration yields the first node and follows Next, so the source is read once
 * and nodes already handed out keep their links. Head follows Previous links back, while Tail and
 * After read the rest of the source.
 */
using System.Collections.Generic;

namespace Authentic.Utile.Collections
{
    /// <summary>
    /// Elément d'une énumération chaînée : l'élément suivant n'est lu dans la source qu'au premier accès à Next.
    /// </summary>
    internal class LinkedItem<T> : ILinkedItem<T>
    {
        private readonly IEnumerator<T> _source;
        private LinkedItem<T> _next;
        /// <summary>
        /// Needed apart from _next, because a null _next also means the end was reached; without
        /// the flag each later read would call MoveNext again.
        /// </summary>
        private bool _nextRead;

        internal LinkedItem(T item, int index, LinkedItem<T> previous, IEnumerator<T> source)
        {
            Item = item;
            Index = index;
            Previous = previous;
            _source = source;
        }

        public T Item { get; }
        public int Index { get; }
        public ILinkedItem<T> Previous { get; }

        /// <summary>
        /// Null at the end of the source.
        /// </summary>
        public ILinkedItem<T> Next
        {
            get
            {
                if (!_nextRead)
                {
                    _nextRead = true;
                    // The shared enumerator always sits on the newest node, since a node exists
                    // only after its predecessor's Next was read; so this yields the element right
                    // after this one, at index 3 after index 2.
                    if (_source.MoveNext())
                        _next = new LinkedItem<T>(_source.Current, Index + 1, this, _source);
                }
                return _next;
            }
        }

        public ILinkedItem<T> Head
        {
            get
            {
                ILinkedItem<T> item = this;
                while (item.Previous != null)
                    item = item.Previous;
                return item;
            }
        }

        public ILinkedItem<T> Tail
        {
            get
            {
                ILinkedItem<T> item = this;
                // Reads the rest of the source through Next; on an endless source this never
                // returns.
                while (item.Next != null)
                    item = item.Next;
                return item;
            }
        }

        public IEnumerable<ILinkedItem<T>> After
        {
            get
            {
                for (var item = Next; item != null; item = item.Next)
                    yield return item;
            }
        }
    }

    public static class LinkedItemEx
    {
        /// <summary>
        /// Enumère la source sous forme d'éléments chaînés (Item, Next lu à la demande).
        /// </summary>
        public static IEnumerable<ILinkedItem<T>> AsLinkedEnumeration<T>(this IEnumerable<T> source)
        {
            var enumerator = source.GetEnumerator();
            // An empty source yields nothing and builds no node.
            if (!enumerator.MoveNext())
                yield break;
            for (ILinkedItem<T> item = new LinkedItem<T>(enumerator.Current, 0, null, enumerator); item != null; item = item.Next)
                yield return item;
        }
    }
}
