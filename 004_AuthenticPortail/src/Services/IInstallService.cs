/*
 * Declares a program listing and file fetches: one file into a FileInfo, or several returned as a
 * Stream, with a size passed through ref, or written into a zip FileInfo.
 */
using Authentic.Notariat.Installateur;
using System.Collections.Generic;
using System.IO;

namespace Authentic.Portail.Services
{
    public interface IInstallService
    {

        ListePrg GetListeProgramme();
        void GetFile(string cheminFichier, FileInfo fichier);
        Stream GetFiles(List<string> fichiers, ref long fileSize);
        void GetFiles(List<string> fichiers, FileInfo fichierZip);

    }
}
