/*
 * Prints one labelled line for each call into the Authentic.Utile, Math and Drawing helpers,
 * covering fractions, numbers in words, currency, hex, strings, file names, date ranges and
 * colours. It then creates a randomly named file in the temporary folder and prints its Exists
 * value before and after writing "abc" to it. It also prints that file's MD5, then deletes it.
 */
using System;
using System.IO;
using System.Linq;
using Authentic.Math.Arithmetique;
using Authentic.Utile;
using Authentic.Utile.IO;

namespace UtileExample
{
    /// <summary>
    /// Calls a handful of Authentic.Utile's jobs on small inputs and prints the results.
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
            Console.WriteLine("1/4 + 1/6          = " + (new Fraction("1/4") + new Fraction("1/6")));
            Console.WriteLine("6 sur 8            = " + 6.Sur(8));
            Console.WriteLine("2/4 en texte       = " + new Fraction("2/4").ToTexte());
            Console.WriteLine("71 en lettres      = " + 71.EnLettres());
            Console.WriteLine("12,34 en lettres   = " + new Currency(12.34m).EnLettres());
            Console.WriteLine("100 x 20 %         = " + (new Currency(100m) * new Pourcentage(20m)).AsDecimal);
            // The division is called on a nullable long, not on an int.
            Console.WriteLine("7 div 2 (long?)    = " + ((long?)7).Div(2));
            Console.WriteLine("Hexa A7 -> AsDec   = " + Hexa.Parse("A7").AsDec);
            Console.WriteLine("Tronquer(6)        = " + "abcdefgh".Tronquer(6, true));
            Console.WriteLine("a.tmp + Txt        = " + (FileName.Of("a.tmp") + FileExtension.Txt));
            // The range starts on the 31st and ends on the 30th, so the printed month dates show
            // how Every.Month handles months shorter than the start day.
            var months = new DateTime(2020, 1, 31).Until(new DateTime(2020, 4, 30)).Every.Month;
            Console.WriteLine("Every month        = " + string.Join(", ", months.Select(d => d.ToString("MM-dd"))));
            Console.WriteLine("Color.Of(255,0,0)  = " + Authentic.Drawing.Color.Of(255, 0, 0));

            // The random name makes it all but certain the file is absent, so the first Exists is
            // expected to be false.
            var file = new AutoRefreshFileInfo(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
            Console.WriteLine("File exists before = " + file.Exists);
            FileHelper.SetFic(file, "abc");
            Console.WriteLine("File exists after  = " + file.Exists);
            Console.WriteLine("MD5 of \"abc\"       = " + file.MD5);
            // The file is removed only if every earlier line ran without throwing.
            file.Delete();
        }
    }
}
