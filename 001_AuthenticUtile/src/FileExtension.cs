/*
 * Value type for a file-name extension, held both without and with its leading dot. It also offers
 * predefined extensions and operators that put an extension onto a FileName, FileInfo or
 * AutoRefreshFileInfo. The public constructor rejects null and any dot; the private one yields the
 * empty extension used by None and Empty. Equality ignores case under the current culture. In
 * default(FileExtension) both strings are null: == still works on it, but Equals, GetHashCode,
 * ToString and the + operators throw ArgumentNullException.
 */
using System;
using System.Linq;
using System.IO;
using Authentic.Utile.IO;

namespace Authentic.Utile
{
    /// <summary>
    /// Extension de fichier.
    /// </summary>
    public struct FileExtension
    {

        
        #region Constructeurs non statiques
        /// <summary>
        /// Remplace new
        /// </summary>
        /// <param name="extensionSansPoint">L'extension sans le point du début</param>
        public FileExtension(string extensionSansPoint)
        {
            if (extensionSansPoint == null) throw new ArgumentNullException(nameof(extensionSansPoint));
            // A dot anywhere is refused, so both ".txt" and "tar.gz" throw; the dot exists only in
            // ExtensionAvecPoint, added on the next lines.
            if (extensionSansPoint.Contains(".")) throw new ArgumentException("L'extension ne doit pas contenir de point '.' .");
            Extension = extensionSansPoint;
            ExtensionAvecPoint = "." + extensionSansPoint;
        }

        /// <summary>
        /// Reached through new FileExtension(-1): an int cannot convert to string, so the boxed -1
        /// selects this overload. Its value matters only for the null check. Both strings become
        /// empty, so appending this extension adds nothing.
        /// </summary>
        private FileExtension(object o)
        {
            if (o == null) throw new ArgumentNullException(nameof(o));
            Extension = string.Empty;
            ExtensionAvecPoint = string.Empty;
        }

        #endregion



        /// <summary>
        /// None is one shared field, while Empty builds a new value on each read; both hold empty
        /// strings and compare equal.
        /// </summary>
        public static readonly FileExtension None = new FileExtension(-1);

        #region Extensions sans nom
        public static FileExtension Empty
        {
            get
            {
                return new FileExtension(-1);
            }
        }
        /// <summary>
        /// Both wildcard properties build the same value, "*" without the dot and ".*" with it.
        /// </summary>
        public static FileExtension AllExtensionsWildCard
        {
            get
            {
                return new FileExtension("*");
            }
        }
        public static FileExtension AllExtensionsWindowsWildCard
        {
            get
            {
                return new FileExtension("*");
            }
        }
        #endregion

        #region Extensions "standard"

        /// <summary>
        /// Fichier exécutable, comprenant du code binaire lu par le processeur
        /// </summary>
        public static FileExtension Exe
        {
            // Each predefined property constructs a fresh value on every read. As a struct,
            // comparisons go through == or Equals, never reference identity.
            get
            {
                return new FileExtension("exe");
            }
        }

        /// <summary>
        /// Bibliothèque de fonctions susceptible d'être chargée dans l'espace d'adressage de processeurs Intel
        /// </summary>
        public static FileExtension Dll
        {
            get
            {
                return new FileExtension("dll");
            }
        }

        /// <summary>
        /// Fichier temporaire, abandonné sur le disque
        /// </summary>
        public static FileExtension Tmp
        {
            get
            {
                return new FileExtension("tmp");
            }
        }

        public static FileExtension Dat
        {
            get
            {
                return new FileExtension("dat");
            }
        }
        public static FileExtension Bin
        {
            get
            {
                return new FileExtension("bin");
            }
        }
        public static FileExtension Xml
        {
            get
            {
                return new FileExtension("xml");
            }
        }
        public static FileExtension Zip
        {
            get
            {
                return new FileExtension("zip");
            }
        }
        public static FileExtension Txt
        {
            get
            {
                return new FileExtension("txt");
            }
        }
        public static FileExtension Log
        {
            get
            {
                return new FileExtension("log");
            }
        }
        public static FileExtension Rtf
        {
            get
            {
                return new FileExtension("rtf");
            }
        }

        public static FileExtension Frt
        {
            get
            {
                return new FileExtension("frt");
            }
        }

        public static FileExtension Doc
        {
            get
            {
                return new FileExtension("doc");
            }
        }

        public static FileExtension Docx
        {
            get
            {
                return new FileExtension("docx");
            }
        }

        public static FileExtension Dot
        {
            get
            {
                return new FileExtension("dot");
            }
        }
        public static FileExtension Dotm
        {
            get
            {
                return new FileExtension("dotm");
            }
        }
        public static FileExtension Dotx
        {
            get
            {
                return new FileExtension("dotx");
            }
        }

        public static FileExtension Pdf
        {
            get
            {
                return new FileExtension("pdf");
            }
        }
        public static FileExtension Jpg
        {
            get
            {
                return new FileExtension("jpg");
            }
        }
        public static FileExtension Jpeg
        {
            get
            {
                return new FileExtension("jpeg");
            }
        }
        public static FileExtension Gif
        {
            get
            {
                return new FileExtension("gif");
            }
        }
        public static FileExtension Png
        {
            get
            {
                return new FileExtension("png");
            }
        }

        public static FileExtension Htm
        {
            get
            {
                return new FileExtension("htm");
            }
        }
        public static FileExtension Html
        {
            get
            {
                return new FileExtension("html");
            }
        }

        public static FileExtension Css
        {
            get
            {
                return new FileExtension("css");
            }
        }

        public static FileExtension Sav
        {
            get
            {
                return new FileExtension("sav");
            }
        }

        public static FileExtension Old
        {
            get
            {
                return new FileExtension("old");
            }
        }

        public static FileExtension Bck
        {
            get
            {
                return new FileExtension("bck");
            }
        }
        #endregion





        /// <summary>
        /// L'extension sans le point initial
        /// </summary>
        public string Extension { get; }

        /// <summary>
        /// L'extension avec un point initial
        /// </summary>
        public string ExtensionAvecPoint { get; }

        /// <summary>
        /// Remplace <see cref="FileExtension.FileExtension(string)"/>.
        /// Le constructeur de confort qui crée une extension de fichier via une chaîne de caractères "sans le point de tête".
        /// </summary>
        public static FileExtension Of(string extensionSansPoint)
        {
            // Null is rejected before construction, so Of and the constructor throw the same
            // ArgumentNullException.
            if (extensionSansPoint == null) throw new ArgumentNullException(nameof(extensionSansPoint));
            return new FileExtension(extensionSansPoint);
        }
















        /// <summary>
        /// The + chain runs left to right: the temporary folder is combined with the random
        /// FileName first. The FileInfo + FileExtension operator below then rebuilds the name from
        /// NameWithoutExtension followed by this extension.
        /// </summary>
        public FileInfo CreateTemporaryFile()
        {
            var path = Path.GetRandomFileName();
            var filename = FileName.Of(path) ;
            return DirectoryHelper.GetTemporaryDirectory()+filename+this;
        }

        /// <summary>
        /// Applies this extension to a random FileName through the FileName + FileExtension
        /// operator below, so each read gives a new name.
        /// </summary>
        public FileName Random
        {
            get { return FileName.Random + this; }
        }

        #region Opérateurs relationnels
        public override bool Equals(object obj)
        {
            // A default(FileExtension) has a null Extension and fails here instead of comparing.
            if (Extension == null) throw new ArgumentNullException(nameof(Extension));
            if (obj is FileExtension)
            {
                FileExtension that = (FileExtension)obj;
                // Equals ignores case, as == below does, so "TXT" and "txt" are equal.
                return string.Compare(Extension, that.Extension, true) == 0;
            }
            else return false;
        }

        public override int GetHashCode()
        {
            // Uses the same case-insensitive, current-culture rule as Equals, so Doc and DOC get
            // the same hash, which dictionaries and sets rely on when Equals calls two values
            // equal.
            if (Extension == null) throw new ArgumentNullException(nameof(Extension));
            // Case-insensitive, like Equals.
            return StringComparer.CurrentCultureIgnoreCase.GetHashCode(Extension);
        }

        public static bool operator ==(FileExtension g, FileExtension d)
        {
            // Unlike Equals, there is no null check. Two default values compare equal because
            // string.Compare treats two nulls as equal. A default value never equals None, whose
            // Extension is empty.
            return string.Compare(g.Extension, d.Extension, true) == 0;
        }

        public static bool operator !=(FileExtension g, FileExtension d)
        {
            return !(g == d);
        }
        #endregion

        #region Opérateurs d'assemblage
        /// <summary>
        /// Replaces whatever extension the name had: the result is NameWithoutExtension followed by
        /// ExtensionAvecPoint. With None or Empty, only NameWithoutExtension remains.
        /// </summary>
        public static FileName operator +(FileName filename, FileExtension ext)
        {
            if (ext.Extension == null) throw new ArgumentNullException(nameof(ext.Extension));
            return new FileName(filename.NameWithoutExtension + ext.ExtensionAvecPoint);
        }
        /// <summary>
        /// Keeps the file's directory and rebuilds only the name, the same way as the FileName
        /// operator. The result is a new FileInfo; nothing is renamed on disk.
        /// </summary>
        public static FileInfo operator +(FileInfo file, FileExtension ext)
        {
            if (ext.Extension == null) throw new ArgumentNullException(nameof(ext.Extension));
            var fn = file.GetFileName();
            return new FileInfo(Path.Combine(file.Directory.FullName,fn.NameWithoutExtension + ext.ExtensionAvecPoint));
        }
        /// <summary>
        /// Same rebuild for AutoRefreshFileInfo, returning a new instance.
        /// </summary>
        public static AutoRefreshFileInfo operator +(AutoRefreshFileInfo file, FileExtension ext)
        {
            if (ext.Extension == null) throw new ArgumentNullException(nameof(ext.Extension));
            var fileName= file.GetFileName();
            return new AutoRefreshFileInfo(Path.Combine(file.Directory.FullName, fileName.NameWithoutExtension + ext.ExtensionAvecPoint));
        }
        #endregion

        /// <summary>
        /// Returns the extension without its dot, which is an empty string for None and Empty.
        /// </summary>
        public override string ToString()
        {
            if (Extension == null) throw new ArgumentNullException(nameof(Extension));
            return Extension;
        }
    }
}
