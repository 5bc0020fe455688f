using System;
using System.IO;
using System.Text;

namespace Authentic.Utile
{
    /// <summary>
    /// Extensions sur les fichiers (contenu, MD5, copie, suppression).
    /// </summary>
    public static class FileEx
    {
        /// <summary>
        /// Tente de supprimer un fichier ou un répertoire (sans récursivité : un répertoire non vide donne FAUX).
        /// </summary>
        public static bool TryDelete(FileSystemInfo fsi)
        {
            try
            {
                fsi.Delete();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// MD5 du contenu du fichier en hexadécimal minuscule ; lève une exception si le fichier ne peut être lu.
        /// </summary>
        public static string MD5(this FileInfo fileinfo)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
            using (var fs = new FileStream(fileinfo.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                var sb = new StringBuilder();
                foreach (var b in md5.ComputeHash(fs))
                    sb.Append(b.ToString("x2"));
                return sb.ToString();
            }
        }

        /// <summary>
        /// Défini / écrase le contenu d'un fichier avec un tableau de bytes.
        /// </summary>
        public static void SetContent(this FileInfo fileinfo, byte[] content)
        {
            File.WriteAllBytes(fileinfo.FullName, content);
            fileinfo.Refresh();
        }

        /// <summary>
        /// Défini / écrase le contenu d'un fichier avec le contenu d'un flux ; le flux source est libéré.
        /// </summary>
        public static void SetContent(this FileInfo fileinfo, Stream content)
        {
            using (content)
            using (var fs = new FileStream(fileinfo.FullName, FileMode.Create, FileAccess.Write))
                content.CopyTo(fs);
            fileinfo.Refresh();
        }

        /// <summary>
        /// Tente de copier un fichier ; FAUX en cas d'exception.
        /// <para>Si <paramref name="securedCopy"/> est vrai, la copie passe par un fichier temporaire voisin
        /// de <paramref name="dest"/>, qui ne le remplace qu'une fois complet.</para>
        /// </summary>
        public static bool TryCopyTo(this FileInfo src, FileInfo dest, bool overwrite, bool securedCopy)
        {
            try
            {
                if (!securedCopy)
                    src.CopyTo(dest.FullName, overwrite);
                else
                {
                    dest.Refresh();
                    if (dest.Exists && !overwrite)
                        return false;
                    var tmp = src.CopyTo(dest.FullName + ".tmp", true);
                    if (dest.Exists)
                        dest.Delete();
                    tmp.MoveTo(dest.FullName);
                }
                dest.Refresh();
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
