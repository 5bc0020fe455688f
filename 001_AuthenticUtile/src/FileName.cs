/*
 * Holds a bare file name and keeps four views of it in step: the full name, the extension with its
 * dot, a FileExtension value and the name without extension. Every setter recomputes the other
 * fields, so any of them can be changed without the rest going stale. The operators join the name
 * to a directory to build a FileInfo or AutoRefreshFileInfo, or prepend a text prefix to make a
 * new name.
 */
using System;
using Authentic.Utile.IO;
using System.IO;

namespace Authentic.Utile
{
    public class FileName
    {
        #region Variables locales

        string _name;
        string _extension;
        FileExtension _fileExtension;
        string _nameWithoutExtension;

        #endregion

        #region Constructeurs

        /// <summary>
        /// Construit un membre de type FileName en passant en paramètres un nom de fichier.
        /// </summary>
        /// <param name="filename">Nom de fichier.</param>
        public FileName(string filename) 
        {
            Name = Path.GetFileName(filename);
        }

        /// <summary>
        /// Construit un membre de type FileName en passant en paramètres un nom de fichier.
        /// </summary>
        /// <param name="filename">Nom de fichier.</param>
        public FileName(FileName filename)
        {
            Name = filename.Name;
        }

        public FileName(FileInfo fileinfo)
        {
            Name = fileinfo.Name;
        }

        public FileName(AutoRefreshFileInfo fileinfo)
        {
            Name = fileinfo.Name;
        }



        #endregion

        /// <summary>
        /// The copy goes through the Name setter, so all derived fields are recomputed rather than
        /// shared with the source.
        /// </summary>
        public FileName Clone()
        {
            return new FileName(this);
        }

        #region Propriétés

        public static FileName From(string filename)
        {
            return new FileName(filename);
        }

        public static FileName Of(string filename)
        {
            return new FileName(filename);
        }

        public static FileName For(string filename)
        {
            return new FileName(filename);
        }

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                // Path.GetFileName drops any directory part, so only the last segment is kept. For
                // "archive.tar.gz" the extension is ".gz", FileExtension.Of gets "gz" and the name
                // without extension is "archive.tar".
                _name = Path.GetFileName(value);
                _extension = Path.GetExtension(_name);
                if (string.IsNullOrEmpty(_extension))
                    _fileExtension = FileExtension.None;
                else
                    _fileExtension = FileExtension.Of(_extension.Substring(1));
                _nameWithoutExtension = Path.GetFileNameWithoutExtension(_name);
            }
        }

        public string Extension
        {
            get
            {
                return _extension;
            }
            set
            {
                // Empty or null is allowed and maps to FileExtension.None; any other value must
                // start with a dot.
                if (!string.IsNullOrEmpty(value) && value[0] != '.')
                    throw new ArgumentException("Une extension de fichier doit commencer par un point '.'.", nameof(value));
                _extension = value;
                if (string.IsNullOrEmpty(_extension))
                    _fileExtension = FileExtension.None;
                else
                    _fileExtension = FileExtension.Of(_extension.Substring(1));
                // The name is rebuilt from the stored stem, so "rapport.txt" with ".pdf" becomes
                // "rapport.pdf".
                _name = _nameWithoutExtension + _extension;
            }
        }

        public FileExtension FileExtension
        {
            get
            {
                return _fileExtension;
            }
            set
            {
                _fileExtension = value;
                // The extension text is taken from the FileExtension's dotted form, then the full
                // name is rebuilt from the unchanged stem.
                _extension = _fileExtension.ExtensionAvecPoint;
                _name = _nameWithoutExtension + _extension;
            }
        }

        public string NameWithoutExtension
        {
            get
            {
                return _nameWithoutExtension;
            }
            set
            {
                _nameWithoutExtension = value;
                // Only the stem changes; the current extension is appended again.
                _name = _nameWithoutExtension + _extension;
            }
        }

        #endregion

        public override 
        string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Joins the directory's full path with the bare name; the file does not need to exist.
        /// </summary>
        public static FileInfo operator +(DirectoryInfo dir, FileName filename)
        {
            return new FileInfo(Path.Combine(dir.FullName, filename.Name));
        }

        public static AutoRefreshFileInfo operator +(AutoRefreshDirectoryInfo dir, FileName filename)
        {
            return new AutoRefreshFileInfo(Path.Combine(dir.FullName, filename.Name));
        }

        public static FileName operator +(string prefix, FileName filename)
        {
            // The operand is copied first, so the original FileName is left unchanged. The result
            // goes through the Name setter, so a prefix with a directory separator is cut off:
            // "old_" + "a.txt" gives "old_a.txt", but "dir/" + "a.txt" gives "a.txt".
            var res = new FileName(filename);
            res.Name = prefix + res.Name;
            return res;
        }

        /// <summary>
        /// Each read builds a new instance from Path.GetRandomFileName, so two reads give different
        /// names.
        /// </summary>
        public static FileName Random
        {
            get
            {
                return new FileName(Path.GetRandomFileName());
            }
        }
    }

    public static class FileNameEx
    {
        public static FileName GetFileName(this FileInfo fileinfo)
        {
            return new FileName(fileinfo);
        }

        public static FileName GetFileName(this AutoRefreshFileInfo fileinfo)
        {
            return new FileName(fileinfo);
        }
    }
}
