/*
 * Integer helpers: Add overloads over int and Ref<int>, null-aware comparisons of int?, a nullable
 * TryParse, and EnLettres, which spells an int in French words. EnLettres splits the absolute
 * value into billions, millions, thousands and a last group below 1000, calling itself for each
 * multiplier and appending words to one StringBuilder; the leading space before each piece is
 * removed by the final Trim. Any exception inside it becomes a fixed error string.
 */
using System;
using System.Text;

namespace Authentic.Utile
{
    public static class IntegerEx
    {
        /// <summary>
        /// Marked as flags, but EnLettres compares with == so only exactly Majuscule switches to
        /// upper case.
        /// </summary>
        [Flags]
        public enum FormatOptions : short
        {
            Standard = 0,
            Majuscule = 1
        }

        public static int Add(this int g, int d) {
            return g + d;
        }

        public static Ref<int> Add(this Ref<int> g, Ref<int> d)
        {
            return Ref.For<int>(() => g.Value + d.Value);
        }

        public static Ref<int> Add(ref Ref<int> to, Ref<int> g, Ref<int> d)
        {
            return to = Ref.For<int>(() => g.Value + d.Value);
        }

        public static string EnLettres(this int j, FormatOptions format = FormatOptions.Standard)
        {
            try {
                // Both tables are read at an offset of one: the word for n sits at tbUnite[n + 1],
                // so 5 reads tbUnite[6], 'cinq'; tbDizaine holds the tens word for digit d at d +
                // 1, with the seventy slot empty because 70-79 and 90-99 are built from sixty or
                // eighty plus ten to nineteen.
                string[] tbUnite = new string[] { "", "", "un", "deux", "trois", "quatre", "cinq", "six", 
                    "sept", "huit", "neuf", "dix", "onze", "douze", "treize", "quatorze", "quinze", 
                    "seize", "dix-sept", "dix-huit", "dix-neuf" };
                string[] tbDizaine = new string[] { "", "", "", "vingt", "trente", "quarante", "cinquante", 
                    "soixante", "", "quatre-vingt" };
                int centaine, dizaine, y, jj, uni, diz;
                var str = new StringBuilder("");
                int x;
                if (j < 0)
                {
                    x = -j;
                    str.Append("moins ");
                }
                else
                    x = j;

                // An int stays below about 2.1 billion, so y here is 1 or 2: 2 000 000 000 gives
                // 'deux milliards'.
                if (x >= 1000000000)
                {
                    y = x / 1000000000;
                    str.Append(" ").Append(EnLettres(y, FormatOptions.Standard).Trim());
                    if (y == 1)
                        str.Append(" milliard");
                    else
                        str.Append(" milliards");
                }
                if (x >= 1000000)
                {
                    y = (x % 1000000000) / 1000000;
                    if (y > 0)
                    {
                        str.Append(" ").Append(EnLettres(y, FormatOptions.Standard).Trim());
                        if (y == 1)
                            str.Append(" million");
                        else
                            str.Append(" millions");

                    }
                }
                if (x >= 1000)
                {
                    // One thousand gets plain 'mille' with no 'un'; larger multipliers lose their
                    // plural endings, so 200 000 gives 'deux cent mille' and 80 000 gives
                    // 'quatre-vingt mille'.
                    y = (x % 1000000) / 1000;
                    if (y > 0)
                    {
                        if (y > 1)
                        {
                            str.Append(" ").Append(EnLettres(y, FormatOptions.Standard).Replace("cents", "cent").Replace("vingts", "vingt").Trim());
                        }
                        str.Append(" mille");
                    }
                }
                if (x > 0)
                {
                    // jj is the last three digits, centaine their hundreds digit, uni the last two
                    // digits, diz their tens digit and dizaine the units digit; 472 gives 4, 72, 7
                    // and 2.
                    jj = (x % 1000);
                    centaine = (jj / 100);
                    dizaine = (jj % 10);
                    uni = (jj % 100);
                    diz = (uni / 10);

                    // 'cents' is plural only when nothing follows in the group: 200 is 'deux
                    // cents', 250 is 'deux cent cinquante', and 100 is plain 'cent'.
                    if (centaine != 0)
                    {
                        if (centaine == 1)
                            str.Append(" cent");
                        if (centaine > 1 & uni != 0)
                            str.Append(" ").Append(tbUnite[centaine + 1]).Append(" cent");
                        if (centaine > 1 & uni == 0)
                            str.Append(" ").Append(tbUnite[centaine + 1]).Append(" cents");
                    }
                    if (uni != 0)
                    {
                        if (uni > 0 & uni < 20)
                            str.Append(" ").Append(tbUnite[uni + 1]);
                        else if ((uni > 69 & uni < 80) | (uni > 89 & uni < 100))
                        {
                            if (uni == 71)
                            {
                                str.Append(" ").Append(tbDizaine[diz]).Append(" et");
                                str.Append(" ").Append(tbUnite[dizaine + 11]);
                            }
                            else
                            {
                                str.Append(" ").Append(tbDizaine[diz]).Append("-");
                                str.Append(tbUnite[dizaine + 11]);
                            }
                        }
                        else
                        {
                            // Other tens: 80 takes an s ('quatre-vingts'), 21 to 61 ending in one
                            // take 'et' ('vingt et un'), 81 is hyphenated without 'et'
                            // ('quatre-vingt-un'), and other endings are hyphenated
                            // ('vingt-cinq').
                            str.Append(" ").Append(tbDizaine[diz + 1]);
                            if (dizaine == 0 & diz == 8)
                                str.Append("s");
                            if (dizaine == 1)
                            {
                                if (diz == 2 | diz == 3 | diz == 4 | diz == 5 | diz == 6)
                                    str.Append(" et");
                            }
                            if (dizaine > 1 & diz == 0)
                                str.Append(" ").Append(tbUnite[dizaine + 1]);
                            if (dizaine != 0)
                            {
                                if (dizaine == 1)
                                {
                                    switch (diz)
                                    {
                                        case 2:
                                        case 3:
                                        case 4:
                                        case 5:
                                        case 6:
                                            str.Append(" ").Append(tbUnite[dizaine + 1]);
                                            break;
                                        case 8:
                                            str.Append("-").Append(tbUnite[dizaine + 1]);
                                            break;
                                    }
                                }
                                else
                                    str.Append("-").Append(tbUnite[dizaine + 1]);
                            }
                        }
                    }
                }
                else
                {
                    str.Append("zéro");
                }
                var t = str.ToString().Trim();
                if (format == FormatOptions.Majuscule)
                    t = t.ToUpper();
                return t;
            } catch {
                return "Erreur de conversion";
            }
        }

        /// <summary>
        /// Equivalent of Int32.TryParse(...), but with a Nullable ref target.
        /// </summary>
        public static bool TryParse(this string s, ref int? i) {
            // On failure i is left untouched, so the caller's previous value or null survives.
            int val;
            if (Int32.TryParse(s, out val))
            {
                i = val;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true for an empty argument list or when every element is null or 0.
        /// </summary>
        public static bool AreNothingOrZero(params int?[] refs)
        {
            foreach (int? i in refs)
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
        /// With nullAsZero, 0 against null counts as equal and 5 against null as different; without
        /// it, any value against null is different, and two nulls are never different.
        /// </summary>
        public static bool IsDifferentOf(this int? x, int? y, bool nullAsZero = true)
        {
            if (x.HasValue && y.HasValue)
                return x.Value != y.Value;
            if (x.HasValue)
                return nullAsZero ? (x.Value != 0) : true;
            if (y.HasValue)
                return nullAsZero ? (y.Value != 0) : true;
            return false; // x and y are both N U L L ... so they are equals actually.
        }

        public static bool IsEqualTo(this int? x, int? y, bool nullAsZero = true)
        {
            if (x.HasValue && y.HasValue)
                return x.Value == y.Value;
            if (x.HasValue)
                return nullAsZero ? (x.Value == 0) : false;
            if (y.HasValue)
                return nullAsZero ? (y.Value == 0) : false;
            return true; // x and y are both N U L L ... so they are equals actually.            
        }
    }
}
