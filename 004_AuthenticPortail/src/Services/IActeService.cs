/*
 * Declares deed-file transfers with the portal. Each Get and Put takes a text id and a local
 * FileInfo and reports only through a bool. GetActe also takes a version and has no Put
 * counterpart, while ActeRepertoire maps an int deed id to a string.
 */
using System.IO;
using Authentic.Notariat.Actes;
using Authentic.Notariat.Historisation;

namespace Authentic.Portail.Services
{
    public interface IActeService
    {
        string ActeRepertoire(int pIdActe);
        bool GetActe(string idActe, string versionActe, FileInfo fichierDoc);
        bool GetPieceJointe(string idPiecejointe, FileInfo fichier);
        bool PutPieceJointe(string idPiecejointe, FileInfo fichier);
        bool GetMail(string idMail, FileInfo fichier);
        bool PutMail(string idMail, FileInfo fichier);
        bool GetNoteDossier(string idNote, FileInfo fichier);
        bool PutNoteDossier(string idNote, FileInfo fichier);
        bool GetElement(string idElement, FileInfo fichier);
        bool PutElement(string idElement, FileInfo fichier);
    }
}
