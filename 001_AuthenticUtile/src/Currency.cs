using System;
using System.Globalization;

namespace Authentic.Utile
{
    /// <summary>
    /// Classe Currency : type monétaire (décimal) mais avec conversion implicites (null, décimal) ou explicites (string, système monétaire)
    /// </summary>
    public struct Currency : IFormattable
    {
        /// <summary>
        /// Equal to default(Currency), whose Value is 0.
        /// </summary>
        public static Currency Zero { get; } = new Currency(0m);



        #region Constructeurs

        /// <summary>
        /// Chaining to this() zero-initialises the struct so the auto-property can be assigned
        /// here. Without it the compiler rejects the assignment in C# versions before 11.
        /// </summary>
        public Currency(decimal _value)
            : this()
        {
            Value = _value;
        }

        #endregion

        /// <summary>
        /// Settable internally so TryParse can overwrite a caller's value through ref.
        /// </summary>
        internal decimal Value
        {
            get;

            set;
        }

        public decimal AsDecimal
        {
            get
            {
                return Value;
            }
        }

        /// <summary>
        /// Conversion explicite d'un decimal en Currency
        /// </summary>
        /// <param name="val">Le decimal à convertir.</param>
        /// <returns>un Currency</returns>
        public static explicit operator Currency(decimal val)
        {
            Currency res = new Currency();
            res.Value = val;
            return res;
        }

        /// <summary>
        /// Conversion explicite d'un decimal en Currency
        /// </summary>
        /// <param name="val">Le decimal à convertir.</param>
        /// <returns>un Currency</returns>
        public static explicit operator Currency?(decimal? val)
        {
            // A missing decimal stays missing instead of becoming zero.
            if (val.HasValue)
            {
                return new Currency { Value = val.Value };
            }
            else
                return null;
        }

        /// <summary>
        /// Surcharge de ToString
        /// </summary>
        /// <returns>Retourne la chaine de caractères représentant l'entier.</returns>
        public override string ToString()
        {
            // Uses the current thread culture, so the decimal separator varies with it.
            return Value.ToString();
        }

        /// <summary>
        /// Retourne la chaine de caractères représentant l'entier sous forme monétaire.
        /// </summary>
        /// <returns>Retourne la chaine de caractères représentant l'entier.</returns>
        public string ToCurrencyString()
        {
            // "C" uses the current culture's currency symbol and number of decimals.
            return Value.ToString("C");
        }

        public string ToString(string fmt)
        {
            return Value.ToString(fmt);
        }

        public string ToString(string format, IFormatProvider formatProvider)
        {
            return Value.ToString(format, formatProvider);
        }

        /// <summary>
        /// Converti un nombre en euros en français.
        /// </summary>
        /// <param name="format">Le format de sortie.</param>
        /// <returns>le nombre réprésenté en français (virgule comme séparateur de décimales)</returns>
        public string EnLettres(IntegerEx.FormatOptions format = IntegerEx.FormatOptions.Standard, NumberFormatInfo nfi = null)
        {
            // Writes the amount in French words: sign, whole euros, then cents. Only Standard and
            // Majuscule add the sign and the euro and centime words. Other formats give the
            // numbers in words with no sign or unit.
            string res;
            var unit = Value;
            // Rounding to the culture's currency digits happens only when nfi is given, using the
            // default to-even rule: 2.345 with two digits becomes 2.34. Without nfi, extra digits
            // reach the cent computation unrounded.
            if (nfi != null)
                unit = System.Math.Round(unit, nfi.CurrencyDecimalDigits);

            // The sign is written first and then removed from unit, so the words below always
            // describe the absolute value. -3 in Standard begins with "moins ".
            res = ((unit < decimal.Zero) ? (format == IntegerEx.FormatOptions.Standard) ? "moins " : (format == IntegerEx.FormatOptions.Majuscule) ? "MOINS " : "" : "");
            if (unit < decimal.Zero)
                unit = -unit;
            var value = unit.ToInt32();
            res += IntegerEx.EnLettres(value, format);
            if (format == IntegerEx.FormatOptions.Standard)
            {
                // value is never negative at this point, so the singular is used for 0 or 1 whole
                // euros.
                if (value <= 1 && value >= -1)
                    res += " euro";
                else
                    res += " euros";
            }
            else if (format == IntegerEx.FormatOptions.Majuscule)
            {
                if (value <= 1 && value >= -1)
                    res += " EURO";
                else
                    res += " EUROS";
            }
            // Cents are the fractional part times 100: 12.34 gives 0.34, then 34. A cent count of
            // zero adds no cents wording.
            var decimalvalue = unit - (System.Math.Truncate(unit));
            var intdecimalvalue = (decimalvalue * 100).ToInt32();
            if (intdecimalvalue > 0)
            {
                var str = IntegerEx.EnLettres(intdecimalvalue, format);
                if (format == IntegerEx.FormatOptions.Standard)
                {
                    // In Standard and Majuscule the euro part is always non-empty by now, so the
                    // cents are joined with " et " or " ET ". For 12.34 this gives the words for
                    // 12, " euros et ", the words for 34, then " centimes".
                    if (!string.IsNullOrEmpty(res))
                        res += " et ";
                    if (intdecimalvalue == 1)
                        res = res + str + " centime";
                    else
                        res = res + str + " centimes";
                }
                else if (format == IntegerEx.FormatOptions.Majuscule)
                {
                    if (!string.IsNullOrEmpty(res))
                        res += " ET ";
                    if (intdecimalvalue == 1)
                        res = res + str + " CENTIME";
                    else
                        res = res + str + " CENTIMES";
                }
            }
            return res;
        }


        /// <summary>
        /// On failure c is left as it was, not reset. Parsing uses the current culture with
        /// decimal.TryParse's default number style, so a currency symbol makes it fail.
        /// </summary>
        public static bool TryParse(string s, ref Currency c)
        {
            if (decimal.TryParse(s, out var val))
            {
                c.Value = val;
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// On failure c is set to null, unlike the non-nullable overload.
        /// </summary>
        public static bool TryParse(string s, ref Currency? c)
        {
            if (decimal.TryParse(s, out decimal val))
            {
                c = new Currency(val);
                return true;
            }
            else
            {
                c = null;
                return false;
            }
        }

        /// <summary>
        /// NumberStyles.Currency also accepts the provider's currency symbol, group separators and
        /// parentheses for negatives. On failure c is left unchanged.
        /// </summary>
        public static bool TryParse(string s, IFormatProvider formatProvider, ref Currency c)
        {
            if (decimal.TryParse(s, NumberStyles.Currency, formatProvider, out var val))
            {
                c.Value = val;
                return true;
            }
            else
                return false;
        }

        public static bool TryParse(string s, IFormatProvider formatProvider, ref Currency? c)
        {
            if (decimal.TryParse(s, NumberStyles.Currency, formatProvider, out var val))
            {
                c = new Currency(val);
                return true;
            }
            else
            {
                c = null;
                return false;
            }
        }

        public Currency Add(Currency x)
        {
            return this + x;
        }

        /// <summary>
        /// Addition de deux entiers.
        /// </summary>
        /// <param name="x">L'opérande de gauche</param>
        /// <param name="y">L'opérande de droite</param>
        /// <returns>Retourne une Currency représentant le résultat de l'addtion.</returns>
        public static Currency operator +(Currency x, Currency y)
        {
            Currency res = new Currency();
            res.Value = x.Value + y.Value;
            return res;
        }

        /// <summary>
        /// A missing operand counts as zero: 5 + null gives 5, while null + null stays null.
        /// </summary>
        public static Currency? operator +(Currency? x, Currency? y)
        {
            Currency? res;
            res = null;
            if (x.HasValue && y.HasValue)
                res = new Currency(x.Value.Value + y.Value.Value);
            else if (x.HasValue)
                res = x;
            else if (y.HasValue)
                res = y;
            return res;
        }

        /// <summary>
        /// Soustraction de deux entiers.
        /// </summary>
        /// <param name="x">L'opérande de gauche</param>
        /// <param name="y">L'opérande de droite</param>
        /// <returns>Retourne une Currency représentant le résultat de la soustraction.</returns>
        public static Currency operator -(Currency x, Currency y)
        {
            Currency res = new Currency();
            res.Value = x.Value - y.Value;
            return res;
        }

        /// <summary>
        /// null - 5 gives -5, because a missing left operand counts as zero.
        /// </summary>
        public static Currency? operator -(Currency? x, Currency? y)
        {
            Currency? res;
            res = null;
            if (x.HasValue && y.HasValue)
                res = new Currency(x.Value.Value - y.Value.Value);
            else if (x.HasValue)
                res = x;
            else if (y.HasValue)
                res = new Currency(-y.Value.Value);
            return res;
        }

        /// <summary>
        /// Multiplication d'un Currency par un decimal.
        /// </summary>
        /// <param name="x">L'opérande de gauche</param>
        /// <param name="y">L'opérande de droite</param>
        /// <returns>Retourne une Currency représentant le résultat de la multiplication.</returns>
        public static Currency operator *(Currency x, decimal y)
        {
            Currency res = new Currency();
            res.Value = x.Value * y;
            return res;
        }

        /// <summary>
        /// When the amount is present, a missing factor counts as zero. A missing amount always
        /// gives null, whatever the factor. Every nullable multiplication below follows this rule.
        /// So do the nullable divisions by decimal and Pourcentage, where a missing divisor gives 0
        /// rather than an exception.
        /// </summary>
        public static Currency? operator *(Currency? x, decimal? y)
        {
            Currency? res;
            res = null;
            if (x.HasValue && y.HasValue)
                res = new Currency(x.Value.Value * y.Value);
            else if (x.HasValue)
                res = new Currency(0m);
            return res;
        }

        public static Currency operator *(decimal y, Currency x)
        {
            Currency res = new Currency();
            res.Value = x.Value * y;
            return res;
        }

        public static Currency? operator *(decimal? y, Currency? x)
        {
            Currency? res;
            res = null;
            if (x.HasValue && y.HasValue)
                res = new Currency(x.Value.Value * y.Value);
            else if (x.HasValue)
                res = new Currency(0m);
            return res;
        }

        /// <summary>
        /// The cast throws OverflowException when y is NaN, infinite or outside decimal's range.
        /// The same holds for every double overload.
        /// </summary>
        public static Currency operator *(Currency x, double y)
        {
            Currency res = new Currency();
            res.Value = x.Value * (decimal)y;
            return res;
        }

        public static Currency? operator *(Currency? x, double? y)
        {
            Currency? res;
            res = null;
            if (x.HasValue && y.HasValue)
                res = new Currency(x.Value.Value * (decimal)y.Value);
            else if (x.HasValue)
                res = new Currency(0m);
            return res;
        }

        public static Currency operator *(double y, Currency x)
        {
            Currency res = new Currency();
            res.Value = x.Value * (decimal)y;
            return res;
        }

        public static Currency? operator *(double? y, Currency? x)
        {
            Currency? res;
            res = null;
            if (x.HasValue && y.HasValue)
                res = new Currency(x.Value.Value * (decimal)y.Value);
            else if (x.HasValue)
                res = new Currency(0m);
            return res;
        }

        public static Currency operator *(Currency x, int y)
        {
            Currency res = new Currency();
            res.Value = x.Value * (decimal)y;
            return res;
        }

        public static Currency? operator *(Currency? x, int? y)
        {
            Currency? res;
            res = null;
            if (x.HasValue && y.HasValue)
                res = new Currency(x.Value.Value * (decimal)y.Value);
            else if (x.HasValue)
                res = new Currency(0m);
            return res;
        }

        public static Currency operator *(int y, Currency x)
        {
            Currency res = new Currency();
            res.Value = x.Value * (decimal)y;
            return res;
        }

        public static Currency? operator *(int? y, Currency? x)
        {
            Currency? res;
            res = null;
            if (x.HasValue && y.HasValue)
                res = new Currency(x.Value.Value * (decimal)y.Value);
            else if (x.HasValue)
                res = new Currency(0m);
            return res;
        }

        /// <summary>
        /// x.Value * y relies on Pourcentage providing a conversion or operator that yields a
        /// decimal. The factor applied is whatever that yields.
        /// </summary>
        public static Currency operator *(Currency x, Pourcentage y)
        {
            Currency res = new Currency();
            res.Value = x.Value * y;
            return res;
        }

        public static Currency? operator *(Currency? x, Pourcentage? y)
        {
            Currency? res;
            res = null;
            if (x.HasValue && y.HasValue)
                res = new Currency(x.Value.Value * y.Value);
            else if (x.HasValue)
                res = new Currency(0m);
            return res;
        }

        public static Currency operator *(Pourcentage y, Currency x)
        {
            Currency res = new Currency();
            res.Value = x.Value * y;
            return res;
        }

        public static Currency? operator *(Pourcentage? y, Currency? x)
        {
            Currency? res;
            res = null;
            if (x.HasValue && y.HasValue)
                res = new Currency(x.Value.Value * y.Value);
            else if (x.HasValue)
                res = new Currency(0m);
            return res;
        }

        /// <summary>
        /// Division d'un Currency par un Currency.
        /// </summary>
        /// <param name="x">L'opérande de gauche</param>
        /// <param name="y">L'opérande de droite</param>
        /// <returns>Retourne un decimal représentant le résultat de la division.</returns>
        public static decimal operator /(Currency x, Currency y)
        {
            // Returns a plain ratio, not an amount: 10 / 4 gives 2.5. A zero divisor throws
            // DivideByZeroException.
            return x.Value / y.Value;
        }

        /// <summary>
        /// A missing divisor counts as zero and throws DivideByZeroException. A missing dividend
        /// over a present divisor gives 0. Both missing gives null.
        /// </summary>
        public static decimal? operator /(Currency? x, Currency? y)
        {
            decimal? res;
            res = null;
            if (x.HasValue && y.HasValue)
                res = x.Value.Value / y.Value.Value;
            else if (x.HasValue)
                throw new DivideByZeroException();
            else if (y.HasValue)
                return new decimal(0);
            return res;
        }

        /// <summary>
        /// Division d'un Currency par un decimal.
        /// </summary>
        /// <param name="x">L'opérande de gauche</param>
        /// <param name="y">L'opérande de droite</param>
        /// <returns>Retourne un Currency représentant le résultat de la division.</returns>
        public static Currency operator /(Currency x, decimal y)
        {
            Currency res = new Currency();
            res.Value = x.Value / y;
            return res;
        }

        public static Currency? operator /(Currency? x, decimal? y)
        {
            Currency? res;
            res = null;
            if (x.HasValue && y.HasValue)
                res = new Currency(x.Value.Value / y.Value);
            else if (x.HasValue)
                res = new Currency(0m);
            return res;
        }

        /// <summary>
        /// Division d'un Currency par un Pourcentage.
        /// </summary>
        /// <param name="x">L'opérande de gauche</param>
        /// <param name="y">L'opérande de droite</param>
        /// <returns>Retourne un Currency représentant le résultat de la division (en l'occurrence, application d'un pourcentage à une somme).</returns>
        public static Currency operator /(Currency x, Pourcentage y)
        {
            Currency res = new Currency();
            res.Value = x.Value / y;
            return res;
        }

        public static Currency? operator /(Currency? x, Pourcentage? y)
        {
            Currency? res;
            res = null;
            if (x.HasValue && y.HasValue)
                res = new Currency(x.Value.Value / y.Value);
            else if (x.HasValue)
                res = new Currency(0m);
            return res;
        }

        /// <summary>
        /// Opérateur d'égalité entre Currency
        /// </summary>
        /// <param name="x">L'opérande de gauche</param>
        /// <param name="y">L'opérande de droite</param>
        /// <returns>vrai si l'entier de gauche est égal à l'entier de droite.</returns>
        public static bool operator ==(Currency x, Currency y)
        {
            return x.Value == y.Value;
        }

        /// <summary>
        /// Opérateur de différence entre deux Currency
        /// </summary>
        /// <param name="x">L'opérande de gauche</param>
        /// <param name="y">L'opérande de droite</param>
        /// <returns>vrai si l'entier de gauche est différent de l'entier de droite.</returns>
        public static bool operator !=(Currency x, Currency y)
        {
            return x.Value != y.Value;
        }

        /// <summary>
        /// A missing amount equals zero here, so null == Currency.Zero is true and two missing
        /// amounts are equal. The != operator below mirrors this rule.
        /// </summary>
        public static bool operator ==(Currency? x, Currency? y)
        {
            if (x.HasValue && y.HasValue)
                return x.Value.Value == y.Value.Value;
            else if (x.HasValue)
                return x.Value.Value == 0m;
            else if (y.HasValue)
                return y.Value.Value == 0m;
            else
                return true;
        }

        public static bool operator !=(Currency? x, Currency? y)
        {
            if (x.HasValue && y.HasValue)
                return x.Value.Value != y.Value.Value;
            else if (x.HasValue)
                return x.Value.Value != 0m;
            else if (y.HasValue)
                return y.Value.Value != 0m;
            else
                return false;
        }

        /// <summary>
        /// Opérateur de comparaison "inférieur" entre Currency
        /// </summary>
        /// <param name="x">L'opérande de gauche</param>
        /// <param name="y">L'opérande de droite</param>
        /// <returns>vrai si l'entier de gauche est strictement inférieur à l'entier de droite.</returns>
        public static bool operator <(Currency x, Currency y)
        {
            return x.Value < y.Value;
        }

        /// <summary>
        /// Opérateur de comparaison supérieur" entre Currency
        /// </summary>
        /// <param name="x">L'opérande de gauche</param>
        /// <param name="y">L'opérande de droite</param>
        /// <returns>vrai si l'entier de gauche est strictement supérieur à l'entier de droite.</returns>
        public static bool operator >(Currency x, Currency y)
        {
            return x.Value > y.Value;
        }

        /// <summary>
        /// Arrondi d'une quantité monétaire.
        /// </summary>
        /// <param name="digits">Représente le nombre de chiffres après la virgule (entre 0 et 15)</param>
        /// <param name="mode">Spécifie le mode d'arrondi à utiliser</param>
        /// <returns>Retourne le Currency arrondi en fonction du nombre de chiffres après la virgule et du mode spécifiés.</returns>

        public Currency Round(int digits, MidpointRounding mode = MidpointRounding.ToEven)
        {
            // Math.Round accepts 0 to 28 digits and throws ArgumentOutOfRangeException otherwise.
            // With the default to-even mode, 2.345 rounded to 2 digits gives 2.34, while
            // AwayFromZero gives 2.35.
            var res = System.Math.Round(Value, digits, mode);
            return new Currency(res);
        }
    }
}
