/*
 * Extension and static helpers that test single values and params lists for null or presence, pick
 * a fallback value, and turn a null sequence into an empty one. Each method has overloads split by
 * the struct or class constraint, so Nullable<T> arguments and reference arguments reach different
 * bodies. The list helpers read their arguments left to right, and some stop at the first deciding
 * element. None of them compare the wrapped values themselves.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Authentic.Utile
{
 public static class NullableEx
 {
      /// <summary>
      /// Gives reference types a HasValue test like Nullable&lt;T&gt;, and the class overload of
      /// ValueOr builds on it.
      /// </summary>
      public static bool HasValue<T>(this T o) where T : class
         { return o != null; }

      public static T ValueOr<T>(this T? ti, T d) where T: struct
         { if(ti.HasValue) return ti.Value; else return d; }

      public static T ValueOr<T>(this T ti, T d) where T : class
         { if (ti.HasValue()) return ti; else return d; }

      /// <summary>
      /// When the nullable is empty the target keeps its old content, so d works as a default that
      /// only a present value overwrites.
      /// </summary>
      public static void CopyTo<T>(this T? o, ref T d) where T : struct
         { if (o.HasValue) d = o.Value; } 

      /// <summary>
      /// Assigns unconditionally, so a null reference also overwrites d.
      /// </summary>
      public static void CopyTo<T>(this T o, ref T d)
         { d = o; }

      public static bool IsNull<T>(T rf) where T : class
         { return (rf == null); }

      public static bool IsNull<T>(T? rf) where T : struct
         { return (!rf.HasValue); }

      /// <summary>
      /// An empty params list returns true, because no element was found that has a value.
      /// </summary>
      public static bool AreNull<T>(params T?[] refs) where T : struct
      {
         foreach (T? rf in refs)
         {
            if (rf.HasValue)
               return false;
         }
         return true;
      }

      public static bool AreNull<T>(params T[] refs) where T : class
      {
         foreach (T rf in refs)
         {
            if (rf != null)
               return false;
         }
         return true;
      }

      /// <summary>
      /// Gives the same result as AreNull for every input.
      /// </summary>
      public static bool AreNothing<T>(params T?[] refs) where T : struct
      {
         foreach (T? rf in refs)
         {
            if (rf.HasValue)
               return false;
         }
         return true;
      }

      public static bool AreNothing<T>(params T[] refs) where T : class
      {
         foreach (T rf in refs)
         {
            if (rf != null)
               return false;
         }
         return true;
      }

      /// <summary>
      /// True when every element matches the presence of the first one. For (1, 2) or (null, null)
      /// it returns true, and for (1, null) it returns false at the second element; empty or
      /// single-element lists return true.
      /// </summary>
      public static bool AreValuedOrNull<T>(params T?[] refs) where T : struct
      {
         bool first = true;
         bool firstHasValue = false;
         foreach (T? ref1 in refs)
         {
            if (first)
            {
               firstHasValue = ref1.HasValue;
               first = false;
            }
            else if (ref1.HasValue != firstHasValue)
               return false;
         }
         return true;
      }

      /// <summary>
      /// Empty lists return true here and in AreValued, since no element is missing.
      /// </summary>
      public static bool HaveValue<T>(params T?[] refs) where T : struct
      {
         foreach (T? rf in refs)
         {
            if (!rf.HasValue)
               return false;
         }
         return true;
      }

      public static bool AreValued<T>(params T?[] refs) where T : struct
      {
         foreach (T? rf in refs)
         {
            if (!rf.HasValue)
               return false;
         }
         return true;
      }

      public static bool AreValued<T>(params T[] refs) where T : class
      {
         foreach (T rf in refs)
         {
            if (rf == null)
               return false;
         }
         return true;
      }

      public static bool OneIsValued<T>(params T?[] refs) where T : struct
      {
         foreach (T? rf in refs)
         {
            if (rf.HasValue)
               return true;
         }
         return false;
      }


      /// <summary>
      /// Returns Ref when it has a value and cmp otherwise, the same result as HasValueOrElse
      /// below.
      /// </summary>
      private static T? IfValuedOrElse<T>(this T ? Ref, T ? cmp) where T : struct
      {
         if (!Ref.HasValue)
            return cmp;
         else
            return Ref;
      }

      private static T? HasValueOrElse<T>(this T? Ref, T? cmp) where T : struct
      {
         if (Ref.HasValue)
            return Ref;
         else
            return cmp;
      }

      /// <summary>
      /// Skips empty entries: (null, 4, 7) returns 4, and an empty list or one with only nulls
      /// returns null.
      /// </summary>
      public static T? FirstValuedOrNull<T>(params T?[] refs) where T : struct
      {
         foreach (T? rf in refs)
         {
            if (rf.HasValue)
               return new T?(rf.Value);
         }
         return null;
      }


      /// <summary>
      /// Returns cmp only when Ref has a value; otherwise it returns the empty Ref. The result
      /// therefore has a value only when both inputs do.
      /// </summary>
      private static T? HasValueAndAlso<T>(this T? Ref, T? cmp) where T : struct
      {
         if (Ref.HasValue)
            return cmp;
         else
            return Ref;
      }

      /// <summary>
      /// Stops at the first empty entry: (1, 2, null, 3) returns null, (1, 2) returns 2, and an
      /// empty list returns null.
      /// </summary>
      public static T? FirstNullOrLastValued<T>(params T?[] refs) where T : struct
      {
         T? ret = null;
         foreach (T? rf in refs)
         {
            if (!rf.HasValue)
               return rf;
            ret = rf;
         }
         return ret;
      }

      /// <summary>
      /// Puts inline null checks beside the matching helper calls; every if body is empty, so the
      /// method has no effect.
      /// </summary>
      private static void test()
      {
         int? i = null;
         int? i1 = null;
         if (i.HasValue || i1.HasValue)
         { }
         if (i.HasValueOrElse(i1).HasValue)
         { }
         if (i.HasValue && i1.HasValue)
         { }
         if (i.HasValueAndAlso(i1).HasValue)
         { }
         if (OneIsValued(i, i1)) { }
         if (AreValued(i, i1)) { }
         if (AreValuedOrNull(i, i1)) { }
         if ((i ?? 0) == (i1 ?? 0))
         { }
         if (!(i.HasValue || i1.HasValue) || i.HasValue && i1.HasValue && i.Value == i1.Value)
         { }
         if (AreNull(i, i1) || i == i1)
         { }
         if (i.HasValue && i1.HasValue && i.Value == i1.Value)
         { }
         if ((i.HasValue || i1.HasValue) && (i ?? 0) == (i1 ?? 0))
         { }
      }

      /// <summary>
      /// True only when both sides have values; the values are never compared, so 1 and 2 give
      /// true.
      /// </summary>
      public static bool ComparableAsNotNull<T>(this T? Ref, T? cmp) where T : struct
      {
         if (Ref.HasValue && cmp.HasValue) 
            return true;
         else if (Ref.HasValue && !cmp.HasValue)
            return false;
         else if (!Ref.HasValue && cmp.HasValue)
            return false;
         else // Ref && cmp is null 
            return false;
      }

      public static bool ComparableAsNullIsDifferent<T>(this T? Ref, T? cmp) where T : struct
      {
         if (Ref.HasValue && cmp.HasValue)
            return true;
         else if (Ref.HasValue && !cmp.HasValue)
            return false;
         else if (!Ref.HasValue && cmp.HasValue)
            return false;
         else // Ref && cmp is null 
            return false;
      }

      public static bool ComparableAsNullIsDifferent<T>(this T Ref, T cmp) where T : class
      {
         if (Ref != null && cmp != null)
            return true;
         else if (Ref != null && cmp == null)
            return false;
         else if (Ref == null && cmp != null)
            return false;
         else // Ref && cmp is null 
            return false;
      }

      /// <summary>
      /// False only when both sides are empty; any case where at least one side has a value returns
      /// true.
      /// </summary>
      public static bool ComparableAsNullIsEqual<T>(this T? Ref, T? cmp) where T : struct
      {
         if (Ref.HasValue && cmp.HasValue)
            return true;
         else if (Ref.HasValue && !cmp.HasValue)
            return true;
         else if (!Ref.HasValue && cmp.HasValue)
            return true;
         else // Ref && cmp is null 
            return false;
      }

      public static bool ComparableAsNullIsEqual<T>(this T Ref, T cmp) where T : class
      {
         if (Ref != null && cmp != null)
            return true;
         else if (Ref != null && cmp == null)
            return true;
         else if (Ref == null && cmp != null)
            return true;
         else // Ref && cmp is null 
            return false;
      }

      /// <summary>
      /// A null sequence becomes an empty one, so a foreach over the result does not throw on null.
      /// </summary>
      public static IEnumerable ShouldEnumerate(this IEnumerable enu)
      {
            return enu != null ? enu : System.Linq.Enumerable.Empty<object>();
      }

      public static IEnumerable<E> ShouldEnumerate<E>(this IEnumerable<E> enu)
      {
         return enu != null ? enu : System.Linq.Enumerable.Empty<E>();
      }
   }
}
