using System.Collections.Generic;
using System.Collections.Specialized;

namespace Authentic.Utile
{
    /// <summary>
    /// Extensions sur les énumérables et collections.
    /// </summary>
    public static class EnumerableEx
    {
        /// <summary>
        /// Indique si l'énumérable ne contient aucun élément (seul le premier élément est lu).
        /// </summary>
        public static bool IsEmpty<T>(this IEnumerable<T> enumerable)
        {
            using (var enumerator = enumerable.GetEnumerator())
                return !enumerator.MoveNext();
        }

        /// <summary>
        /// Indique si la liste est null ou vide.
        /// </summary>
        public static bool IsNullOrEmpty<T>(this List<T> list)
        {
            return list == null || list.Count == 0;
        }

        /// <summary>
        /// Indique si le dictionnaire est null ou vide.
        /// </summary>
        public static bool IsNullOrEmpty(this StringDictionary dictionary)
        {
            return dictionary == null || dictionary.Count == 0;
        }
    }
}
