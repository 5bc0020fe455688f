// Stand-in for the office's Authentic server: rest/installationPosteClient, the workstation install
// files, kept in the folder rest/installationPosteClient of the data folder. No token.
//   GET  rest/installationPosteClient        {"listePrg":[{"repertoire":"/a"},..,{"fichier":"/a/b","md5":".."}]}
//        (every folder first, then every file with its lowercase MD5; paths from the folder, "/" separators)
//   POST rest/installationPosteClient/file   multipart field filepath=<listed path> -> the file's bytes
//   POST rest/installationPosteClient/files  JSON array of listed paths -> zip of them (entries without the
//        leading "/"), with the header custom-content-length: <zip length>
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using Newtonsoft.Json;

namespace Authentic.Stubs
{
    public class ServletInstallationPosteClient : ServletRest
    {
        public override string Prefixe => "rest/installationPosteClient/";

        public override void Traiter(HttpListenerContext pContexte, string pReste)
        {
            string lRacine = Donnees("rest", "installationPosteClient");
            string lMethode = pContexte.Request.HttpMethod + " " + pReste.Trim('/');
            if (lMethode == "GET ")
            {
                Directory.CreateDirectory(lRacine);
                var lListe = Directory.GetDirectories(lRacine, "*", SearchOption.AllDirectories).OrderBy(d => d, StringComparer.Ordinal)
                    .Select(d => (object)new { repertoire = Relatif(lRacine, d) })
                    .Concat(Directory.GetFiles(lRacine, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
                    .Select(f => new { fichier = Relatif(lRacine, f), md5 = MD5Hexa(File.ReadAllBytes(f)) }));
                RepondreJson(pContexte, new { listePrg = lListe });
            }
            else if (lMethode == "POST file")
            {
                Partie lChemin = LireMultipart(pContexte.Request).FirstOrDefault(p => p.Nom == "filepath");
                if (lChemin == null) Repondre(pContexte, 400, "filepath manquant");
                else RepondreFichier(pContexte, Sous(lRacine, lChemin.Texte));
            }
            else if (lMethode == "POST files")
            {
                List<string> lChemins = JsonConvert.DeserializeObject<List<string>>(LireTexte(pContexte.Request));
                string lManquant = lChemins.FirstOrDefault(c => !File.Exists(Sous(lRacine, c)));
                if (lManquant != null)
                {
                    Repondre(pContexte, 404, "Introuvable : " + lManquant);
                    return;
                }
                byte[] lZip;
                using (MemoryStream lMemoire = new MemoryStream())
                {
                    using (ZipArchive lArchive = new ZipArchive(lMemoire, ZipArchiveMode.Create, true))
                        foreach (string lFichier in lChemins)
                            using (Stream lEntree = lArchive.CreateEntry(lFichier.Replace('\\', '/').TrimStart('/')).Open())
                            {
                                byte[] lOctets = File.ReadAllBytes(Sous(lRacine, lFichier));
                                lEntree.Write(lOctets, 0, lOctets.Length);
                            }
                    lZip = lMemoire.ToArray();
                }
                pContexte.Response.AddHeader("custom-content-length", lZip.Length.ToString());
                Repondre(pContexte, 200, lZip, "application/zip");
            }
            else Repondre(pContexte, 404, "Inconnu : " + lMethode);
        }

        private static string Relatif(string pRacine, string pChemin)
        {
            return pChemin.Substring(pRacine.Length).Replace(Path.DirectorySeparatorChar, '/');
        }
    }
}
