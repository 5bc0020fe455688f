/*
 * Extension helpers for decimal and decimal? values: nullable parsing, null defaults, integer
 * conversions, rounding, and null-aware comparison and arithmetic. Most null-aware methods take a
 * nullAsZero flag; when true a missing operand counts as zero, and when false a value compared
 * with null counts as unequal while arithmetic gives null. The methods keep no state.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Authentic.Utile
{
    public static class DecimalEx
    {
        /// <summary>
        /// Returns null for any text decimal.TryParse rejects, including null or empty input;
        /// parsing follows the current culture, so "1,5" reads as 1.5 only where the comma is the
        /// decimal separator.
        /// </summary>
        public static decimal? ParseToNullable(string str)
        {
            decimal val;
            if (decimal.TryParse(str, out val))
                return val;
            return null;
        }

        public static decimal ValueOrZero(this decimal? d)
        {
            if (d.HasValue)
                return d.Value;
            else
                return 0.0M;
        }

        public static decimal ValueOrOne(this decimal? d)
        {
            if (d.HasValue)
                return d.Value;
            else
                return 1M;
        }

        /// <summary>
        /// decimal.ToInt16 drops the fraction toward zero (2.9 gives 2, -2.9 gives -2) and throws
        /// OverflowException outside the Int16 range; ToInt32, ToInt64 and AsLong behave the same
        /// for their ranges.
        /// </summary>
        public static short ToInt16(this decimal d)
        {
            return decimal.ToInt16(d);
        }
 
        public static int ToInt32(this decimal d)
        {
            return decimal.ToInt32(d);
        }

        public static long ToInt64(this decimal d)
        {
            return decimal.ToInt64(d);
        }

        public static long AsLong(this decimal d)
        {
            return decimal.ToInt64(d);
        }

        public static long? AsLong(this decimal? d)
        {
            if (d.HasValue)
                return decimal.ToInt64(d.Value);
            return null;
        }

        /// <summary>
        /// With nullAsZero true, 5 against null is different but 0 against null is not; with it
        /// false, any value against null is different. Two nulls are never different.
        /// </summary>
        public static bool IsDifferentOf(this decimal? x, decimal? y, bool nullAsZero = true)
        {
            if (x.HasValue && y.HasValue)
                return x.Value != y.Value;
            if (x.HasValue)
                return nullAsZero ? (x.Value != 0m) : true;
            if (y.HasValue)
                return nullAsZero ? (y.Value != 0m) : true;
            return false; // x and y are both N U L L ... so they are equals actually.
        }

        public static bool IsEqualTo(this decimal? x, decimal? y, bool nullAsZero = true)
        {
            if (x.HasValue && y.HasValue)
                return x.Value == y.Value;
            if (x.HasValue)
                return nullAsZero ? (x.Value == 0m) : false;
            if (y.HasValue)
                return nullAsZero ? (y.Value == 0m) : false;
            return true; // x and y are both N U L L ... so they are equals actually.
        }

        /// <summary>
        /// Returns true for an empty argument list or when every element is null or 0.
        /// </summary>
        public static bool AreNothingOrZero(params decimal?[] refs)
        {
            foreach (decimal? i in refs)
            {
                if (i.HasValue)
                {
                    if (i.Value != 0m)
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Nullable + Nullable can be done simply by using opérator +, but in some cases
        /// nulls should be treatend as zero.
        /// </summary>
        public static decimal? Add(decimal? x, decimal? y, bool nullAsZero = true)
        {
            // With nullAsZero, 3 plus null gives 3 and null plus null gives 0; without it, any
            // null operand gives null.
            if ( x.HasValue && y.HasValue )
                return x.Value + y.Value;
            if (nullAsZero)
            {
                if (x.HasValue)
                    return  x.Value;
                if (y.HasValue)
                    return  y.Value;
                return 0m;
            }
            return null;
        }

        /// <summary>
        /// Unlike Add, a single missing factor gives 0, or null when nullAsZero is false, because a
        /// null taken as zero makes the product zero.
        /// </summary>
        public static decimal? Mult(this decimal? d, decimal? m, bool nullAsZero = true)
        {
            if (d.HasValue && m.HasValue)
                return d.Value * m.Value;
            if (d.HasValue)
                return nullAsZero ? (decimal?)0m : null;
            if (m.HasValue)
                return nullAsZero ? (decimal?)0m : null;
            return null;
        }

        /// <summary>
        /// A present dividend over a null divisor throws DivideByZeroException when nullAsZero is
        /// true, while a null dividend over a present divisor gives 0; a present zero divisor also
        /// throws, from decimal division itself.
        /// </summary>
        public static decimal? Div(this decimal? d, decimal? m, bool nullAsZero = true)
        {
            if (d.HasValue && m.HasValue)
                return d.Value / m.Value;
            if (d.HasValue) {
                if (nullAsZero)
                    throw new DivideByZeroException("Le diviseur est null.");
                return null;
            }
            if (m.HasValue)
                return nullAsZero ? (decimal?)0m : null;
            return null;
        }

        /// <summary>
        /// decimal.Round with a digit count rounds midpoints to even, so 2.5 gives 2 and 3.5 gives
        /// 4; digits outside 0 to 28 throw ArgumentOutOfRangeException.
        /// </summary>
        public static decimal Round(this decimal d, int digits = 0)
        {
            return decimal.Round(d, digits);
        }

        public static decimal? Round(this decimal? d, int digits = 0)
        {
            if (d.HasValue)
                return decimal.Round(d.Value, digits);
            return null;
        }
    }
}
