/*
 * Resolves a numeric culture identifier to a CultureInfo, reporting failure as false instead of an
 * exception.
 */
namespace Authentic.Utile {
    using System.Globalization;

    public static class CultureInfoEx {
        public static bool TryGetCultureInfo(int culture, ref CultureInfo cultureInfo) {
            try {
                // 0x400 maps straight to the invariant culture; if the lookup throws, cultureInfo
                // keeps its incoming value.
                if (culture == 0x400) {
                    cultureInfo = CultureInfo.InvariantCulture;
                    return true;
                } else {
                    cultureInfo = CultureInfo.GetCultureInfo(culture);
                    return (cultureInfo != null);
                }
            } catch {
                return false;
            }
        }
    }
}
