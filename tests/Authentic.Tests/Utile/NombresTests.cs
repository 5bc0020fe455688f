/*
 * Tests for the numeric helpers: fraction parsing, reduction and French wording, spelling integers
 * and Currency amounts in French words, Currency and Pourcentage arithmetic with null operands,
 * nullable-number extensions and Hexa digit parsing. Each test feeds fixed literals and asserts
 * the exact value, text or exception type.
 */
using System;
using Authentic.Math.Arithmetique;
using Authentic.Utile;
using Xunit;

namespace Authentic.Tests.Utile
{
    /// <summary>
    /// Fractions, amounts in words, Currency, nullable numbers, Hexa.
    /// </summary>
    public class NombresTests
    {
        [Fact]
        public void Fractions_AddReduceAndSpell()
        {
            // 1/4 + 1/6 = 3/12 + 2/12 = 5/12, already in lowest terms.
            Assert.Equal("5/12", (new Fraction("1/4") + new Fraction("1/6")).ToString());
            // Sur builds the fraction and reduces it: 6/8 becomes 3/4.
            Assert.Equal("3/4", 6.Sur(8).ToString());
            // ToTexte works from the reduced value, 1/2, which is spelled as "La moitié".
            Assert.Equal("La moitié", new Fraction("2/4").ToTexte());
            // The sign stays on the numerator after reduction: -2/4 gives -1/2.
            Assert.Equal("-1/2", new Fraction("-2/4").Reduire().ToString());
            Assert.Equal("-1/2", (-3).Sur(6).ToString());
        }

        [Fact]
        public void Fractions_BadTextThrows()
        {
            // A zero denominator throws OverflowException, not DivideByZeroException.
            Assert.Throws<OverflowException>(() => new Fraction("3/0"));
            Assert.Throws<ArgumentException>(() => new Fraction("a/2"));
            // xUnit's Assert.Throws matches the exact type, so a third part raises a plain
            // Exception, not a subclass.
            Assert.Throws<Exception>(() => new Fraction("1/2/3"));
        }

        /// <summary>
        /// The cases follow French number spelling: "et" in 71, a plural s on 80 and 200 when
        /// nothing follows, and none on "cent" in 250.
        /// </summary>
        [Theory]
        [InlineData(71, "soixante et onze")]
        [InlineData(80, "quatre-vingts")]
        [InlineData(200, "deux cents")]
        [InlineData(250, "deux cent cinquante")]
        public void EnLettres_SpellsIntegers(int n, string attendu)
        {
            Assert.Equal(attendu, n.EnLettres());
        }

        [Fact]
        public void EnLettres_SpellsCurrency()
        {
            // Both the whole part and the cents are spelled: 12.34 gives twelve euros and
            // thirty-four centimes.
            Assert.Equal("douze euros et trente-quatre centimes", new Currency(12.34m).EnLettres());
        }

        [Fact]
        public void Currency_Arithmetic()
        {
            // A null Currency counts as zero next to a value, but two nulls stay null.
            Assert.Equal(5m, ((Currency?)null + (Currency?)new Currency(5m)).Value.AsDecimal);
            Assert.Null((Currency?)null + (Currency?)null);
            // Dividing Currency by Currency gives a plain decimal ratio: 10 / 4 = 2.5.
            Assert.Equal(2.5m, new Currency(10m) / new Currency(4m));
            // Multiplying by a percentage takes that share: 100 × 20% = 20. Dividing undoes it: 20
            // / 20% = 100.
            Assert.Equal(20m, (new Currency(100m) * new Pourcentage(20m)).AsDecimal);
            Assert.Equal(100m, (new Currency(20m) / new Pourcentage(20m)).AsDecimal);
            // A null percentage counts as 0%, so the product is 0 rather than null.
            Assert.Equal(0m, ((Currency?)new Currency(100m) * (Pourcentage?)null).Value.AsDecimal);
        }

        [Fact]
        public void Currency_DivisionByZeroOrMissingDivisorThrows()
        {
            Assert.Throws<DivideByZeroException>(() => new Currency(1m) / new Currency(0m));
            // A null divisor throws just like zero, while a null dividend simply gives 0.
            Assert.Throws<DivideByZeroException>(() => (Currency?)new Currency(1m) / (Currency?)null);
            Assert.Equal(0m, (Currency?)null / (Currency?)new Currency(1m));
        }

        [Fact]
        public void Currency_TryParseKeepsValueOnFailure()
        {
            var c = new Currency(3m);
            // The plain version leaves c at 3 when parsing fails, but the nullable version sets n
            // to null.
            Assert.False(Currency.TryParse("abc", ref c));
            Assert.Equal(3m, c.AsDecimal);
            Currency? n = new Currency(3m);
            Assert.False(Currency.TryParse("abc", ref n));
            Assert.Null(n);
        }

        [Fact]
        public void NullableNumbers_DivAndNullRules()
        {
            // Div on long? is integer division: 7 / 2 gives 3.
            Assert.Equal(3L, ((long?)7).Div(2));
            // By default a null divisor throws. Passing false returns null instead.
            Assert.Throws<DivideByZeroException>(() => ((long?)7).Div(null));
            Assert.Null(((long?)7).Div(null, false));
            // A null dividend gives 0, and a null factor in Mult gives 0 as well.
            Assert.Equal(0L, ((long?)null).Div(2));
            Assert.Throws<DivideByZeroException>(() => ((decimal?)1m).Div(0m));
            Assert.Equal(0m, ((decimal?)null).Mult(2m));
            Assert.Equal(5, ((int?)null).ValueOr(5));
            // A null bool counts as true for IsTrueOrNull but not for IsTrue.
            Assert.True(((bool?)null).IsTrueOrNull());
            Assert.False(((bool?)null).IsTrue());
            Assert.Equal(0.25m, (decimal)new Ratio(0.25m));
        }

        [Fact]
        public void Hexa_ParsesFirstCharacter()
        {
            // Only the first character is read: "A7" gives 10 and the 7 is ignored.
            Assert.Equal(10, Hexa.Parse("A7").AsDec);
            Assert.Equal(15, Hexa.Parse('f').AsDec);
            // Parsing a character outside 0–9 and a–f throws FormatException, while an empty
            // string just makes TryParse return false.
            Assert.Throws<FormatException>(() => Hexa.Parse('g'));
            Assert.False(Hexa.TryParse("", out _));
        }
    }
}
