/*
 * Takes the server URL and token from the arguments and loads the office constants through
 * EtudeManager, returning 1 if they cannot be read. It then prints the install list and sends a
 * deed attachment from one temporary file. It reads the attachment back into a second file,
 * compares the two texts, deletes both files and returns 0.
 */
using System;
using System.IO;
using Authentic.Portail;
using Authentic.Portail.Services.Rest;

namespace PortailExample
{
    /// <summary>
    /// Calls a few portal services on the server given on the command line (by default the
    /// stand-in server of the README on 127.0.0.1:8095) and prints the results: the office's
    /// constants, the workstation install list and a deed attachment sent and read back.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] pArgs)
        {
            // The first argument is the REST URL and the second is the token; each missing one
            // falls back to its default.
            var lToken = new AuthenticToken(pArgs.Length > 0 ? pArgs[0] : "http://127.0.0.1:8095/", pArgs.Length > 1 ? pArgs[1] : "jeton-exemple");

            // Entite and GetParam are read only after Charger reports success.
            var lManager = new EtudeManager(new EtudeService(lToken), new Authentic.Data.Etude());
            if (!lManager.Charger())
            {
                Console.WriteLine("Constantes de l'étude illisibles sur " + lToken.RestUrl);
                return 1;
            }
            var lAdresse = lManager.Entite.Adresse;
            Console.WriteLine("Etude              : " + lManager.GetParam("denominationActe") + " (CRPCEN " + lManager.Entite.Crpcen + ")");
            // Pays is null when the country label was not found, so ?. prints nothing in its
            // place. Null address fields also concatenate as empty text.
            Console.WriteLine("Adresse            : " + lAdresse.Numero + " " + lAdresse.TypeVoie + " " + lAdresse.NomVoie + ", " + lAdresse.CodePostal + " " + lAdresse.Commune + ", " + lAdresse.Pays?.Code);
            Console.WriteLine("Prochain dossier   : " + lManager.GetParam("prochainNumeroDossier"));

            Console.WriteLine("Liste d'installation :");
            // An entry with a repertoire is printed as a folder; any other entry is printed as a
            // file with its md5.
            foreach (LigneListeprg lLigne in new InstallService(lToken.RestUrl).GetListeProgramme().listePrg)
                Console.WriteLine("  " + (lLigne.repertoire != null ? "[rep] " + lLigne.repertoire : lLigne.fichier + "  md5 " + lLigne.md5));

            var lActes = new ActeService(lToken);
            // GetTempFileName creates both files empty, so the receiving file exists even if
            // nothing is written to it.
            string lEnvoi = Path.GetTempFileName(), lRecu = Path.GetTempFileName();
            File.WriteAllText(lEnvoi, "Pièce jointe de l'acte 41, " + DateTime.Now.ToString("s"));
            lActes.PutPieceJointe("41", new FileInfo(lEnvoi));
            bool lLue = lActes.GetPieceJointe("41", new FileInfo(lRecu));
            Console.WriteLine("Pièce jointe 41    : envoyée \"" + File.ReadAllText(lEnvoi) + "\"");
            // When GetPieceJointe returns false, the line shows "(absente)" and the comparison
            // reports DIFFERENTE without reading the received file.
            Console.WriteLine("                     relue " + (lLue ? "\"" + File.ReadAllText(lRecu) + "\"" : "(absente)")
                + (lLue && File.ReadAllText(lRecu) == File.ReadAllText(lEnvoi) ? " : identique" : " : DIFFERENTE"));
            File.Delete(lEnvoi);
            File.Delete(lRecu);
            return 0;
        }
    }
}
