/*
 * Extension helpers for long and long?: nullable parsing, null defaults returned as decimal,
 * conversions to double, decimal, short and int, and null-aware comparison, multiplication and
 * division that follow the same nullAsZero rules as the decimal helpers. The narrowing conversions
 * are plain casts, and the nullable ToShort and ToInt forward to ToInt16 and ToInt32.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Authentic.Utile
{
    public static class LongEx
    {
        public static long? ParseToNullable(string str)
        {
            long val;
            if (long.TryParse(str, out val))
                return val;
            return null;
        }

        /// <summary>
        /// Returns decimal rather than long; the long converts implicitly and exactly.
        /// </summary>
        public static decimal ValueOrZero(this long? d)
        {
            if (d.HasValue)
                return d.Value;
            else
                return 0.0M;
        }

        public static decimal ValueOrOne(this long? d)
        {
            if (d.HasValue)
                return d.Value;
            else
                return 1M;
        }

        /// <summary>
        /// Values beyond 2^53 in magnitude may not convert to double exactly.
        /// </summary>
        public static double ToDouble(this long d) {
            return (double)d;
        }

        public static double? ToDouble(this long? d) {
            if (d.HasValue)
                return (double)d.Value;
            return null;
        }

        public static decimal ToDecimal(this long d)
        {
            return (decimal)d;
        }

        public static decimal? AsDecimal(this long? d)
        {
            if (d.HasValue)
                return (decimal)d.Value;
            return null;
        }

        /// <summary>
        /// Plain cast: in an unchecked context, the C# default, the high bits are dropped, so 70000
        /// becomes 4464; under checked compilation it throws OverflowException instead.
        /// </summary>
        public static short ToShort(this long d)
        {
            return (short)d;
        }


        public static short ToInt16(this long d)
        {
            return (short)d;
        }

        public static int ToInt(this long d)
        {
            return (int)d;
        }


        public static int ToInt32(this long d)
        {
            return (int)d;
        }

        public static short? ToShort(this long? d)
        {
            // The LongEx prefix selects the long? overload of ToInt16, so null stays null.
            return LongEx.ToInt16(d);
        }

        public static short? ToInt16(this long? d)
        {
            if (d.HasValue)
                return (short)d.Value;
            return null;
        }

        public static int? ToInt(this long? d)
        {
            return LongEx.ToInt32(d);
        }

        public static int? ToInt32(this long? d)
        {
            if (d.HasValue)
                return (int)d.Value;
            return null;
        }

        /// <summary>
        /// With nullAsZero true, 0 against null counts as equal and 5 against null as different;
        /// with it false, any value against null is different.
        /// </summary>
        public static bool IsDifferentOf(this long? x, long? y, bool nullAsZero = true)
        {
            if (x.HasValue && y.HasValue)
                return x.Value != y.Value;
            if (x.HasValue)
                return nullAsZero ? (x.Value != 0) : true;
            if (y.HasValue)
                return nullAsZero ? (y.Value != 0) : true;
            return false; // x and y are both N U L L ... so they are equals actually.
        }

        public static bool IsEqualTo(this long? x, long? y, bool nullAsZero = true)
        {
            if (x.HasValue && y.HasValue)
                return x.Value == y.Value;
            if (x.HasValue)
                return nullAsZero ? (x.Value == 0) : false;
            if (y.HasValue)
                return nullAsZero ? (y.Value == 0) : false;
            return true; // x and y are both N U L L ... so they are equals actually.
        }

        public static bool AreNothingOrZero(params long?[] refs)
        {
            foreach (long? i in refs)
            {
                if (i.HasValue)
                {
                    if (i.Value != 0)
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Product overflow wraps in an unchecked context; a single null factor gives 0, or null
        /// when nullAsZero is false.
        /// </summary>
        public static long? Mult(this long? x, long? y, bool nullAsZero = true)
        {
            if (x.HasValue && y.HasValue)
                return x.Value * y.Value;
            if (x.HasValue)
                return nullAsZero ? (long?)0 : null;
            if (y.HasValue)
                return nullAsZero ? (long?)0 : null;
            return null;
        }

        /// <summary>
        /// Integer division truncates toward zero (7 / 2 is 3, -7 / 2 is -3) and a zero divisor
        /// throws DivideByZeroException; a null divisor with a present dividend also throws when
        /// nullAsZero is true.
        /// </summary>
        public static long? Div(this long? x, long? y, bool nullAsZero = true)
        {
            if (x.HasValue && y.HasValue)
                return x.Value / y.Value;
            if (x.HasValue)
            {
                if (nullAsZero)
                    throw new DivideByZeroException(); 
                return null;
            }
            if (y.HasValue)
                return nullAsZero ? (long?)0 : null;
            return null;
        }
    }
}
