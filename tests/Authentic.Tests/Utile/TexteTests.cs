/*
 * Tests for text and miscellaneous helpers: Myers diff runs, date series, string truncation and
 * search, a character-sequence IndexOf, a binary search on SortedList, CachedTextReader's cache
 * and position rules, qualified relationships, colours and segments, and small reflection,
 * culture, process, disposal, image and debug helpers. Each test checks exact outputs or exception
 * types for hand-picked inputs.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Globalization;
using System.Linq;
using Authentic.Drawing;
using Authentic.Utile;
using Authentic.Utile.Enumerable;
using Authentic.Utile.IO;
using Xunit;

namespace Authentic.Tests.Utile
{
    /// <summary>
    /// Diff, dates, text helpers, BinarySearch, CachedTextReader, relationships, colours and the
    /// small helpers.
    /// </summary>
    public class TexteTests
    {
        [Fact]
        public void Diff_MyersFindsTheChangedRun()
        {
            // The diff is a list of runs covering both sequences: an unchanged run "ab" at 0 in
            // each, then a modified run of one character at index 2.
            var d = Diff<char>.Myers("abc".ToCharArray(), "abd".ToCharArray(), (x, y) => x == y);
            Assert.Equal(2, d.Length);
            Assert.Equal((0, 2, 0, 2, false), (d[0].StartA, d[0].LengthA, d[0].StartB, d[0].LengthB, d[0].Modified));
            Assert.Equal((2, 1, 2, 1, true), (d[1].StartA, d[1].LengthA, d[1].StartB, d[1].LengthB, d[1].Modified));
        }

        [Fact]
        public void Dates_MonthSeriesKeepsMonthEnds()
        {
            // The monthly series keeps to month ends: from 31 January it gives 29 February (2020
            // is a leap year), then returns to 31 in March instead of staying on the 29th.
            var mois = new DateTime(2020, 1, 31).Until(new DateTime(2020, 4, 30)).Every.Month.Select(x => x.ToString("MM-dd"));
            Assert.Equal(new[] { "01-31", "02-29", "03-31", "04-30" }, mois);
            // An end date before the start gives an empty series.
            Assert.Empty(new DateTime(2020, 2, 1).Until(new DateTime(2020, 1, 1)).Every.Day);
        }

        [Fact]
        public void Text_TronquerAndHelpers()
        {
            // With the flag, the "..." counts toward the limit of 6, so only three characters are
            // kept.
            Assert.Equal("abc...", "abcdefgh".Tronquer(6, true));
            Assert.Equal("abcdef", "abcdefgh".Tronquer(6));
            Assert.Equal("Ete", "Eté".RemoveDiacritics());
            Assert.Equal(2u, "abab".Count("ab"));
            string trouve = null;
            // TryFindInString returns the text between the opening and closing markers through the
            // ref argument.
            Assert.True("<a>x</a>".TryFindInString("<a>", "</a>", ref trouve));
            Assert.Equal("x", trouve);
            // IsNullOrEmpty is an extension, so it can be called on a null string.
            Assert.True("".IsNullOrEmpty() && ((string)null).IsNullOrEmpty());
        }

        [Fact]
        public void CharEnumeration_IndexOfAndItsErrors()
        {
            var h = "hello".AsCharEnumerationHelper();
            Assert.Equal(2, h.IndexOf("ll"));
            // Searching from index 3 finds the second "l" at 3.
            Assert.Equal(3, h.IndexOf("l", 3));
            Assert.Equal(-1, h.IndexOf("lo!"));
            Assert.True(h.Contains("ello"));
            Assert.False("".AsCharEnumerationHelper().Contains("a"));
            // A start equal to the length (5) just finds nothing, while a start past it (9)
            // throws.
            Assert.Equal(-1, h.IndexOf("h", 5));
            Assert.Throws<ArgumentOutOfRangeException>(() => h.IndexOf("h", 9));
            // Passing StringComparison.OrdinalIgnoreCase is rejected with ArgumentException.
            Assert.Throws<ArgumentException>(() => h.IndexOf("h", 0, StringComparison.OrdinalIgnoreCase));
        }

        [Fact]
        public void BinarySearch_ExactOrLower()
        {
            var sl = new SortedList<int, string> { { 1, "a" }, { 3, "b" }, { 5, "c" } };
            // Key 4 is absent, so the next lower key, 3, gives "b". An exact key wins, and a key
            // below the smallest one fails.
            Assert.True(sl.TryFindExactOrLower(4, out string v));
            Assert.Equal("b", v);
            Assert.True(sl.TryFindExactOrLower(5, out v));
            Assert.Equal("c", v);
            Assert.False(sl.TryFindExactOrLower(0, out v));
        }

        [Fact]
        public void CachedTextReader_ReadRewindSlice()
        {
            var r = new CachedTextReader(new System.IO.StringReader("abcdef"));
            // Read returns 'a' and moves to 1. Peek shows 'b' without moving. ReadSlice(3) then
            // takes "bcd", ending at position 4.
            Assert.Equal('a', r.Read());
            Assert.Equal('b', r.Peek());
            Assert.Equal("bcd", r.ReadSlice(3));
            Assert.Equal(4, r.Position);
            // ReadCount counts characters pulled from the wrapped reader (4), so re-reading "bc"
            // from the cache after rewinding leaves it unchanged.
            Assert.Equal(4UL, r.ReadCount);
            r.Position = 1;
            Assert.Equal("bc", r.ReadSlice(2));
            Assert.Equal(4UL, r.ReadCount);
            // After the cache before 2 is released, position 1 can no longer be reached, and 10
            // lies beyond the six-character text.
            r.ReleaseCacheBefore(2);
            Assert.Throws<IndexOutOfRangeException>(() => r.Position = 1);
            Assert.Throws<IndexOutOfRangeException>(() => r.Position = 10);
        }

        [Fact]
        public void CachedTextReader_ReleaseAtPositionKeepsWhatIsCachedAfter()
        {
            var r = new CachedTextReader(new System.IO.StringReader("abcdefgh"));
            Assert.Equal("abc", r.ReadSlice(3));
            // The Peek has already pulled 'd'. Releasing before 3 keeps it, so the next slice
            // starts with 'd'.
            Assert.Equal('d', r.Peek());
            r.ReleaseCacheBefore(3);
            Assert.Equal("def", r.ReadSlice(3));
            // A reader built straight from a string follows the same release rule.
            var s = new CachedTextReader("abcdefgh");
            Assert.Equal("abc", s.ReadSlice(3));
            s.ReleaseCacheBefore(3);
            Assert.Equal("def", s.ReadSlice(3));
            Assert.Throws<IndexOutOfRangeException>(() => s.Position = 2);
        }

        [Fact]
        public void Relationships_DictionaryAndSelection()
        {
            var rel = new DictionaryQualifiedRelationship<string, int>(new Dictionary<string, int> { { "a", 1 } });
            Assert.Equal(1, rel["a"]);
            // A missing key and a null key both give the default 0 instead of throwing.
            Assert.Equal(0, rel["z"]);
            Assert.Equal(0, rel[null]);
            Assert.Equal(("a", 1), rel.Select(q => (q.Key, q.Item)).Single());
            // Items come from passing each key through the selector: 1 becomes 10 and 2 becomes
            // 20.
            var sel = new ExplicitEnumerableQualifiedRelationship<int, int>(new[] { 1, 2 }, k => k * 10);
            Assert.Equal(new[] { 10, 20 }, sel.Items);
        }

        [Fact]
        public void Colours_AndGeometry()
        {
            // Components that match a named colour print its name. Any other colour prints as
            // "r;g;b".
            Assert.Equal("Red", Color.Of(255, 0, 0).ToString());
            Assert.Equal("Lime", Color.Of(0, 255, 0).ToString());
            Assert.Equal("10;20;30", Color.Of(10, 20, 30).ToString());
            // Equal components return the very same instance.
            Assert.Same(Color.Of(10, 20, 30), Color.Of(10, 20, 30));
            // The end point is the start moved by the vector: (1 + 2, 1 + 3) = (3, 4).
            var s = new Segment(new System.Drawing.Point(1, 1), new Vector(2, 3));
            Assert.Equal(new System.Drawing.Point(3, 4), s.B);
        }

        [Fact]
        public void SmallHelpers()
        {
            // An open generic interface matches any closed form that the type implements, while a
            // closed form with another type argument does not. A non-interface type is refused
            // with ArgumentException.
            Assert.True(typeof(List<int>).Implements(typeof(IList<>)));
            Assert.False(typeof(List<int>).Implements(typeof(IList<long>)));
            Assert.Throws<ArgumentException>(() => typeof(List<int>).Implements(typeof(object)));
            CultureInfo ci = null;
            // The locale identifier 0x040C resolves to fr-FR, while an invalid number returns
            // false.
            Assert.True(CultureInfoEx.TryGetCultureInfo(0x040C, ref ci));
            Assert.Equal("fr-FR", ci.Name);
            Assert.False(CultureInfoEx.TryGetCultureInfo(-5, ref ci));
            Assert.True(ProcessEx.TryGetProcessById(System.Diagnostics.Process.GetCurrentProcess().Id, out var p));
            // For an unknown id, the out parameter is set to null.
            Assert.False(ProcessEx.TryGetProcessById(-1, out p));
            Assert.Null(p);
            var n = 0;
            // The box disposes its content only once, even when disposed twice.
            var box = new DisposableBox<Compteur>(new Compteur(() => n++));
            box.Dispose();
            box.Dispose();
            Assert.Equal(1, n);
            using (var bmp = new System.Drawing.Bitmap(2, 2))
                Assert.Equal(new byte[] { 0x89, 0x50, 0x4E, 0x47 }, bmp.GetData(ImageFormat.Png).Take(4));
            Assert.Throws<Exception>(() => DebugEx.ToDo(DateTime.Now.AddDays(-2), "x"));
            DebugEx.Doing(DateTime.Now.AddHours(-1));
            Authentic.Utile.Design.Check.That(false);
        }

        /// <summary>
        /// Runs the given action on every Dispose, so the test can count how many times the box
        /// disposed it.
        /// </summary>
        private sealed class Compteur : IDisposable
        {
            private readonly Action a;
            public Compteur(Action a) { this.a = a; }
            public void Dispose() => a();
        }
    }
}
