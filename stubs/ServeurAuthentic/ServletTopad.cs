// Stand-in for the office's Authentic server: base of the two DGFIP reference-file areas
// (rest/commune/ and rest/sdgfip/, IDGFIPService). Needs X-Auth-Token. The file last sent is kept
// as <area>/topad.xml of the data folder.
//   GET  isTopadRefreshNeeded   "true" when no file is kept or the kept one was sent before today, else "false"
//   POST topadRefresh           the XML body is kept (400 if empty)
using System;
using System.IO;
using System.Net;

namespace Authentic.Stubs
{
    public abstract class ServletTopad : ServletRest
    {
        public override void Traiter(HttpListenerContext pContexte, string pReste)
        {
            if (!JetonValide(pContexte)) return;
            string lTopad = Donnees(Prefixe, "topad.xml");
            if (pContexte.Request.HttpMethod == "GET" && pReste == "isTopadRefreshNeeded")
                Repondre(pContexte, 200, (!File.Exists(lTopad) || File.GetLastWriteTime(lTopad) < DateTime.Today) ? "true" : "false");
            else if (pContexte.Request.HttpMethod == "POST" && pReste == "topadRefresh")
            {
                byte[] lOctets = LireOctets(pContexte.Request);
                if (lOctets.Length == 0) { Repondre(pContexte, 400, "fichier vide"); return; }
                Directory.CreateDirectory(Path.GetDirectoryName(lTopad));
                File.WriteAllBytes(lTopad, lOctets);
                Repondre(pContexte, 200, "");
            }
            else TraiterAutre(pContexte, pReste);
        }

        /// <summary>Les autres chemins de l'aire ; 404 ici.</summary>
        protected virtual void TraiterAutre(HttpListenerContext pContexte, string pReste)
        {
            Repondre(pContexte, 404, "Inconnu : " + pReste);
        }
    }
}
