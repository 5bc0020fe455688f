/*
 * Read-only wrapper around a decimal, convertible implicitly to decimal and explicitly from
 * decimal or double; its default value holds 0.
 */
using System;

namespace Authentic.Utile
{
    public struct Ratio
    {
        public Ratio(decimal _value)
        {
            Valeur = _value;
        }

        public decimal Valeur { get; }

        public decimal AsDecimal => Valeur;

        public static implicit operator decimal(Ratio cur)
        {
            return cur.Valeur;
        }
        public static explicit operator Ratio(decimal val)
        {
            return new Ratio(val);
        }
        /// <summary>
        /// Convert.ToDecimal throws OverflowException for NaN, infinities or values beyond
        /// decimal's range.
        /// </summary>
        public static explicit operator Ratio(double val)
        {
            return new Ratio(Convert.ToDecimal(val));
        }
    }
}
