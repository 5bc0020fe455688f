using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Globalization;

namespace Authentic.Utile {
  /// <summary>
  /// Extensions de la classe String.
  /// </summary>
  public static class StringEx {
    /// <summary>
    /// Retourne un tableau de string à partir de this, séparés par separator
    /// avec les StringSplitOption options.
    /// </summary>
    public static string[] Split(this string s, string separator, StringSplitOptions options = StringSplitOptions.None) {
      // A null separator is passed through to String.Split, which then splits on white space.
      return s.Split(new string[] {
          separator
        }, options);
    }

    /// <summary>
    /// Indique si this est null ou vide (String.IsNullOrEmpty en extension).
    /// </summary>
    public static bool IsNullOrEmpty(this string s) {
      return String.IsNullOrEmpty(s);
    }

    /// <summary>
    /// Retourne this tronqué à pTaille (primtilif)
    /// </summary>
    public static string Tronquer(this string s, int pTaille, bool pSuspension = false) {
      // With pSuspension the result still fits pTaille, since three characters are left for "...":
      // "abcdefgh" with 6 gives "abc...". A pTaille below 3 makes Substring throw.
      if(s.Length > pTaille) {
        if(pSuspension)
          return s.Substring(0, pTaille - 3) + "...";
        else
          return s.Substring(0, pTaille);
      } else
        return s;
    }

    /// <summary>
    /// Retourne this avec la première lettre en majuscule.
    /// </summary>
    public static string FirstLetterToUpper(this string s) {
      if(String.IsNullOrEmpty(s))
        return s;
      var chars = s.ToCharArray();
      // char.ToUpper uses the current culture.
      chars[0] = char.ToUpper(chars[0]);
      return new string(chars);
    }
    
    /// <summary>
    /// Retourne this avec les accents retirés.
    /// </summary>
    public static string RemoveDiacritics(this string text) {
      // FormD splits an accented letter into its base letter and combining marks, so "é" becomes
      // "e" plus U+0301, which is then dropped.
      var normalizedString = text.Normalize(NormalizationForm.FormD);
      var builder = new StringBuilder();
      
      foreach(var c in normalizedString) {
        var unicodeCategory = CharUnicodeInfo.GetUnicodeCategory(c);
        if(unicodeCategory != UnicodeCategory.NonSpacingMark) {
          builder.Append(c);
        }
      }
      
      // Composed back to FormC so any combinations that remain take their usual single-code-point
      // form.
      return builder.ToString().Normalize(NormalizationForm.FormC);
    }

    /// <summary>
    /// Retourne this encodé en Base64 au format UTF8.
    /// </summary>
    public static byte[] ToBase64(this string s) {
      using(MemoryStream memStream = new MemoryStream()) {
        // StreamWriter uses UTF-8 without a byte order mark, so the bytes are the plain UTF-8
        // text. The name says Base64, but no Base64 conversion is done here.
        StreamWriter W = new StreamWriter(memStream);
        W.Write(s);
        W.Flush();
        // The position is rewound so the reader starts from the first byte written.
        memStream.Position = 0;
        
        var R = new BinaryReader(memStream);
        // The cast limits the data to int.MaxValue bytes.
        return R.ReadBytes((int)memStream.Length);
      }
    }
    
    /// <summary>
    /// Retourne this encodé en Base64 au format UTF8.
    /// </summary>
    public static string ToBase64String(this string s) {
      var bytes = s.ToBase64();
      return Convert.ToBase64String(bytes);
    }
    
    /// <summary>
    /// Retourne une chaîne de caractère à partir de l'enumérable.
    /// </summary>
    public static string AsString(this IEnumerable<char> charSequence) {
      var builder = new StringBuilder();
      foreach(var c in charSequence)
        builder.Append(c);
      return builder.ToString();
    }   
    
    /// <summary>
    /// Retourne un helper sur les chaînes de caractères à partir d'un énumérable.
    /// </summary>
    public static CharEnumerationHelper AsCharEnumerationHelper(this IEnumerable<char> charSequence) {
      return new CharEnumerationHelper(charSequence);
    }
    
    /// <summary>
    /// Retourne un tableau de chaînes de caractère divisées par les délimiteurs.
    /// (obsolète, il suffit d'utiliser Split(string))
    /// </summary>
    public static string[] SplitByString(this string s, string delimiter) {
      return s.Split(new [] { delimiter }, StringSplitOptions.None);
    }
    
    /// <summary>
    /// Cherche stringBefore et stringAfter dans this et retourne les caractères contenus
    /// entre les deux si trouvés.
    /// </summary>
    public static bool TryFindInString(this string s, string stringBefore, string stringAfter, ref string foundContent) {
      return TryFindInString(s, stringBefore, stringAfter, 0, ref foundContent);
    }
    
    /// <summary>
    /// Cherche stringBefore et stringAfter dans this à partir de startIndex et retourne
    /// les caractères contenus entre les deux si trouvés.
    /// </summary>
    public static bool TryFindInString(this string s, string stringBefore, string stringAfter, int startIndex, ref string foundContent) {
      int iPosBefore = s.IndexOf(stringBefore, startIndex);
      if(iPosBefore < 0)
        return false;
      
      // The search for the closing text starts after the opening text, so the two cannot overlap:
      // "[x]" with "[" and "]" gives "x".
      iPosBefore = iPosBefore + stringBefore.Length;
      int iPosAfter = s.IndexOf(stringAfter, iPosBefore);
      if(iPosAfter < 0)
        return false;
      
      // foundContent is changed only on success; on failure the caller's value is left as it was.
      foundContent = s.Substring(iPosBefore, iPosAfter - iPosBefore);
      
      return true;
    }
    
    /// <summary>
    /// Retourne le nombre de fois où searchedString apparaît dans this ou 0.
    /// </summary>
    public static uint Count(this string s, string searchedString) {
      if(String.IsNullOrEmpty(s))
        return 0; 
      if(String.IsNullOrEmpty(searchedString))
        return 0;
      
      uint count = 0;
      int currentIndex = 0;
      // The bound stops once the rest is shorter than the search text; a match moves past its own
      // length, so "aaaa" holds "aa" twice.
      while(currentIndex >= 0 && currentIndex < (s.Length - searchedString.Length + 1)) {
        currentIndex = s.IndexOf(searchedString, currentIndex, StringComparison.Ordinal);
        if(currentIndex >= 0) {
          count++;
          currentIndex += searchedString.Length;
        }
      }
      return count;
    }
  }
}
