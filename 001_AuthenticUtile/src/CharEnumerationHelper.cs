using System;
using Authentic.Utile.Collections;
using System.Text;

namespace Authentic.Utile {
  /// <summary>
  /// Classe permettant d'obtenir un énumérable de char et d'effectuer des opérations basiques
  /// sur des chaînes de caractères sans en créer une system.
  /// </summary>
  public class CharEnumerationHelper
    : System.Collections.Generic.IEnumerable<char> {
    /// <summary>
    /// Initialise un nouveau CharEnumerationHelper.
    /// </summary>
    /// <param name="chars">Enumérable de char pour le this</param>
    internal CharEnumerationHelper(System.Collections.Generic.IEnumerable<char> chars) {
      Enumeration = chars;
    }

    /// <summary>
    /// Enumérable de char du this.
    /// </summary>
    private System.Collections.Generic.IEnumerable<char> Enumeration { get; }

    /// <summary>
    /// Retourne un énumérateur de char sur this.
    /// </summary>
    public System.Collections.Generic.IEnumerator<char> GetEnumerator() {
      return Enumeration.GetEnumerator();
    }
    
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
      return Enumeration.GetEnumerator();
    }
    
    /// <summary>
    /// Retourne une chaîne de caractère à partir du this.
    /// </summary>
    public string AsString() {
      var builder = new StringBuilder();
      foreach(var c in Enumeration)
        builder.Append(c);
      return builder.ToString();
    }
    
    /// <summary>
    /// Indique si la chaîne contient search.
    /// </summary>
    public bool Contains(string search, int startIndex = 0, StringComparison stringComparison = StringComparison.Ordinal) {
      return IndexOf(search, startIndex, stringComparison) >= 0;
    }
    
    /// <summary>
    /// Retourne l'index de search dans this ou -1 si non trouvé.
    /// </summary>
    public int IndexOf(string search, int startIndex = 0, StringComparison stringComparison = StringComparison.Ordinal) {
      if(search == null)
        throw new ArgumentNullException("search");
      // An empty search matches at startIndex without the bounds check below, even when startIndex
      // is negative or past the end.
      if(search == string.Empty)
        return startIndex;
      if(startIndex < 0)
        throw new ArgumentOutOfRangeException("startIndex");
      // Only ordinal matching is supported, because characters are compared one by one.
      if(stringComparison != StringComparison.Ordinal)
        throw new ArgumentException("Veuillez utiliser StringComparison.Ordinal.", "stringComparison");
      
      var index = -1;
      
      var enumeration = Enumeration.AsLinkedEnumeration();
      var enumerator = enumeration.GetEnumerator();
      bool endOfContent = false;
      // The linked form lets each start position look ahead through Next without restarting the
      // outer enumerator.
      while(!(endOfContent = !enumerator.MoveNext())) {
        index++;

        if(index < startIndex)
          continue;
        
        var searchIndex = 0;
        var searchList = enumerator.Current;
        // On a mismatch the inner loop stops and the outer loop moves on by one character, so
        // overlapping matches are found.
        while(searchList.Item == search[searchIndex]) {
          searchIndex++;
          if(searchIndex >= search.Length) {
            return index;
          }
          searchList = searchList.Next;
          // Running out of characters in a partial match ends the search, because no later start
          // could fit the search text either.
          if(searchList == null)
            return -1;
        }
      }
      // The end was reached before startIndex, so the start was out of range; a startIndex equal
      // to the length (0 for an empty sequence) is allowed, as for String.IndexOf.
      if(index + 1 < startIndex)
        throw new ArgumentOutOfRangeException("startIndex");
      return -1;
    }
  }
}
