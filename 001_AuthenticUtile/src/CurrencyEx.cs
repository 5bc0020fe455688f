/*
 * Extension methods converting between decimal and Currency values, nullable or not; a null input
 * always yields null, and a present value is wrapped or unwrapped through Currency's constructor
 * or AsDecimal.
 */
using Authentic;

namespace Authentic.Utile
{
    public static class CurrencyEx
    {
        public static decimal? AsDecimal(this Currency? d)
        {
            if (d.HasValue)
                return d.Value.AsDecimal;
            return null;
        }
        public static Currency? AsCurrency(this Currency? d)
        {
            return d;
        }

        public static Currency AsCurrency(this decimal d)
        {
            return new Currency(d);
        }

        public static Currency? AsCurrency(this decimal? d)
        {
            if (d.HasValue)
                return new Currency(d.Value);
            return null;
        }
    }
}
