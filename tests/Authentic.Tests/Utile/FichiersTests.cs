/*
 * Tests for the file helpers in Authentic.Utile and Authentic.Utile.IO: name and extension
 * arithmetic, folder create, move, copy and delete, text and base64 file content, MD5, and the
 * auto-refreshing file and folder wrappers. Each test builds its files under the tmp folder
 * through Fic and checks the results on disk with plain System.IO calls. The auto-refresh tests
 * change the disk behind the wrapper's back to show that it reports the new state without being
 * refreshed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Authentic.Utile;
using Authentic.Utile.IO;
using Xunit;

namespace Authentic.Tests.Utile
{
    /// <summary>
    /// File and folder names, DirectoryHelper, FileHelper/FileEx, auto-refreshing infos; each test
    /// works in its own temporary folder.
    /// </summary>
    public class FichiersTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance of the class for each test, so every test gets its own
        /// uniquely named folder under the system temp path, and Dispose deletes it recursively
        /// afterwards.
        /// </summary>
        private readonly DirectoryInfo tmp = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "utile_" + Guid.NewGuid().ToString("N")));

        public void Dispose() => tmp.Delete(true);

        /// <summary>
        /// Writes the text into a file named nom inside dir, replacing any existing file, and
        /// returns a FileInfo for it.
        /// </summary>
        private FileInfo Fic(DirectoryInfo dir, string nom, string contenu)
        {
            var fi = new FileInfo(Path.Combine(dir.FullName, nom));
            File.WriteAllText(fi.FullName, contenu);
            return fi;
        }

        [Fact]
        public void Names_ReplaceExtensionAndCombine()
        {
            // Adding a FileExtension replaces the old extension. Only the last one counts, so
            // "b.tar.gz" reports ".gz".
            Assert.Equal("a.txt", (FileName.Of("a.tmp") + FileExtension.Txt).ToString());
            Assert.Equal(".gz", FileName.Of("/x/b.tar.gz").Extension);
            // Only the last segment of the DirectoryName ("sub") is appended to tmp, not the whole
            // "/a/sub" path.
            Assert.Equal(Path.Combine(tmp.FullName, "sub"), (tmp + DirectoryName.Of("/a/sub")).FullName);
            Assert.Equal(Path.Combine(tmp.FullName, "f.csv"), (new FileInfo(Path.Combine(tmp.FullName, "f.txt")) + FileExtension.Of("csv")).FullName);
            // An extension set without its leading dot is refused with ArgumentException.
            Assert.Throws<ArgumentException>(() => FileName.Of("a.txt").Extension = "txt");
        }

        [Fact]
        public void FileExtension_EqualityAndHashIgnoreCase()
        {
            Assert.Equal(FileExtension.Of("TXT"), FileExtension.Of("txt"));
            Assert.Contains(FileExtension.Of("txt"), new HashSet<FileExtension> { FileExtension.Of("TXT") });
        }

        [Fact]
        public void DirectoryHelper_CreateMoveDelete()
        {
            var deep = new DirectoryInfo(Path.Combine(tmp.FullName, "a", "b"));
            // With true, TryCreate also creates the missing parent "a".
            Assert.True(deep.TryCreate(true));
            // Right after creation, "a" holds only the subfolder "b", so it is not empty, while
            // "b" is.
            Assert.True(deep.Parent.IsEmpty() == false && deep.IsEmpty());
            Fic(deep, "f.txt", "x");
            // Once "b" holds a file, deleting "a" without recursion fails and returns false
            // instead of throwing.
            Assert.False(deep.Parent.TryDelete());
            var moved = new DirectoryInfo(Path.Combine(tmp.FullName, "m"));
            // Moving "a" carries its whole tree along, so the file ends up at m/b/f.txt.
            Assert.True(deep.Parent.TryMoveTo(moved));
            Assert.True(File.Exists(Path.Combine(moved.FullName, "b", "f.txt")));
            Assert.True(moved.TryDelete(true));
            Assert.False(Directory.Exists(moved.FullName));
        }

        [Fact]
        public void DirectoryHelper_DeleteContent()
        {
            var sub = tmp.CreateSubdirectory("s");
            Fic(tmp, "a.txt", "a");
            Fic(sub, "b.txt", "b");
            // Without recursion, only files matching the pattern at the top level go. Subfolder
            // "s" and its file stay.
            Assert.True(tmp.TryDeleteContent("*"));
            Assert.True(sub.Exists && File.Exists(Path.Combine(sub.FullName, "b.txt")));
            // With recursion, subfolders and their files are removed too, leaving tmp empty but
            // still present.
            Assert.True(tmp.TryDeleteContent("*", true));
            Assert.True(tmp.IsEmpty());
            // Clearing a folder that does not exist counts as success.
            Assert.True(new DirectoryInfo(Path.Combine(tmp.FullName, "absent")).TryDeleteContent("*"));
        }

        [Fact]
        public void DirectoryHelper_CopyIntoRecursiveAndOverwrite()
        {
            var src = tmp.CreateSubdirectory("src");
            Fic(src.CreateSubdirectory("in"), "c.txt", "c");
            Fic(src, "a.txt", "new");
            var dest = tmp.CreateSubdirectory("dest");
            // TryCopyInto creates a folder named after the source ("src") inside dest and returns
            // it. With true, the subfolder "in" and its file are copied as well.
            var copie = src.TryCopyInto(dest, true);
            Assert.Equal(Path.Combine(dest.FullName, "src"), copie.FullName);
            Assert.Equal("c", File.ReadAllText(Path.Combine(copie.FullName, "in", "c.txt")));
            File.WriteAllText(Path.Combine(copie.FullName, "a.txt"), "old");
            // By default, TryCopyContent leaves an existing target file alone ("old" survives) and
            // still reports success.
            Assert.True(src.TryCopyContent(copie));
            Assert.Equal("old", File.ReadAllText(Path.Combine(copie.FullName, "a.txt")));
            // The third argument set to true makes the copy overwrite, so "new" replaces "old".
            Assert.True(src.TryCopyContent(copie, false, true));
            Assert.Equal("new", File.ReadAllText(Path.Combine(copie.FullName, "a.txt")));
            // A missing source folder yields null rather than an exception.
            Assert.Null(new DirectoryInfo(Path.Combine(tmp.FullName, "absent")).TryCopyInto(dest));
        }

        [Fact]
        public void DirectoryHelper_CopyGoesOnAfterAFailedFile()
        {
            var src = tmp.CreateSubdirectory("src");
            foreach (var n in new[] { "a", "b", "c", "d" })
                Fic(src, n + ".txt", n);
            var dest = tmp.CreateSubdirectory("dest");
            // EnumerateFiles gives no guaranteed order, so the test locks whichever file comes
            // first and checks the result by its name.
            var premier = src.EnumerateFiles().First();
            // Opening with FileShare.None makes copying that one file fail. The call reports
            // false, yet the other three files are still copied.
            using (premier.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                Assert.False(src.TryCopyContent(dest));
            Assert.Equal(3, dest.GetFiles().Length);
            Assert.DoesNotContain(dest.GetFiles(), f => f.Name == premier.Name);
        }

        [Fact]
        public void FileHelper_ContentTextAndBase64()
        {
            var fi = new FileInfo(Path.Combine(tmp.FullName, "t.txt"));
            // The check on the first two bytes shows that "é" is written as UTF-8 (C3 A9) with
            // nothing in front of it.
            FileHelper.SetFic(fi, "été");
            Assert.Equal(new byte[] { 0xC3, 0xA9 }, File.ReadAllBytes(fi.FullName).Take(2));
            Assert.Equal("été", FileHelper.GetFic(fi));
            // Another handle keeps the file open with read/write sharing, and ConvertFileToBase64
            // must still be able to read it.
            using (new FileStream(fi.FullName, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite))
                Assert.Equal("été", FileHelper.ConvertBase64ToString(FileHelper.ConvertFileToBase64(fi)));
            Assert.Equal("abc", FileHelper.ConvertBase64ToString(FileHelper.ConvertStringToBase64("abc")));
            // Reading a missing path throws FileNotFoundException rather than returning an empty
            // string.
            Assert.Throws<FileNotFoundException>(() => FileHelper.GetFic(Path.Combine(tmp.FullName, "absent.txt")));
        }

        [Fact]
        public void FileEx_SetContentMd5AndTryDelete()
        {
            var fi = new FileInfo(Path.Combine(tmp.FullName, "b.bin"));
            var source = new MemoryStream(Encoding.ASCII.GetBytes("abc"));
            // SetContent copies the stream into the file and disposes the source, so CanRead is
            // false afterwards.
            fi.SetContent(source);
            Assert.False(source.CanRead);
            // The expected hex digest of the three ASCII bytes "abc" is compared to the result of
            // MD5, written in lower case.
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", fi.MD5());
            fi.SetContent(new byte[] { 1 });
            Assert.Equal(new byte[] { 1 }, File.ReadAllBytes(fi.FullName));
            Assert.Throws<FileNotFoundException>(() => new FileInfo(Path.Combine(tmp.FullName, "absent")).MD5());
            // TryDelete on a folder path returns false.
            Assert.False(FileEx.TryDelete(new DirectoryInfo(tmp.FullName)));
            Assert.True(FileEx.TryDelete(fi));
            Assert.False(File.Exists(fi.FullName));
        }

        [Fact]
        public void AutoRefreshFileInfo_FollowsTheDisk()
        {
            // The path's parent "x" does not exist yet. Create(true) makes it, and the returned
            // stream is disposed at once so the file is not kept open.
            var fi = AutoRefreshFileInfo.For(Path.Combine(tmp.FullName, "x", "f.txt"));
            Assert.False(fi.Exists);
            fi.Create(true).Dispose();
            Assert.True(fi.Exists);
            File.WriteAllText(fi.FullName, "abc");
            // Length reflects the three bytes written through File.WriteAllText, with no explicit
            // Refresh.
            Assert.Equal(3, fi.Length);
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", fi.MD5);
            Assert.True(fi.IsChildOf(tmp.AsAutoRefreshDirectoryInfo()));
            // "x/f" is a string prefix of "x/f.txt" but not its folder, so IsChildOf compares
            // whole path segments.
            Assert.False(fi.IsChildOf(new AutoRefreshDirectoryInfo(Path.Combine(tmp.FullName, "x", "f"))));
            // tmp followed by "2" shares tmp's text as a prefix but is a sibling folder, so this
            // is not a child either.
            Assert.False(AutoRefreshFileInfo.For(tmp.FullName + "2/f.txt").IsChildOf(tmp.AsAutoRefreshDirectoryInfo()));
            Assert.True(fi.TryDelete());
            // Deleting a file that is already gone still returns true.
            Assert.True(fi.TryDelete());
            // For a missing file, TryComputeMD5 returns false and sets the output to null.
            Assert.False(fi.TryComputeMD5(out var md5));
            Assert.Null(md5);
        }

        [Fact]
        public void AutoRefreshFileInfo_TryOpenGivesUpOnALockedFile()
        {
            var fi = new AutoRefreshFileInfo(Fic(tmp, "l.txt", "l"));
            // While the handle from Open is held, TryOpen with nbRetry 0 gives up at once and
            // returns null instead of throwing.
            using (fi.Open(FileMode.Open))
                Assert.Null(fi.TryOpen(FileMode.Open, nbRetry: 0));
            // Once that handle is disposed, the same call returns a stream.
            using (var fs = fi.TryOpen(FileMode.Open, nbRetry: 0))
                Assert.NotNull(fs);
        }

        [Fact]
        public void AutoRefreshDirectoryInfo_FollowsTheDisk()
        {
            var di = new AutoRefreshDirectoryInfo(Path.Combine(tmp.FullName, "p", "q"));
            Assert.False(di.Exists);
            // Create(true) builds both "p" and "q". Exists and the inner DirectoryInfo then agree.
            di.Create(true);
            Assert.True(di.Exists && di.DirectoryInfo.Exists);
            // Adding a FileName to the folder gives the file's full path inside it.
            var fi = di + FileName.Of("f.txt");
            Assert.Equal(Path.Combine(di.FullName, "f.txt"), fi.FullName);
            // The folder is removed directly on disk, and Exists follows without a refresh.
            Directory.Delete(di.FullName);
            Assert.False(di.Exists);
            // The extension accepts a null receiver and returns null.
            Assert.Null(((DirectoryInfo)null).AsAutoRefreshDirectoryInfo());
        }
    }
}
