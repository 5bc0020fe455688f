/*
 * Extension methods that let callers use a file with the stream-based IAglaeService calls for the
 * shared style sheet.
 */
using System.IO;
using Authentic.Utile;

namespace Authentic.Portail.Services.Rao
{
    public static class AglaeServiceHelper
    {

        public static bool GetStyleSheet( this IAglaeService  aglaeService, FileInfo fichierXml)
        {
            var stream = aglaeService.GetStyleSheet();
            if (stream != null)
            {
                fichierXml.SetContent(stream);
                return true;
            }
            return false;
        }

        public static bool PutStyleSheet( this IAglaeService aglaeService, FileInfo fichierXml)
        {
            // FileShare.ReadWrite lets other handles keep the file open for writing. The using
            // block keeps the stream open until the upload has been sent.
            using (var fs = fichierXml.Open(FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                return aglaeService.PutStyleSheet(fs);
            }
        }
    }
}
