using System;
using System.IO;
using Authentic.Utile.IO;

namespace Authentic.Utile
{
    /// <summary>
    /// <para>
    /// Le type <see cref="DirectoryName"/> représente, comme son nom ne l'indique pas, le chemin complet d'un répertoire.
    /// </para>
    /// <para>
    /// L'intitulé du type <see cref="DirectoryName"/>, avec <i>Name</i>, fait un clin d'oeil à la faiblesse de l'usage anglicisé de
    /// cet objet, à l'intérieur du cadre de FrameWork 4.0, qui donne parfois à "<i>Name</i>" le sens de "<i>chemin complet</i>" (<i>full path</i>)
    /// </para>
    /// <para>
    /// Les instances du type <see cref="DirectoryName"/> sont créées :
    /// </para>
    /// <para>
    ///     - à partir d'une chaîne de caractères représentant le nom de répertoire (<code>new DirectoryName("c:\\temp")</code>),
    ///     </para>
    ///     <para>
    ///     - à partir d'un <seealso cref="DirectoryInfo"/> (<code>new DirectoryName(monDirectoryInfo)</code>).
    /// </para>
    /// </summary>
    public class DirectoryName
    {
        public string Name { get; }

        /// <summary>
        /// Constructeur de confort pour le constructeur de <seealso cref="DirectoryName"/>
        /// </summary>
        /// <returns>Une nouvelle instance de type <seealso cref="DirectoryName"/></returns>
        public static DirectoryName From(string dirname)
        {
            return new DirectoryName(dirname);
        }
        /// <summary>
        /// Constructeur de confort pour le constructeur de <seealso cref="DirectoryName"/>
        /// </summary>
        /// <returns>Une nouvelle instance de type <seealso cref="DirectoryName"/></returns>
        public static DirectoryName Of(string dirname)
        {
            return new DirectoryName(dirname);
        }
        /// <summary>
        /// Constructeur de confort pour le constructeur de <seealso cref="DirectoryName"/>
        /// </summary>
        /// <returns>Une nouvelle instance de type <seealso cref="DirectoryName"/></returns>
        public static DirectoryName For(string dirname)
        {
            return new DirectoryName(dirname);
        }
        public DirectoryName(FileInfo fileinfo)
        {
            var dir = fileinfo.Directory;
            // Keeps only the last segment, the folder's own name, not its full path.
            Name = dir.Name;
        }

        public DirectoryName(DirectoryInfo dirinfo)
        {
            Name = dirinfo.Name;
        }

        //cela permet de s'assurer que l'on ne va pas considérer des parties de chemins comme des noms de dossier
        public DirectoryName(string dirname)
        {
            // Path.GetFileName keeps the last segment, so "c:\\temp\\x" gives "x". A path with a
            // trailing separator gives an empty name.
            Name = Path.GetFileName(dirname);
        }

        public override string ToString()
        {
            return Name;
        }

        public static DirectoryInfo operator +(DirectoryInfo dir, DirectoryName dirname)
        {
            // Gives the child folder path under dir.
            return new DirectoryInfo(Path.Combine(dir.FullName, dirname.Name));
        }

        public static AutoRefreshDirectoryInfo operator +(AutoRefreshDirectoryInfo dir, DirectoryName dirname)
        {
            return new AutoRefreshDirectoryInfo(Path.Combine(dir.FullName, dirname.Name));
        }

        public static DirectoryName Random
        {
            get
            {
                // The random name can contain a dot, which is kept in the folder name.
                return new DirectoryName(System.IO.Path.GetRandomFileName());
            }
        }
    }


    public static class DirectoryNameEx
    {
        public static DirectoryName GetDirectoryName(this DirectoryInfo dirinfo)
        {
            return new DirectoryName(dirinfo);
        }
    }
}
