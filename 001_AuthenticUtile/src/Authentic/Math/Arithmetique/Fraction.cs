/*
 * Exact rational numbers stored as a decimal numerator and denominator that must hold whole
 * values, with parsing from "n/d" text, reduction, rewriting over a common denominator, and
 * arithmetic and comparison operators. A default value has both parts zero and the _initialise
 * flag false; Denominateur and most members call Initialize first, which sets the denominator to
 * 1, so such a value acts as 0/1. FromString, Copy, Reduire and Add change the value in place,
 * while operators receive copies and return new values. Equality, ordering and CompareTo compare
 * decimal quotients, so 2/4 equals 1/2.
 */
using System;

namespace Authentic.Math.Arithmetique
{
    /// <summary>
    /// Because this is a mutable struct, calling Reduire or Add on a copy, such as a property
    /// result or a value read into a local, changes only that copy.
    /// </summary>
    public struct Fraction : IComparable<Fraction>
    {
        /// <summary>
        /// False only in a default value and in copies of one. Every constructor that takes parts
        /// sets it to true, and Initialize sets it the first time a member needs the denominator.
        /// </summary>
        private bool _initialise;
        private decimal cNumerateur;
        /// <summary>
        /// Splits numerator from denominator when parsing, joins them in ToString, and drives the
        /// empty-part fix-ups in FractionEx.TryParse.
        /// </summary>
        public const char Separator = '/';

        public decimal Numerateur
        {
            get
            {
                return cNumerateur;
            }
            private set
            {
                // Casting to long drops any fractional part, so a value such as 2.5 no longer
                // equals itself after the cast and is rejected; a value outside the long range
                // makes the cast throw OverflowException.
                if (((long)value) != value)
                    throw new InvalidOperationException("Le numérateur doit être un entier.");
                cNumerateur = value;
            }
        }
        private decimal cDenominateur;
        public decimal Denominateur
        {
            get
            {
                // Reading the denominator of a default value stores 1 first, so new Fraction()
                // reports 0/1 rather than 0/0.
                if (!_initialise)
                    Initialize();
                return cDenominateur;
            }
            private set
            {
                if (((long)value) != value)
                    throw new InvalidOperationException("Le dénominateur doit être un entier.");
                cDenominateur = value;
            }
        }

        /// <summary>
        /// Touches only the denominator, because the numerator of a default value is already 0.
        /// </summary>
        private void Initialize()
        {
            if (!_initialise)
            {
                cDenominateur = 1;
                _initialise = true;
            }
        }


        /// <summary>
        /// Copies the raw fields, flag included, so a copy of a default value is still initialised
        /// lazily rather than being set to 0/1 here.
        /// </summary>
        public Fraction(Fraction cpy)
        {
            cNumerateur = cpy.cNumerateur;
            cDenominateur = cpy.cDenominateur;
            _initialise = cpy._initialise;
        }
        /// <summary>
        /// Neither reduces nor checks the parts: Of(2, 4) stays 2/4 until Reduire is called.
        /// </summary>
        public static Fraction Of(int pNumerateur, int pDenominateur)
        {
            return new Fraction(pNumerateur, pDenominateur);
        }
        /// <summary>
        /// Accepts "n/d", a bare integer "n" read as n/1, or null or empty text read as 0/1. The
        /// result is not reduced, so "2/4" stays 2/4.
        /// </summary>
        public Fraction(string pTexte)
        {
            _initialise = true;
            // Shortcuts for the most common texts; other spellings of zero or one, such as "0/5",
            // go through the general parse and keep their denominator.
            if (string.IsNullOrEmpty(pTexte) || pTexte == "0")
            {
                cNumerateur = 0;
                cDenominateur = 1;
            }
            else if (pTexte == "1")
            {
                cNumerateur = 1;
                cDenominateur = 1;
            }
            else
            {
                string[] strTemp = (pTexte).Split(Separator);

                // More than one separator, as in "1/2/3", is rejected before any number is parsed.
                if (strTemp.Length > 2)
                    throw new Exception("Fraction incorrecte : " + pTexte);

                // Any int.Parse failure, whether a bad format or a value beyond int range,
                // surfaces as ArgumentException carrying the original text.
                try
                {
                    cNumerateur = int.Parse(strTemp[0]);
                    if (strTemp.Length >= 2)
                        cDenominateur = int.Parse(strTemp[1]);
                    else
                        cDenominateur = 1;
                }
                catch
                {
                    throw new ArgumentException("Format de fraction incorrecte : " + pTexte);
                }

                // This check sits outside the try block, so "3/0" reaches the caller as
                // OverflowException rather than being turned into ArgumentException.
                if (cDenominateur == 0)
                    throw new OverflowException("Le dénominateur d'une fraction doit-être différent de 0.");
            }
        }
        /// <summary>
        /// Takes the parts as given without reducing, so Fraction(2, 4) stays 2/4.
        /// </summary>
        public Fraction(int pNumerateur, int pDenominateur)
        {
            cNumerateur = pNumerateur;
            cDenominateur = pDenominateur;
            _initialise = true;
        }
        /// <summary>
        /// Used where the parts come out of decimal arithmetic (Inverse, Normaliser and the
        /// operators). It requires both parts to be whole and throws InvalidOperationException
        /// otherwise.
        /// </summary>
        private Fraction(decimal pNumerateur, decimal pDenominateur)
        {
            if (((long)pNumerateur) != pNumerateur)
                throw new InvalidOperationException("Le numérateur doit être un entier.");
            if (((long)pDenominateur) != pDenominateur)
                throw new InvalidOperationException("Le dénominateur doit être un entier.");

            cNumerateur = pNumerateur;
            cDenominateur = pDenominateur;
            _initialise = true;
        }


        /// <summary>
        /// Overwrites this value with the other value's raw fields, flag included, in the same way
        /// as the copy constructor but in place.
        /// </summary>
        public void Copy(Fraction from)
        {
            this.cNumerateur = from.cNumerateur;
            this.cDenominateur = from.cDenominateur;
            this._initialise = from._initialise;
        }
        public Fraction Clone()
        {
            return new Fraction(this);
        }


        /// <summary>
        /// Applies the same parsing rules as the string constructor, in place on an existing value.
        /// </summary>
        public void FromString(string pTexte)
        {
            _initialise = true;
            if (string.IsNullOrEmpty(pTexte) || pTexte == "0")
            {
                cNumerateur = 0;
                cDenominateur = 1;
            }
            else if (pTexte == "1")
            {
                cNumerateur = 1;
                cDenominateur = 1;
            }
            else
            {
                string[] strTemp = (pTexte).Split(Separator);

                if (strTemp.Length > 2)
                    throw new Exception("Fraction incorrecte : " + pTexte);

                try
                {
                    cNumerateur = int.Parse(strTemp[0]);
                    if (strTemp.Length >= 2)
                        cDenominateur = int.Parse(strTemp[1]);
                    else
                        cDenominateur = 1;
                }
                catch
                {
                    throw new ArgumentException("Format de fraction incorrecte : " + pTexte);
                }

                // Fields are written as parsing proceeds, so a throw can leave them partly
                // changed: "3/0" stores 3/0 before the OverflowException.
                if (cDenominateur == 0)
                    throw new OverflowException("Le dénominateur d'une fraction doit-être différent de 0.");
            }
        }
        /// <summary>
        /// Swaps the parts through the decimal constructor, so 2/3 gives 3/2, unreduced. The
        /// inverse of 0/5 gets denominator 0, and Quotient then throws DivideByZeroException.
        /// </summary>
        public Fraction Inverse
        {
            get
            {
                if (!_initialise)
                    Initialize();
                return new Fraction(cDenominateur, cNumerateur);
            }
        }

        /// <summary>
        /// Prints the parts unreduced, so 2/4 prints "2/4". A zero numerator prints "0", and equal
        /// parts such as 3/3 print "1".
        /// </summary>
        public override string ToString()
        {
            if (!_initialise)
                Initialize();
            if (cNumerateur == 0)
                return "0";
            if (cNumerateur == cDenominateur)
                return "1";
            else
                return Convert.ToString(cNumerateur) + Separator + Convert.ToString(cDenominateur);
        }

        /// <summary>
        /// The zero and whole checks run on the raw parts before any reduction, so a default value,
        /// whose numerator is 0, reads as "Rien" without calling Initialize.
        /// </summary>
        public string ToTexte()
        {
            if (cNumerateur == 0)
                return "Rien";
            else if (cNumerateur == cDenominateur)
                return "La totalité";
            else
            {
                // Reduces a copy so this value keeps its own parts: 3/6 becomes 1/2 in the copy
                // only and yields "La moitié".
                Fraction tempFrac = new Fraction(this);
                tempFrac.Reduire();
                // Reduced values outside the named cases fall back to ordinal wording: 1/5 gives
                // "Le 5ème" and 2/5 gives "Les 2/5ème".
                if (tempFrac.cNumerateur == 1 && tempFrac.cDenominateur == 2)
                    return "La moitié";
                else if (tempFrac.cNumerateur == 1 && tempFrac.cDenominateur == 3)
                    return "Le tiers";
                else if (tempFrac.cNumerateur == 2 && tempFrac.cDenominateur == 3)
                    return "Les deux tiers";
                else if (tempFrac.cNumerateur == 1 && tempFrac.cDenominateur == 4)
                    return "Le quart";
                else if (tempFrac.cNumerateur == 3 && tempFrac.cDenominateur == 4)
                    return "Les trois quarts";
                else if (tempFrac.cNumerateur == 1)
                    return "Le " + tempFrac.cDenominateur + "ème";
                else
                    return "Les " + tempFrac.ToString() + "ème";
            }
        }

        /// <summary>
        /// Brute-force greatest common divisor that counts down from the smaller absolute part. If
        /// either part is zero the loop never runs and the method returns 1, so such fractions are
        /// never reduced.
        /// </summary>
        private decimal pgdc()
        {
            if (!_initialise)
                Initialize();
            // Counts down from the smaller absolute part, e.g. 6/8 tries 6, 5, 4 and 3, then stops
            // at 2. The remainder test works the same for a negative part such as -6/8.
            for (decimal div = System.Math.Min(System.Math.Abs(cNumerateur), System.Math.Abs(cDenominateur)); div >= 1; div--)
                if (cNumerateur % div == 0 && cDenominateur % div == 0)
                    return div;
            return 1;
        }

        private static decimal Pgcd(decimal x, decimal y)
        {
            // When both are zero it returns 1, so Ppcm never divides by zero. Otherwise Euclid's
            // loop runs on long values, e.g. Pgcd(4, 6) steps through (6, 4), (4, 2) and (2, 0)
            // and returns 2.
            if (x == 0 && y == 0)
            {
                return 1;
            }

            // tant que y n'est pas nul
            while (y != 0)
            {
                long temp;
                decimal r = (decimal)System.Math.DivRem((long)x, (long)y, out temp);
                x = y;
                y = (decimal)temp;
            }
            return x;
        }
        /// <summary>
        /// Least common multiple as the product over the gcd, e.g. Ppcm(4, 6) = 24 / 2 = 12; a zero
        /// argument gives 0.
        /// </summary>
        private static decimal Ppcm(decimal x, decimal y)
        {
            return ((x * y) / Pgcd(x, y));
        }

        /// <summary>
        /// Reduces in place and returns a copy of the reduced value, for example 6/8 becomes 3/4.
        /// </summary>
        public Fraction Reduire()
        {
            if (!_initialise)
                Initialize();
            // Divides both parts by pgdc until it reports 1. After dividing by the greatest
            // divisor the next call returns 1, so the division runs at most once. The sign stays
            // where it was, e.g. 2/-4 becomes 1/-2.
            for (long div = (long)pgdc(); div > 1; div = (long)pgdc())
            {
                long temp;
                cDenominateur = System.Math.DivRem((long)cDenominateur, div, out temp);
                cNumerateur = System.Math.DivRem((long)cNumerateur, div, out temp);
            }
            return this;
        }
        /// <summary>
        /// Rewrites the fractions over their least common denominator, e.g. {1/2, 1/3} becomes
        /// {3/6, 2/6}; the input array keeps its values.
        /// </summary>
        public static Fraction[] Normaliser(Fraction[] fracs)
        {
            // An array with zero or one element is copied as is, without reducing, so {2/4} comes
            // back as {2/4}.
            if (fracs.Length <= 1)
                return (Fraction[])fracs.Clone();

            Fraction[] pFractions = new Fraction[fracs.Length];
            for (int i = 0; i <= fracs.Length - 1; i++)
            {
                // Array elements are variables, so Reduire changes pFractions[i] in place while
                // fracs[i] keeps its parts.
                pFractions[i] = fracs[i];
                pFractions[i].Reduire();
            }


            // Folds Ppcm across the reduced denominators, starting with the first two.
            decimal temp = Ppcm(pFractions[0].Denominateur, pFractions[1].Denominateur);
            for (int i = 2; i <= pFractions.Length - 1; i++)
                temp = Ppcm(pFractions[i].Denominateur, temp);

            Fraction[] ret = new Fraction[pFractions.Length];
            // Each numerator is scaled by temp over its own denominator, and the decimal
            // constructor then checks that both new parts are whole.
            for (int i = 0; i <= ret.Length - 1; i++)
                ret[i] = new Fraction((pFractions[i].Numerateur * temp / pFractions[i].Denominateur), temp);

            return ret;
        }

        /// <summary>
        /// The result is exact only when the division ends within decimal precision: 1/4 gives
        /// 0.25, while 1/3 gives 0.3333 rounded to decimal precision. A zero denominator throws
        /// DivideByZeroException.
        /// </summary>
        public decimal Quotient
        {
            get
            {
                if (!_initialise)
                    Initialize();

                return Numerateur / Denominateur;
            }
        }

        /// <summary>
        /// Adds in place by cross-multiplying and then reduces, e.g. 1/2 plus 1/3 gives 3 + 2 over
        /// 6, stored as 5/6.
        /// </summary>
        public void Add(Fraction y)
        {
            if (!_initialise)
                Initialize();
            // x keeps the old parts, because the next line overwrites cNumerateur before the
            // denominator is recomputed.
            Fraction x = new Fraction(cNumerateur, cDenominateur);
            cNumerateur = x.Numerateur * y.Denominateur + y.Numerateur * x.Denominateur;
            cDenominateur = y.Denominateur * x.Denominateur;
            Reduire();
        }

        /// <summary>
        /// Each access builds a new value, so callers may mutate the result freely.
        /// </summary>
        public static Fraction Zero { get { return new Fraction(0, 1); } }
        public static Fraction Un { get { return new Fraction(1, 1); } }
        public static Fraction UnDemi { get { return new Fraction(1, 2); } }
        public static Fraction UnTiers { get { return new Fraction(1, 3); } }
        public static Fraction DeuxTiers { get { return new Fraction(2, 3); } }
        public static Fraction UnQuart { get { return new Fraction(1, 4); } }
        public static Fraction TroisQuart { get { return new Fraction(3, 4); } }



        public static Fraction operator +(Fraction x, Fraction y)
        {
            // Because x and y are passed by value, Reduire leaves the caller's operands unchanged.
            Fraction xr = x.Reduire();
            Fraction yr = y.Reduire();
            // Sums over the lcm of the reduced denominators without reducing the result, e.g. 1/6
            // + 1/3 uses 6 and returns 3/6.
            decimal ppcm = Ppcm(xr.Denominateur, yr.Denominateur);
            return new Fraction(xr.Numerateur * (ppcm / xr.Denominateur) + yr.Numerateur * (ppcm / yr.Denominateur), ppcm);
        }
        /// <summary>
        /// A null operand acts as zero, so the other value is cloned; two nulls give null.
        /// </summary>
        public static Fraction? operator +(Fraction? x, Fraction? y)
        {
            Fraction? ret = null;
            if (x.HasValue && y.HasValue)
            {
                Fraction xr = x.Value.Reduire();
                Fraction yr = y.Value.Reduire();
                decimal ppcm = Ppcm(xr.Denominateur, yr.Denominateur);
                ret = new Fraction(xr.Numerateur * (ppcm / xr.Denominateur) + yr.Numerateur * (ppcm / yr.Denominateur), ppcm);
            }
            else if (x.HasValue)
                ret = x.Value.Clone();
            else if (y.HasValue)
                ret = y.Value.Clone();
            return ret;
        }

        /// <summary>
        /// Uses the same lcm approach as addition: 1/2 - 1/3 uses 6 and returns 1/6.
        /// </summary>
        public static Fraction operator -(Fraction x, Fraction y)
        {
            Fraction xr = x.Reduire();
            Fraction yr = y.Reduire();
            decimal ppcm = Ppcm(xr.Denominateur, yr.Denominateur);
            return new Fraction(xr.Numerateur * (ppcm / xr.Denominateur) - yr.Numerateur * (ppcm / yr.Denominateur), ppcm);
        }
        /// <summary>
        /// Null acts as zero here too, so null - 1/4 gives -1/4 through the unary minus; two nulls
        /// give null.
        /// </summary>
        public static Fraction? operator -(Fraction? x, Fraction? y)
        {
            Fraction? ret = null;
            if (x.HasValue && y.HasValue)
            {
                Fraction xr = x.Value.Reduire();
                Fraction yr = y.Value.Reduire();
                decimal ppcm = Ppcm(xr.Denominateur, yr.Denominateur);
                ret = new Fraction(xr.Numerateur * (ppcm / xr.Denominateur) - yr.Numerateur * (ppcm / yr.Denominateur), ppcm);
            }
            else if (x.HasValue)
                ret = x.Value.Clone();
            else if (y.HasValue)
            {
                ret = y.Value.Clone();
                ret = -ret;
            }
            return ret;
        }
        /// <summary>
        /// Negates the numerator and reduces, e.g. -(2/4) gives -1/2.
        /// </summary>
        public static Fraction operator -(Fraction x)
        {
            Fraction ret = new Fraction(-x.Numerateur, x.Denominateur);
            ret.Reduire();
            return ret;
        }
        public static Fraction? operator -(Fraction? x)
        {
            if (x.HasValue)
            {
                Fraction ret = new Fraction(-x.Value.Numerateur, x.Value.Denominateur);
                ret.Reduire();
                return ret;
            }
            else
                return null;
        }

        /// <summary>
        /// Multiplies straight across and then reduces, e.g. 2/3 * 3/4 gives 6/12 and then 1/2.
        /// </summary>
        public static Fraction operator *(Fraction x, Fraction y)
        {
            Fraction z = new Fraction(x.Numerateur * y.Numerateur, y.Denominateur * x.Denominateur);
            z.Reduire();
            return z;
        }
        /// <summary>
        /// When only one side is null the product is Zero; two nulls give null.
        /// </summary>
        public static Fraction? operator *(Fraction? x, Fraction? y)
        {
            Fraction? ret = null;
            if (x.HasValue && y.HasValue)
            {
                ret = new Fraction(x.Value.Numerateur * y.Value.Numerateur, y.Value.Denominateur * x.Value.Denominateur);
                ret = ret.Value.Reduire();
            }
            else if (x.HasValue)
                ret = Zero;
            else if (y.HasValue)
                ret = Zero;
            return ret;
        }

        /// <summary>
        /// Multiplies by the inverse of y, e.g. 1/2 / 3/4 gives 4/6, reduced to 2/3. A y with
        /// numerator 0 gives a zero denominator, which Reduire leaves unchanged.
        /// </summary>
        public static Fraction operator /(Fraction x, Fraction y)
        {
            Fraction z = new Fraction(x.Numerateur * y.Denominateur, y.Numerateur * x.Denominateur);
            z.Reduire();
            return z;
        }
        /// <summary>
        /// Unlike + and *, a null divisor gives null, while a null dividend divided by a value
        /// gives Zero.
        /// </summary>
        public static Fraction? operator /(Fraction? x, Fraction? y)
        {
            Fraction? ret = null;
            if (x.HasValue && y.HasValue)
            {
                ret = new Fraction(x.Value.Numerateur * y.Value.Denominateur, y.Value.Numerateur * x.Value.Denominateur);
                ret = ret.Value.Reduire();
            }
            else if (x.HasValue)
                ret = null;
            else if (y.HasValue)
                ret = Zero;
            return ret;
        }


        /// <summary>
        /// Compares quotients rather than parts, so 2/4 == 1/2 is true.
        /// </summary>
        public static bool operator ==(Fraction x, Fraction y)
        {
            return x.Quotient == y.Quotient;
        }
        public static bool operator !=(Fraction x, Fraction y)
        {
            return x.Quotient != y.Quotient;
        }
        public static bool operator <(Fraction x, Fraction y)
        {
            return x.Quotient < y.Quotient;
        }
        public static bool operator >(Fraction x, Fraction y)
        {
            return x.Quotient > y.Quotient;
        }
        /// <summary>
        /// Null compares as zero, so null == 0/3 is true and two nulls are equal; the nullable &lt;
        /// and &gt; below follow the same rule.
        /// </summary>
        public static bool operator ==(Fraction? x, Fraction? y)
        {
            if (x.HasValue && y.HasValue)
                return x.Value.Quotient == y.Value.Quotient;
            else if (x.HasValue)
                return x.Value.Quotient == 0.0m;
            else if (y.HasValue)
                return y.Value.Quotient == 0.0m;
            else
                return true;
        }
        public static bool operator !=(Fraction? x, Fraction? y)
        {
            if (x.HasValue && y.HasValue)
                return x.Value.Quotient != y.Value.Quotient;
            else if (x.HasValue)
                return x.Value.Quotient != 0.0m;
            else if (y.HasValue)
                return y.Value.Quotient != 0.0m;
            else
                return false;
        }
        public static bool operator <(Fraction? x, Fraction? y)
        {
            if (x.HasValue && y.HasValue)
                return x.Value.Quotient < y.Value.Quotient;
            else if (x.HasValue)
                return x.Value.Quotient < 0.0m;
            else if (y.HasValue)
                return 0.0m < y.Value.Quotient;
            else if (!x.HasValue && !y.HasValue)
                return false;
            else
                return false;
        }
        public static bool operator >(Fraction? x, Fraction? y)
        {
            if (x.HasValue && y.HasValue)
                return x.Value.Quotient > y.Value.Quotient;
            else if (x.HasValue)
                return x.Value.Quotient > 0.0m;
            else if (y.HasValue)
                return 0.0m > y.Value.Quotient;
            else if (!x.HasValue && !y.HasValue)
                return false;
            else
                return false;
        }

        /// <summary> 
        /// Addition d'un entier et d'une fraction
        /// </summary>
        /// <param name="x">Entier</param>
        /// <param name="y">Fraction</param>
        public static Fraction operator +(int x, Fraction y)
        {
            // Moves x over y's denominator first, e.g. 2 + 1/3 gives 6 + 1 over 3, that is 7/3.
            Fraction ret = new Fraction((decimal)x * y.Denominateur + y.Numerateur, y.Denominateur);
            ret.Reduire();
            return ret;
        }
        /// <summary> 
        /// Soustraction d'une fraction à un entier
        /// </summary>
        /// <param name="x">Entier</param>
        /// <param name="y">Fraction</param>
        public static Fraction operator -(int x, Fraction y)
        {
            // For example, 1 - 1/4 gives 4 - 1 over 4, that is 3/4.
            Fraction ret = new Fraction((decimal)x * y.Denominateur - y.Numerateur, y.Denominateur);
            ret.Reduire();
            return ret;
        }
        /// <summary> 
        /// Multiplication d'une fraction par un entier
        /// </summary>
        /// <param name="x">Entier</param>
        /// <param name="y">Fraction</param>
        public static Fraction operator *(int x, Fraction y)
        {
            // For example, 3 * 2/9 gives 6/9, reduced to 2/3.
            Fraction ret = new Fraction((decimal)x * y.Numerateur, y.Denominateur);
            ret.Reduire();
            return ret;
        }
        /// <summary> 
        /// Division d'un entier par une fraction
        /// </summary>
        /// <param name="x">Entier</param>
        /// <param name="y">Fraction</param>
        public static Fraction operator /(int x, Fraction y)
        {
            // Multiplies x by the inverse of y: 2 / (3/4) gives 8/3.
            Fraction ret = new Fraction((decimal)x * y.Denominateur, y.Numerateur);
            ret.Reduire();
            return ret;
        }

        /// <summary> 
        /// Comparaison d'un réel avec une fraction
        /// </summary>
        /// <param name="x">Réel</param>
        /// <param name="y">Fraction</param>
        public static bool operator <(double x, Fraction y)
        {
            // The double is converted to decimal first, and NaN, infinities or values beyond
            // decimal range make that conversion throw OverflowException.
            return ((decimal)x) < y.Quotient;
        }
        /// <summary> 
        /// Comparaison d'un réel avec une fraction
        /// </summary>
        /// <param name="x">Réel</param>
        /// <param name="y">Fraction</param>
        public static bool operator >(double x, Fraction y)
        {
            return ((decimal)x) > y.Quotient;
        }
        /// <summary> 
        /// Comparaison d'un réel avec une fraction
        /// </summary>
        /// <param name="x">Réel</param>
        /// <param name="y">Fraction</param>
        public static bool operator !=(double x, Fraction y)
        {
            return ((decimal)x) != y.Quotient;
        }
        /// <summary> 
        /// Comparaison d'un réel avec une fraction
        /// </summary>
        /// <param name="x">Réel</param>
        /// <param name="y">Fraction</param>
        public static bool operator ==(double x, Fraction y)
        {
            // The conversion to decimal keeps only about 15 significant digits, so 0.5 == 1/2
            // holds but (1.0 / 3) == 1/3 does not.
            return ((decimal)x) == y.Quotient;
        }

        /// <summary>
        /// Addition d'une fraction et d'un entier
        /// </summary>
        /// <param name="x">Fraction</param>
        /// <param name="y">Entier</param>
        public static Fraction operator +(Fraction x, int y)
        {
            // For example, 3/4 + 1 gives 3 + 4 over 4, that is 7/4.
            Fraction ret = new Fraction(x.Numerateur + ((decimal)y) * x.Denominateur, x.Denominateur);
            ret.Reduire();
            return ret;
        }
        /// <summary>
        /// Soustraction d'un entier à une fraction
        /// </summary>
        /// <param name="x">Fraction</param>
        /// <param name="y">Entier</param>
        public static Fraction operator -(Fraction x, int y)
        {
            // For example, 3/4 - 1 gives 3 - 4 over 4, that is -1/4.
            Fraction ret = new Fraction(x.Numerateur - ((decimal)y) * x.Denominateur, x.Denominateur);
            ret.Reduire();
            return ret;
        }
        /// <summary>
        /// Multiplication d'une fraction par un entier
        /// </summary>
        /// <param name="x">Fraction</param>
        /// <param name="y">Entier</param>
        public static Fraction operator *(Fraction x, int y)
        {
            // For example, 2/9 * 3 gives 6/9, reduced to 2/3.
            Fraction ret = new Fraction(x.Numerateur * (decimal)y, x.Denominateur);
            ret.Reduire();
            return ret;
        }
        /// <summary>
        /// Division d'une fraction par un entier
        /// </summary>
        /// <param name="x">Fraction</param>
        /// <param name="y">Entier</param>
        public static Fraction operator /(Fraction x, int y)
        {
            // Scales the denominator, e.g. 2/3 / 4 gives 2/12 and then 1/6.
            Fraction ret = new Fraction(x.Numerateur, (decimal)y * x.Denominateur);
            ret.Reduire();
            return ret;
        }

        /// <summary>
        /// Comparaison d'une fraction avec un réel
        /// </summary>
        /// <param name="x">Fraction</param>
        /// <param name="y">Réel</param>
        public static bool operator <(Fraction x, double y)
        {
            return (x.Quotient) < (decimal)(y);
        }
        /// <summary>
        /// Comparaison d'une fraction avec un réel
        /// </summary>
        /// <param name="x">Fraction</param>
        /// <param name="y">Réel</param>
        public static bool operator >(Fraction x, double y)
        {
            return (x.Quotient) > (decimal)(y);
        }
        /// <summary>
        /// Comparaison d'une fraction avec un réel
        /// </summary>
        /// <param name="x">Fraction</param>
        /// <param name="y">Réel</param>
        public static bool operator !=(Fraction x, double y)
        {
            return (x.Quotient) != (decimal)(y);
        }
        /// <summary>
        /// Comparaison d'une fraction avec un réel
        /// </summary>
        /// <param name="x">Fraction</param>
        /// <param name="y">Réel</param>
        public static bool operator ==(Fraction x, double y)
        {
            return (x.Quotient) == (decimal)(y);
        }

        /// <summary>
        /// Multiplication d'un double par une fraction
        /// </summary>
        /// <param name="x">Double</param>
        /// <param name="y">Fraction</param>
        public static double operator *(double x, Fraction y)
        {
            // The product is computed in decimal and only the final result becomes double, e.g.
            // 3.0 * 1/4 gives 0.75.
            return (double)(((decimal)x) * y.Numerateur / y.Denominateur);
        }
        /// <summary>
        /// Multiplication d'une fraction par un double
        /// </summary>
        /// <param name="x">Fraction</param>
        /// <param name="y">Double</param>
        public static double operator *(Fraction x, double y)
        {
            return (double)(((decimal)y) * x.Numerateur / x.Denominateur);
        }


        /// <summary>
        /// Multiplication d'un décimal par une fraction
        /// </summary>
        /// <param name="x">Décimal</param>
        /// <param name="y">Fraction</param>
        public static decimal operator *(decimal x, Fraction y)
        {
            // Stays in decimal throughout, e.g. 10m * 1/4 gives 2.5.
            return x * y.Numerateur / y.Denominateur;
        }
        /// <summary>
        /// Multiplication d'une fraction par un décimal
        /// </summary>
        /// <param name="x">Fraction</param>
        /// <param name="y">Décimal</param>
        public static decimal operator *(Fraction x, decimal y)
        {
            return y * x.Numerateur / x.Denominateur;
        }

        /// <summary>
        /// Orders by quotient, so sorting places 1/3 before 1/2 and treats 2/4 and 1/2 as equal.
        /// </summary>
        public int CompareTo(Fraction other)
        {
            return this.Quotient.CompareTo(other.Quotient);
        }
    }

    #region Extensions
    /// <summary>
    /// Helpers that build fractions: parsing that reports failure as false, and extensions that
    /// build reduced fractions from integers.
    /// </summary>
    public static class FractionEx
    {
        /// <summary>
        /// Returns the default value, which behaves as 0/1 through lazy initialisation.
        /// </summary>
        public static Fraction Create()
        {
            return new Fraction();
        }

        /// <summary>
        /// Parses strictly, so "3/" or "/4" fail because int.Parse rejects the empty part.
        /// </summary>
        public static bool TryParse(this string pTexte, ref Fraction f)
        {
            return pTexte.TryParse(ParseOptions.Strict, ref f);
        }

        /// <summary>
        /// Bit flags; Loose combines both fix-ups.
        /// </summary>
        [Flags]
        public enum ParseOptions : Int16
        {
            Strict = 0,
            AllowEmptyNumerateur = 1,
            AllowEmptyDenominateur = 2,
            Loose = AllowEmptyNumerateur | AllowEmptyDenominateur
        }

        /// <summary>
        /// Returns false instead of throwing on any parse error. With null text, Strict returns
        /// true and 0/1, but any fix-up option calls StartsWith or EndsWith on null, which throws
        /// and so returns false.
        /// </summary>
        public static bool TryParse(this string pTexte, ParseOptions options, ref Fraction f)
        {
            try
            {
                // f is reset before parsing and replaced only on success, so after a false return
                // it holds the default value, read as 0/1.
                f = new Fraction();
                if ((options & ParseOptions.AllowEmptyNumerateur) == ParseOptions.AllowEmptyNumerateur)
                {
                    // Loose turns "/4" into "0/4", "3/" into "3/1", and a lone "/" into "0/1",
                    // because the numerator fix runs first.
                    if (pTexte.StartsWith(Fraction.Separator.ToString()))
                        pTexte = "0" + pTexte;
                }
                if ((options & ParseOptions.AllowEmptyDenominateur) == ParseOptions.AllowEmptyDenominateur)
                {
                    if (pTexte.EndsWith(Fraction.Separator.ToString()))
                        pTexte = pTexte + "1";
                }
                    f = new Fraction(pTexte);
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds a reduced fraction, e.g. 6.Sur(8) gives 3/4; the short version widens its
        /// arguments to int.
        /// </summary>
        public static Fraction Sur(this short num, short deno)
        {
            Fraction ret = new Fraction(num, deno);
            ret.Reduire();
            return ret;
        }
        public static Fraction Sur(this int num, int deno)
        {
            Fraction ret = new Fraction(num, deno);
            ret.Reduire();
            return ret;
        }
    }
    #endregion
}
