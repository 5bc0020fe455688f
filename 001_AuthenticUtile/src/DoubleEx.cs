/*
 * Extension helpers for plain and nullable doubles: they unwrap a value or zero, convert to
 * decimal or to integer types, check a set of values for all-null-or-zero, and multiply or divide
 * with a choice of how a missing operand is treated. Each short-named integer converter forwards
 * to its sized counterpart, and every nullable conversion maps null to null.
 */
using System;

namespace Authentic.Utile
{
    static public class DoubleEx
    {
        static public double ValueOrZero(this double? d)
        {
            if (d.HasValue)
                return d.Value;
            return 0;
        }

        static public decimal AsDecimal(this double d)
        {
            return Convert.ToDecimal(d);
        }

        static public decimal? AsDecimal(this double? d)
        {
            if (d.HasValue)
                return (decimal)d.Value;
            return null;
        }

        static public short? ToShort(this double? d)
        {
            return d.ToInt16();
        }

        static public short? ToInt16(this double? d)
        {
            // The cast truncates toward zero, so 2.7 becomes 2 and -2.7 becomes -2; the int and
            // long versions below do the same.
            if (d.HasValue)
                return (short)d.Value;
            return null;
        }

        static public int? ToInt(this double? d)
        {
            return d.ToInt32();
        }

        static public int? ToInt32(this double? d)
        {
            if (d.HasValue)
                return (int)d.Value;
            return null;
        }

        static public long? ToLong(this double? d)
        {
            return d.ToInt64();
        }

        static public long? ToInt64(this double? d)
        {
            if (d.HasValue)
                return (long)d.Value;
            return null;
        }

        public static bool AreNothingOrZero(params double?[] refs)
        {
            // Nulls are skipped, so an empty call or one holding only nulls returns true, and the
            // first nonzero value returns false.
            foreach (var d in refs)
            {
                if (!d.HasValue)
                    continue;

                if (d.Value != 0)
                    return false;
            }

            return true;
        }

        public static double? Mult(this double? d, double? m, bool nullAsZero = true)
        {
            // Both present gives the product; exactly one present gives 0 when nullAsZero is set
            // and null otherwise; both null always gives null.
            if (d.HasValue && m.HasValue)
                return d.Value * m.Value;
            else if (d.HasValue)
                return nullAsZero ? 0 : (double?)null;
            else if (m.HasValue)
                return nullAsZero ? 0 : (double?)null;
            return null;
        }

        public static double? Div(this double? d, double? m, bool nullAsZero = true)
        {
            // The inner else pairs with if (nullAsZero): a present dividend with a null divisor
            // throws when nullAsZero is set and returns null otherwise. A null dividend with a
            // present divisor gives 0 or null as in Mult, and both null gives null.
            if (d.HasValue && m.HasValue)
                return d.Value / m.Value;
            else if (d.HasValue)
                if (nullAsZero)
                    throw new DivideByZeroException("Le diviseur est null.");
            else
                    return null;
            else if (m.HasValue)
                return nullAsZero ? 0 : (double?)null;
            return null;
        }

        public static double Round(this double d)
        {
            // Math.Round without a mode rounds halves to the even neighbour, so 2.5 gives 2 and
            // 3.5 gives 4.
            return System.Math.Round(d);
        }
     
    }
}
