/*
 * Two implementations of a keyed relation from K to O, each exposing keys, items, a key indexer
 * and enumeration as QualifiedRelation pairs. DictionaryQualifiedRelationship reads a stored
 * IDictionary; ExplicitEnumerableQualifiedRelationship pairs a key sequence with a Selection
 * delegate that computes each item when asked. Enumeration in both is lazy and reads the
 * underlying source afresh on every pass.
 */
using Authentic;
using System.Collections.Generic;

namespace Authentic.Utile
{
    /// <summary>
    /// Immutable pair of a key and the item it maps to, created during enumeration.
    /// </summary>
    public struct QualifiedRelation<K, O>
    {
        public QualifiedRelation(K _key, O _item)
        {
            Key = _key;
            Item = _item;
        }

        public K Key { get; }

        public O Item { get; }

        
    }

    /// <summary>
    /// Implémente une relation qualifiée <K, O> (un Dictionaire, ou une
    /// relation one-to-many, ou une DQL Map).
    /// </summary>
    /// <typeparam name="K">Clé</typeparam>
    /// <typeparam name="O">Objet</typeparam>
    public class DictionaryQualifiedRelationship<K, O>
        : IEnumerableQualifiedRelationship<K, O>
    {
        public DictionaryQualifiedRelationship() {
            Dictionary = new Dictionary<K, O>();
        }

        /// <summary>
        /// Keeps the given dictionary reference, so later changes to that dictionary show through
        /// this relation.
        /// </summary>
        public DictionaryQualifiedRelationship(IDictionary<K, O> dico) {
            Dictionary = dico;
        }

        public IDictionary<K, O> Dictionary { get; }

        public O this[K key]
        {
            // A null key or a key absent from the dictionary returns default(O), null for
            // reference types, instead of throwing.
            get {
                O val = default(O);
                if (key != null)
                    Dictionary.TryGetValue(key, out val);
                return val;
            }
        }

        public System.Collections.Generic.IEnumerator<QualifiedRelation<K, O>> GetEnumerator()
        {
            foreach (KeyValuePair<K, O> kvp in Dictionary)
                yield return new QualifiedRelation<K, O>(kvp.Key, kvp.Value);
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerable<K> Keys => Dictionary.Keys;

        public IEnumerable<O> Items => Dictionary.Values;
    }

    /// <summary>
    /// Relation DQL qui invoque simplement des fonctions paramétrisées
    /// pour gérer les clés et les objets.
    /// </summary>
    public class ExplicitEnumerableQualifiedRelationship<K, O>
        : IEnumerableQualifiedRelationship<K, O>
    {
        public delegate O Selection(K obj);

        public ExplicitEnumerableQualifiedRelationship(IEnumerable<K> dico, Selection sel)
        {
            Enumerable = dico;
            Select = sel;
        }

        public IEnumerable<K> Enumerable { get; }

        public Selection Select { get; }

        /// <summary>
        /// Calls Select for any key, including ones not in Enumerable, and keeps no result between
        /// calls.
        /// </summary>
        public O this[K key]
        {
            get {
                return Select(key);
            }
        }

        public System.Collections.Generic.IEnumerator<QualifiedRelation<K, O>> GetEnumerator()
        {
            // Select runs once per key on every enumeration, so a costly or side-effecting
            // delegate runs again on each pass.
            foreach (K key in Enumerable)
                yield return new QualifiedRelation<K, O>(key, Select(key));
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerable<K> Keys => Enumerable;

        public IEnumerable<O> Items
        {
            get {
                foreach (K k in Enumerable)
                    yield return Select(k);
            }
        }
    }
}
