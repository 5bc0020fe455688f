/*
 * Holds the application's fixed folder paths and the enums for storage zones, commands and return
 * codes. It also turns a zone name typed on the command line into its E_ASP_ZONE value.
 */
using System;

namespace Asp
{
    public static class ModAsp
    {
        /// <summary>
        /// Répertoire racine des fichiers de l'application
        /// </summary>
        public const string KRepFichier = @"C:\Pelvimex\Authentic\Fichiers\";
        public const string KRepExe = @"C:\Pelvimex\Authentic\Exe\";
        public const string KRepJournaux = @"C:\Pelvimex\Authentic\Journaux\";

        /// <summary>
        /// Both sides are upper-cased before comparing, so "Export", "EXPORT" and "export" all give
        /// E_ASP_ZONE.export. A name that matches no member throws, and a null pString throws
        /// NullReferenceException from ToUpper.
        /// </summary>
        public static E_ASP_ZONE StringToZone(string pString)
        {
            if (pString.ToUpper() == E_ASP_ZONE.ftp.ToString().ToUpper()) return E_ASP_ZONE.ftp;
            else if (pString.ToUpper() == E_ASP_ZONE.bible.ToString().ToUpper()) return E_ASP_ZONE.bible;
            else if (pString.ToUpper() == E_ASP_ZONE.containers.ToString().ToUpper()) return E_ASP_ZONE.containers;
            else if (pString.ToUpper() == E_ASP_ZONE.mailsPj.ToString().ToUpper()) return E_ASP_ZONE.mailsPj;
            else if (pString.ToUpper() == E_ASP_ZONE.ressources.ToString().ToUpper()) return E_ASP_ZONE.ressources;
            else if (pString.ToUpper() == E_ASP_ZONE.export.ToString().ToUpper()) return E_ASP_ZONE.export;
            else if (pString.ToUpper() == E_ASP_ZONE.client.ToString().ToUpper()) return E_ASP_ZONE.client;
            else if (pString.ToUpper() == E_ASP_ZONE.referentiel.ToString().ToUpper()) return E_ASP_ZONE.referentiel;
            else if (pString.ToUpper() == E_ASP_ZONE.juri.ToString().ToUpper()) return E_ASP_ZONE.juri;
            else throw new Exception("Zone de stockage non reconnue");
        }

        /// <summary>
        /// StringToZone matches text against these member names, so renaming a member changes which
        /// command-line word it accepts.
        /// </summary>
        public enum E_ASP_ZONE
        {
            ftp = 0x1,
            bible = 0x2,
            containers = 0x3,
            mailsPj = 0x4,
            ressources = 0x5,
            export = 0x6,
            client = 0x7,
            referentiel = 0x8,
            juri = 0x9
        }

        public enum E_ASP_COMMANDE
        {
            download = 0x1,
            upload = 0x2,
            delete = 0x3,
            rename = 0x4,
            exists = 0x5,
            copy = 0x6,
            md5 = 0x7
        }

        public enum E_ASP_RETOUR
        {
            echec = 0x0,
            transfertOK = 0x1,
            fichierDejaPresent = 0x2,
            fichierIntrouvable = 0x4
        }
    }
}
