/*
 * Extension methods for creating, moving, deleting, emptying and copying directories. Most are Try
 * forms that turn any exception into a false or null result instead of throwing. Overloads taking
 * AutoRefreshDirectoryInfo unwrap its DirectoryInfo and forward to the DirectoryInfo version.
 * Copying is mutually recursive: TryCopyContent copies the top level of a source and hands each
 * subdirectory to TryCopyInto, which creates the matching directory under the destination and
 * calls TryCopyContent again. Deleting with content goes through TryDeleteContent, which removes
 * files first and then directories, deepest first. The remaining helpers build DirectoryInfo and
 * FileInfo values for current, temporary and random locations.
 */
using Authentic.Utile.IO;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace Authentic.Utile
{
    /// <summary>
    /// Aide au traitements sur les <code>Directory</code>
    /// </summary>
    public static class DirectoryHelper
    {
        #region Création de répertoire

        /// <summary>
        /// Any exception thrown by Create becomes a false result; nothing is rethrown.
        /// </summary>
        public static bool TryCreate(this DirectoryInfo dir, bool autocreatedir = false)
        {
            try
            {
                Create(dir, autocreatedir);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Création d'un répertoire manquant.
        /// <para>Si <paramref name="autocreatedir"/> est vrai, la création du répertoire <code>dir</code> inclassable
        /// entraînera la création du répertoire <code>Parent</code> si ce répertoire devrait lui aussi manquer.</para>
        /// </summary>
        /// <param name="dir">Le répertoire manquant.</param>
        /// <param name="autocreatedir">La création d'un répertoire inclassable entraîne-t'elle
        /// la création du répertoire <code>Parent</code> ?</param>
        public static void Create(this DirectoryInfo dir, bool autocreatedir)
        {
            // With autocreatedir set, this walks up through Parent to the first existing ancestor
            // and creates each missing level on the way back down. For example, with only c:\
            // present, c:\a\b\c creates c:\a, then c:\a\b, then c:\a\b\c.
            if (autocreatedir && !dir.Parent.Exists)
            {
                Create(dir.Parent, true);
            }
            dir.Create();
        }

        #endregion

        #region déplacement de répertoires

        /// <summary>
        /// Moves without any overwrite handling, so a MoveTo that throws, for instance because the
        /// destination already exists, yields false.
        /// </summary>
        public static bool TryMoveTo(this DirectoryInfo source, DirectoryInfo destination)
        {
            try
            {
                source.MoveTo(destination.FullName);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Forwards to the DirectoryInfo overload that takes overwrite.
        /// </summary>
        public static bool TryMoveTo(this AutoRefreshDirectoryInfo source, AutoRefreshDirectoryInfo destination, bool overwrite = false)
        {
            return source.DirectoryInfo.TryMoveTo(destination.DirectoryInfo, overwrite);
        }

        public static bool TryMoveTo(this DirectoryInfo source, DirectoryInfo destination, bool overwrite = false)
        {
            try
            {
                // The non-short-circuit & always evaluates destination.Exists; the deletion runs
                // only when the destination exists and overwrite is set.
                if (destination.Exists & overwrite)
                {
                    // The destination is emptied and removed before the move; if that fails, false
                    // is returned before MoveTo, so the source stays where it was.
                    if (!destination.TryDelete(true))
                        return false;
                }
                source.MoveTo(destination.FullName);
                return true;
            }
            catch
            {
                return false;
            }
        }

        #endregion

        #region destruction de répertoire

        /// <summary>
        /// Tente de supprimer un répertoire
        /// </summary>
        public static bool TryDelete(this AutoRefreshDirectoryInfo dir)
        {
            return dir.DirectoryInfo.TryDelete();
        }

        /// <summary>
        /// Tente de supprimer un répertoire
        /// </summary>
        public static bool TryDelete(this DirectoryInfo dir)
        {
            try
            {
                // DirectoryInfo.Delete without arguments throws on a non-empty directory, and that
                // becomes false here.
                dir.Delete();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Tente de supprimer un répertoire
        /// </summary>
        /// <param name="dir">Le répertoire à supprimer</param>
        /// <param name="deleteContent">Spécifier VRAI si le répertoire doit être vidé avant sa suppression</param>
        public static bool TryDelete(this DirectoryInfo dir, bool deleteContent)
        {
            try
            {
                // The result of TryDeleteContent is not checked; any entry still present makes the
                // following Delete throw, which is reported as false.
                if (deleteContent)
                    dir.TryDeleteContent("*", true);

                dir.Delete();
                return true;
            }
            catch
            {
                return false;
            }
        }

        #endregion

        #region destruction de contenu de répertoire

        /// <summary>
        /// Tente de supprimer le contenu d'un répertoire
        /// </summary>
        /// <param name="dir">Le répertoire dont on supprime le contenu</param>
        /// <param name="filtre">Le filtre utilisé sur les fichiers et répertoires du contenu de <paramref name="dir"/>.
        /// <see cref="SearchOption"/></param>
        /// <param name="recursive">Spécifier VRAI si récursivité souhaitée lors de la suppression du contenu</param>
        public static bool TryDeleteContent(this AutoRefreshDirectoryInfo dir, string filtre, bool recursive = false)
        {
            return dir.DirectoryInfo.TryDeleteContent(filtre, recursive);
        }

        /// <summary>
        /// Tente de supprimer le contenu d'un répertoire
        /// </summary>
        /// <param name="dir">Le répertoire dont on supprime le contenu</param>
        /// <param name="filtre">Le filtre utilisé sur les fichiers et répertoires du contenu de <paramref name="dir"/>.
        /// <see cref="SearchOption"/></param>
        /// <param name="recursive">Spécifier VRAI si récursivité souhaitée lors de la suppression du contenu</param>
        public static bool TryDeleteContent(this DirectoryInfo dir, string filtre, bool recursive = false)
        {
            try
            {
                // A missing directory counts as having nothing to delete and gives true.
                if (dir.Exists)
                {
                    IEnumerable<FileSystemInfo> efsis=null;
                    // Recursive mode lists files and directories at every depth. The other mode
                    // lists only top-level files, so subdirectories and their content are kept.
                    if (recursive)
                    {
                        efsis = dir.EnumerateFileSystemInfos(filtre, SearchOption.AllDirectories);
                    }
                    else
                    {
                        efsis = dir.EnumerateFiles(filtre, SearchOption.TopDirectoryOnly);
                    }
                    bool rslt = true;
                    // Directories are kept in descending FullName order, so a child, whose path
                    // extends its parent's, sorts before it: c:\t\a\b comes before c:\t\a. Entries
                    // with the same FullName collapse into one.
                    var list = new SortedSet<FileSystemInfo>(Comparer<FileSystemInfo>.Create((d1, d2) => -string.Compare(d1.FullName, d2.FullName)));
                    foreach (var efsi in efsis)
                    {
                        // Files are deleted as they are enumerated. The non-short-circuit & keeps
                        // trying every later entry after a failure while rslt remembers the
                        // failure.
                        if (efsi.Attributes.HasFlag(FileAttributes.Directory))
                        list.Add(efsi);
                    else rslt = FileEx.TryDelete(efsi) & rslt;
                    }
                    // Directories are deleted only after all files, in the set's order, so each
                    // one is attempted after its subdirectories.
                    foreach (var efsi in list)
                    {
                        rslt = FileEx.TryDelete(efsi) & rslt;
                    }
                    return rslt;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        #endregion

        #region Copie contenu de répertoire

        public static bool TryCopyContent(this AutoRefreshDirectoryInfo source, AutoRefreshDirectoryInfo destination, string filtre, bool recursive = false, bool overwrite = false, bool stopOnError = false, bool securedCopy = false)
        {
            return source.DirectoryInfo.TryCopyContent(destination.DirectoryInfo, filtre, recursive, overwrite, stopOnError, securedCopy);
        }

        /// <summary>
        /// Copies the top-level entries of source that match filtre: files directly and, when
        /// recursive is set, each subdirectory through TryCopyInto. If either directory is missing,
        /// nothing is attempted and true is returned.
        /// </summary>
        public static bool TryCopyContent(this DirectoryInfo source, DirectoryInfo destination, string filtre, bool recursive = false, bool overwrite = false, bool stopOnError = false, bool securedCopy = false)
        {
            try
            {
                if (source.Exists && destination.Exists)
                {
                    IEnumerable<FileSystemInfo> fsis = null;

                    // Only the top level is listed here. Depth comes from the recursion through
                    // TryCopyInto, which calls the "*" overload, so filtre applies only at the
                    // first level and nested levels copy everything.
                    fsis = source.EnumerateFileSystemInfos(filtre, SearchOption.TopDirectoryOnly);
                    

                    bool rslt = true;

                    foreach (var fsi in fsis)
                    {
                        if (fsi is FileInfo)
                        {
                            var srcfi = fsi as FileInfo;
                            // The target file keeps the source file's name inside destination.
                            var destfi = destination + srcfi.GetFileName();
                            // An existing target is replaced only when overwrite is set; otherwise
                            // it is skipped and still counts as success.
                            if (destfi.Exists)
                            {
                                if(overwrite) rslt = srcfi.TryCopyTo(destfi, overwrite, securedCopy) & rslt;
                            }
                            else rslt = srcfi.TryCopyTo(destfi, overwrite, securedCopy) & rslt;
                        }
                        else if (fsi is DirectoryInfo && recursive)
                        {                            
                            var dsrc = fsi as DirectoryInfo;                            
                            var ddest = dsrc.TryCopyInto(destination, recursive, overwrite, stopOnError, securedCopy);
                            // A null from TryCopyInto marks a failed subdirectory copy.
                            rslt = rslt && ddest != null;
                        }
                        // With stopOnError, the first failure ends the loop with false, and the
                        // entries already copied stay in place.
                        if (stopOnError && !rslt)
                            return false;
                    }
                    return rslt;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static bool TryCopyContent(this AutoRefreshDirectoryInfo source, AutoRefreshDirectoryInfo destination, bool recursive = false, bool overwrite = false, bool stopOnError = false, bool securedCopy = false)
        {
            return TryCopyContent(source.DirectoryInfo, destination.DirectoryInfo, "*", recursive, overwrite, stopOnError, securedCopy);
        }

        public static bool TryCopyContent(this DirectoryInfo source, DirectoryInfo destination, bool recursive = false, bool overwrite = false, bool stopOnError = false, bool securedCopy = false)
        {
            return TryCopyContent(source, destination, "*", recursive, overwrite, stopOnError, securedCopy);
        }

        #endregion

        #region One lifer - Copier et coller

        public static AutoRefreshDirectoryInfo TryCopyInto(this AutoRefreshDirectoryInfo source, AutoRefreshDirectoryInfo destination, bool recursive = false, bool overwrite = false, bool stopOnError = false, bool securedCopy = false)
        {
            var rslt = source.DirectoryInfo.TryCopyInto(destination.DirectoryInfo, recursive, overwrite, stopOnError, securedCopy);
            // A failed copy stays null instead of being wrapped.
            return (rslt == null) ? null : rslt.AsAutoRefreshDirectoryInfo();
        }

        /// <summary>
        /// Returns the directory under destination named after source, or null in three cases:
        /// either input is missing, the directory cannot be made, or the content copy reports a
        /// failure. In the last case, whatever was copied is left on disk.
        /// </summary>
        public static DirectoryInfo TryCopyInto(this DirectoryInfo source, DirectoryInfo destination, bool recursive = false, bool overwrite = false, bool stopOnError = false, bool securedCopy = false)
        {
            if (source.Exists && destination.Exists)
            {
                // Combines destination's FullName with source's own name; for example, c:\src\data
                // into d:\backup gives d:\backup\data.
                DirectoryInfo dest = destination + source.GetDirectoryName();
                // An existing directory is reused, so the copy is merged with whatever it already
                // holds.
                if (!dest.Exists) dest.TryCreate();
                // Refresh makes the next Exists reflect the creation attempt rather than a state
                // this DirectoryInfo read earlier.
                dest.Refresh();
                if (dest.Exists)
                {
                    if (source.TryCopyContent(dest, recursive, overwrite, stopOnError, securedCopy)) return dest;
                    else return null;
                }
                else return null;
            }
            else return null;
        }
        #endregion

        #region Extentions with value disposition

        public static bool IsEmpty(this DirectoryInfo dir)
        {
            return dir.EnumerateFileSystemInfos().IsEmpty();
        }

        public static DirectoryInfo CurrentDirectory()
        {
            return new DirectoryInfo(Directory.GetCurrentDirectory());
        }

        public static DirectoryInfo GetTemporaryDirectory()
        {
            return new DirectoryInfo(Path.GetTempPath());
        }
        /// <summary>
        /// Path.GetTempPath ends with a separator, so plain concatenation gives a child of the temp
        /// folder. The random name drops its extension part, so k3j2h1g0.x5z becomes k3j2h1g0. The
        /// directory is only named, not created.
        /// </summary>
        public static DirectoryInfo GetTemporaryRandomDirectory()
        {
            return new DirectoryInfo(Path.GetTempPath() + Path.GetFileNameWithoutExtension(Path.GetRandomFileName()));
        }

        /// <summary>
        /// Combines directory with FileName.Random through the FileName operator, giving a
        /// different name on each call.
        /// </summary>
        public static FileInfo GetTemporaryFile(this DirectoryInfo directory)
        {
            return directory+FileName.Random;
        }

        #endregion

    }
}
