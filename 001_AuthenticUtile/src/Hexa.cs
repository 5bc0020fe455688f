/*
 * Represents one hexadecimal digit as its value from 0 to 15. It parses the digit from a character
 * or from the first character of a string, and packs two digits into one byte. Instances come only
 * from the private constructor, which only the sixteen static properties call with 0 to 15. So
 * every Hexa, default(Hexa) included, holds a value in that range.
 */
using System;
namespace Authentic.Utile
{
    /// <summary>
    /// Structure pour la manipulation des nombres hexadécimaux
    /// </summary>
    public struct Hexa
    {
        /// <summary>
        /// The digit properties have public setters. Reassigning one changes what TryParse returns
        /// for that character, and for x0, also what it assigns on failure.
        /// </summary>
        public static Hexa x0 { get; set; } = new Hexa(0);
        public static Hexa x1 { get; set; } = new Hexa(1);
        public static Hexa x2 { get; set; } = new Hexa(2);
        public static Hexa x3 { get; set; } = new Hexa(3);
        public static Hexa x4 { get; set; } = new Hexa(4);
        public static Hexa x5 { get; set; } = new Hexa(5);
        public static Hexa x6 { get; set; } = new Hexa(6);
        public static Hexa x7 { get; set; } = new Hexa(7);
        public static Hexa x8 { get; set; } = new Hexa(8);
        public static Hexa x9 { get; set; } = new Hexa(9);
        public static Hexa xA { get; set; } = new Hexa(10);
        public static Hexa xB { get; set; } = new Hexa(11);
        public static Hexa xC { get; set; } = new Hexa(12);
        public static Hexa xD { get; set; } = new Hexa(13);
        public static Hexa xE { get; set; } = new Hexa(14);
        public static Hexa xF { get; set; } = new Hexa(15);

        private Hexa(byte dec)
        {
            AsDec = dec;
        }

        /// <summary>
        /// Retourne la valeur décimale du nombre hexadécimal
        /// </summary>
        public byte AsDec { get;}

        /// <summary>
        /// Concaténation de deux nombres binaires hexadécimaux
        /// </summary>
        public static byte operator &(Hexa hex1, Hexa hex2)
        {
            // The first operand becomes the high nibble: xA & x3 gives (10 << 4) + 3 = 163, that
            // is 0xA3. With both values at most 15, the sum is at most 255, so the byte cast never
            // truncates.
            return (byte)((hex1.AsDec << 4) + hex2.AsDec);
        }

        /// <summary>
        /// Concaténation de deux nombres binaires hexadécimaux
        /// </summary>
        public static byte operator *(Hexa hex1, Hexa hex2)
        {
            // Packs exactly as & does, so either operator can be used.
            return (byte)((hex1.AsDec << 4) + hex2.AsDec);
        }

        public static Hexa Parse(string str)
        {
            Hexa hex;
            if (TryParse(str, out hex)) return hex;
            else throw new FormatException("Le caractère ne correspond pas à un code hexadecimal (0123456789ABCDEF).");
        }

        /// <summary>
        /// Only the first character is read, so "A7" parses as xA and the rest is ignored. An empty
        /// string gives false. Upper- and lower-case letters are both accepted.
        /// </summary>
        public static bool TryParse(string str, out Hexa hexa)
        {
            // On failure, hexa is left as x0, the same value a parsed '0' gives; only the return
            // value tells the two apart.
            hexa = x0;
            if (str.Length > 0)
            {
                switch (str[0])
                { 
                    case '0' : hexa = x0; return true;
                    case '1' : hexa = x1; return true;
                    case '2' : hexa = x2; return true;
                    case '3' : hexa = x3; return true;
                    case '4' : hexa = x4; return true;
                    case '5' : hexa = x5; return true;
                    case '6' : hexa = x6; return true;
                    case '7' : hexa = x7; return true;
                    case '8' : hexa = x8; return true;
                    case '9' : hexa = x9; return true;
                    case 'A' :
                    case 'a' : hexa = xA; return true;
                    case 'B' :
                    case 'b' : hexa = xB; return true;
                    case 'C' :
                    case 'c' : hexa = xC; return true;
                    case 'D' :
                    case 'd' : hexa = xD; return true;
                    case 'E' :
                    case 'e' :hexa = xE; return true;
                    case 'F' :
                    case 'f' : hexa = xF; return true;
                    default :
                        break;

                }
            }
            return false;
        }

        public static Hexa Parse(char c)
        {
            Hexa hex;
            if (TryParse(c, out hex)) return hex;
            else throw new FormatException("Le caractère ne correspond pas à un code hexadecimal (0123456789ABCDEF).");
        }

        /// <summary>
        /// Same digit table as the string overload, applied to a single character.
        /// </summary>
        public static bool TryParse(char c, out Hexa hexa)
        {
            hexa = x0;
            switch (c)
            {
                case '0': hexa = x0; return true;
                case '1': hexa = x1; return true;
                case '2': hexa = x2; return true;
                case '3': hexa = x3; return true;
                case '4': hexa = x4; return true;
                case '5': hexa = x5; return true;
                case '6': hexa = x6; return true;
                case '7': hexa = x7; return true;
                case '8': hexa = x8; return true;
                case '9': hexa = x9; return true;
                case 'A':
                case 'a': hexa = xA; return true;
                case 'B':
                case 'b': hexa = xB; return true;
                case 'C':
                case 'c': hexa = xC; return true;
                case 'D':
                case 'd': hexa = xD; return true;
                case 'E':
                case 'e': hexa = xE; return true;
                case 'F':
                case 'f': hexa = xF; return true;
                default:
                    break;

            }
            return false;
        }
    }

    public static class HexaEx
    {
        /// <summary>
        /// Both lines yield 255, since (15 &lt;&lt; 4) + 15 = 255.
        /// </summary>
        private static void testconcat()
        {
            var hw = Hexa.xF & Hexa.xF;
            var hw2 = Hexa.xF * Hexa.xF;
        }
    }
}
