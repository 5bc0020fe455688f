using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Security.Cryptography;

namespace Asp
{
    /// <summary>
    /// Hashing and environment helpers.
    /// </summary>
    public static class ModTools
    {
        /// <summary>
        /// Cryptage en MD5
        /// </summary>
        /// <param name="pString">Chaine à crypter</param>
        /// <returns>Chaine cryptée</returns>
        public static String CrypterEnMD5(string pString)
        {
            try
            {
                MD5CryptoServiceProvider lMD5 = new MD5CryptoServiceProvider();
                Byte[] lInputBytes = System.Text.Encoding.ASCII.GetBytes(pString);
                Byte[] lHashedBytes = lMD5.ComputeHash(lInputBytes);
                StringBuilder lSB = new StringBuilder();
                for (var lCmp = 0; lCmp <= lHashedBytes.Length - 1; lCmp++)
                    lSB.Append(lHashedBytes[lCmp].ToString("x2"));

                return lSB.ToString();
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Récupération de l' MD5 d'un fichier
        /// </summary>
        /// <param name="aFileName">Chemin d'accès au fichier</param>
        /// <returns>MD5 du fichier, "" s'il est introuvable</returns>
        public static string CrypterFichierEnMD5(string aFileName)
        {
            try
            {
                MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
                byte[] retVal;

                byte[] data;
                using (FileStream file = new FileStream(aFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    BinaryReader br = new BinaryReader(file);
                    data = br.ReadBytes((int)file.Length);
                    br.Close();
                    file.Close();
                }

                retVal = md5.ComputeHash(data);

                StringBuilder sb = new StringBuilder();
                for (int i = 0; i <= retVal.Length - 1; i++)
                    sb.Append(retVal[i].ToString("x2"));

                md5.Clear();
                return sb.ToString();
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Test si on est en Local pour les Tests
        /// </summary>
        /// <returns>True - LOCAL (il faut utilisé le Proxy fiddler en local
        ///          False - Production : on passe par le location Proxy puisque dans les locaux.
        /// </returns>
        public static bool UtiliseProxyLocal()
        {
            if(!File.Exists(@"C:\Pelvimex\Authentic\Exe\ProxyByPass.txt")
                && !File.Exists(@"C:\Pelvimex\Authentic\Exe\NoProxy.txt")
                && !File.Exists(@"C:\Pelvimex\Compta\Exe\NoProxy.txt"))
                return true;
            else return false;
        }
    }
}
