/*
 * Command-line entry point. Main rejoins the arguments, splits them on '|', and uses the first
 * field and the field count to choose between a throughput test, local file operations, and
 * AccesAsp transfers in the ftp zone or in a named zone. TestDebit times repeated downloads of one
 * server file and then removes its temporary copies. Any exception in Main becomes exit code 1.
 */
using System;
using System.Linq;
using System.IO;

namespace Asp
{
    static class ModMain
    {
        /// <summary>
        /// Version par défaut
        /// </summary>
        public const string gDefaultVersion = "";

        /// <summary>
        /// Returns 0 whenever the chosen operation throws nothing, because the results of the
        /// AccesAsp calls are not read. The first argument is traced before the try, so it is
        /// logged even when parsing later fails.
        /// </summary>
        public static int Main(string[] pCmdArgs)
        {
            ModTrace.WriteTrace(pCmdArgs[0]); 
            int lCodeRetour = 0;
            try
            {
                //je consolide les paramètres potentiellement fractionnés, french rule les | ou # doivent etre cotés
                String lLigneCommande = " ";
                // Joining with single spaces rebuilds a field that the shell split at a space. The
                // arguments "srv|PUT|ftp|rep/mon" and "doc.txt|C:\d.txt" become
                // "srv|PUT|ftp|rep/mon doc.txt|C:\d.txt", which splits into 5 fields with the
                // space restored.
                for (var lCmp = 0; lCmp <= pCmdArgs.Length - 1; lCmp++)
                {
                    lLigneCommande = lLigneCommande + pCmdArgs[lCmp] + " ";
                }
                // The line was built as a leading space plus each argument followed by a space, so
                // Substring(1, Length - 2) removes exactly those two outer spaces.
                lLigneCommande = lLigneCommande.Substring(1, lLigneCommande.Length - 2); // on vire un espace à cause du préfixe de 1 blanfc et le normal final
                String[] lReqParams = lLigneCommande.Split('|'); //les paramètres sont séparés par |
                //test débit
                if (lReqParams.Count() == 1 & lReqParams[0] == "TESTDEBIT")
                {
                    // The exit code is the measured rate in KB/s truncated to an int, or -1 when
                    // TestDebit failed.
                    return (int)TestDebit();
                }
                //manipulation de fichiers locaux en mode LOCAL|VERBE|FromNomFichier|toNomFichier
                else if (lReqParams.Count() >= 1 & lReqParams[0] == "LOCAL")
                {
                    // Fields 1 to 3 are read before the verb is checked. A verb other than DELETE,
                    // COPY or RENAME does nothing, and Main returns 0.
                    String lVerbe = lReqParams[1]; //possibles : delete, rename , copy
                    String lFichierSource = lReqParams[2];
                    String lFichierDest = lReqParams[3];
                    // COPY overwrites an existing destination. RENAME treats the destination as a
                    // bare file name and keeps the file in its own directory, so C:\a\x.txt with
                    // y.txt becomes C:\a\y.txt.
                    if (lVerbe.ToUpper() == "DELETE") File.Delete(lFichierSource);
                    else if (lVerbe.ToUpper() == "COPY") File.Copy(lFichierSource, lFichierDest, true);
                    else if (lVerbe.ToUpper() == "RENAME") File.Move(lFichierSource, Path.GetDirectoryName(lFichierSource) + Path.DirectorySeparatorChar + lFichierDest);
                }
                     // transfert de fichier avec les anciennes versions, 1 à 4 params
                else if (lReqParams.Count() == 4)
                {
                    // The four fields are endpoint, mode, remote name and local name, with the
                    // zone always ftp. DELETE deletes the file named in the fourth field, while
                    // COPY and RENAME use the third field as source and the fourth as target.
                    AccesAsp lASPVAD = new AccesAsp(lReqParams[0]);
                    string lMode = lReqParams[1];
                    string lRemoteFileName = lReqParams[2];
                    string lLocalFileName = lReqParams[3];
                    string lErrorString = "Compta";
                    if (lMode.ToUpper() == "PUT") lASPVAD.PutFile(lLocalFileName, lRemoteFileName, ModAsp.E_ASP_ZONE.ftp, ref lErrorString, false);
                    else if (lMode.ToUpper() == "GET") lASPVAD.GetFile(lRemoteFileName, lLocalFileName, ModAsp.E_ASP_ZONE.ftp, ref lErrorString, true);
                    else if (lMode.ToUpper() == "DELETE") lASPVAD.DeleteFile(lLocalFileName, ModAsp.E_ASP_ZONE.ftp, ref lErrorString, true);
                    else if (lMode.ToUpper() == "COPY") lASPVAD.CopyFile(lRemoteFileName, lLocalFileName, ModAsp.E_ASP_ZONE.ftp, ref lErrorString, true);
                    else if (lMode.ToUpper() == "RENAME") lASPVAD.RenameFile(lRemoteFileName, lLocalFileName, ModAsp.E_ASP_ZONE.ftp, ref lErrorString, true);
                    else throw new Exception("Mode de transfert non reconnu");
                }
                 // transfert de fichier avec les nouvelles versions avec la notion de stockage, 5 params
                else if (lReqParams.Count() == 5)
                {
                    AccesAsp lASPVAD = new AccesAsp(lReqParams[0]);
                    string lMode = lReqParams[1];
                    // The zone comes from the third field, and an unknown zone name throws so Main
                    // returns 1. This form accepts only PUT, GET and DELETE.
                    ModAsp.E_ASP_ZONE lZone = ModAsp.StringToZone(lReqParams[2]);
                    string lRemoteFileName = lReqParams[3];
                    string lLocalFileName = lReqParams[4];
                    string lErrorString = "Compta";
                    if (lMode.ToUpper() == "PUT") lASPVAD.PutFile(lLocalFileName, lRemoteFileName, lZone, ref lErrorString, false);
                    else if (lMode.ToUpper() == "GET") lASPVAD.GetFile(lRemoteFileName, lLocalFileName, lZone, ref lErrorString, true);
                    else if (lMode.ToUpper() == "DELETE") lASPVAD.DeleteFile(lLocalFileName, lZone, ref lErrorString, true);
                    else throw new Exception("Mode de transfert non reconnu");
                }
                // transfert de fichier avec les nouvelles versions avec la notion de stockage return_chemin, require varchar ByRef pFullFileName
                // 6 params
                else if (lReqParams.Count() == 6)
                {
                    AccesAsp lASPVAD = new AccesAsp(lReqParams[0]);
                    string lMode = lReqParams[1];
                    ModAsp.E_ASP_ZONE lZone = ModAsp.StringToZone(lReqParams[2]);
                    string lRemoteFileName = lReqParams[3];
                    string lLocalFileName = lReqParams[4];
                    // The sixth field takes the place of the fixed string as the ref argument.
                    // Here PUT passes true as its last argument, where the four- and five-field
                    // forms pass false.
                    string lFullFileName = lReqParams[5];


                    if (lMode.ToUpper() == "PUT") lASPVAD.PutFile(lLocalFileName, lRemoteFileName, lZone, ref lFullFileName, true);
                    else if (lMode.ToUpper() == "GET") lASPVAD.GetFile(lRemoteFileName, lLocalFileName, lZone, ref lFullFileName, true);
                    else if (lMode.ToUpper() == "DELETE") lASPVAD.DeleteFile(lLocalFileName, lZone, ref lFullFileName, true);
                    else throw new Exception("Mode de transfert non reconnu");
                }
                // on renvoi une erreur si la ligne de commande n'est pas reconnue
                else throw new Exception("Paramètres non reconnus");

            }
            catch (Exception er)
            {
                ModTrace.WriteTraceException(er);
                if (er.InnerException != null) ModTrace.WriteTraceException(er.InnerException);
                //retour ligne de cmdArgs non interprétée
                lCodeRetour = 1;
            }

            return lCodeRetour;
        }



        /// <summary>
        /// Downloads one server file to TestDebit.tmp, then to TestDebit1.tmp, TestDebit2.tmp and
        /// so on, until the counted size reaches 1000 KB or the counter reaches 20, then divides KB
        /// by elapsed seconds. With a 250 KB file, four files are fetched and the sizes run 250,
        /// 500, 750, 1000.
        /// </summary>
        public static double TestDebit()
        {
            double lDebit = -1; //kb/s
            try
            {
                //connexion à ASP
                string lServeur = AccesAsp.GetServeurAuthenticV2();
                string lIdSession = AccesAsp.GetIdSessionAuthV2();
                ModAsp.E_ASP_ZONE lAspZone = ModAsp.E_ASP_ZONE.ftp;
                string lFichierServeur = "/Pelvimex/Install_Client/Pelvimex/Authentic/exe/AideLissageDS.pdf";
                string lFichierLocalCible = @"C:\Pelvimex\Authentic\Fichiers\TestDebit*.tmp";
                string lFichierLocalCibleRef = @"C:\Pelvimex\Authentic\Fichiers\TestDebit.tmp";
                FileInfo lFileInfo;

                double lSize = 0;   //Kb
                double lSizeMax = 1000;   //KB
                double lTaille = 0;
                int lCpt = 0;

                AccesAsp lVAD = new AccesAsp(lServeur + "/fichiers/");
                DateTime lDtDebut = DateTime.Now;
                // If this first download fails, the loop is skipped and the rate is computed from
                // a size of 0.
                if (lVAD.GetFile(lFichierServeur, lFichierLocalCibleRef, lAspZone, ref lIdSession, false))
                {
                    lFileInfo = new FileInfo(lFichierLocalCibleRef);
                    lTaille = lFileInfo.Length / 1024d;
                    lSize = lTaille;
                    lCpt += 1;
                    lFichierLocalCibleRef = lFichierLocalCible.Replace("*", lCpt.ToString());
                    while (lSize < lSizeMax & lCpt < 20)
                    {
                        // Only a download that succeeded is counted.
                        if (lVAD.GetFile(lFichierServeur, lFichierLocalCibleRef, lAspZone, ref lIdSession, false))
                            lSize += lTaille;
                        lCpt += 1;
                        lFichierLocalCibleRef = lFichierLocalCible.Replace("*", lCpt.ToString());
                    }
                }
                DateTime lDtFin = DateTime.Now;
                TimeSpan lTsDiff = lDtFin - lDtDebut;
                // Elapsed seconds are written as text from the TimeSpan's Seconds and Milliseconds
                // parts joined by a comma, then parsed. For example, 2 s 345 ms gives "2,345000",
                // which reads as 2.345 where the culture's decimal separator is a comma.
                Double lTemps = Convert.ToDouble(Convert.ToString(lTsDiff.Seconds) + "," + (lTsDiff.Milliseconds * 1000).ToString("000000"));
                lDebit = lSize / lTemps;
                //Pour laisser du temps au fichier pour fermer.
                System.Threading.Thread.Sleep(100);

                //On efface les fichiers locaux
                try
                {
                    // Removes every TestDebit*.tmp in the files directory, including the first
                    // copy. A failure here leaves the computed rate as it is.
                    DirectoryInfo lDirInfo = new DirectoryInfo(ModAsp.KRepFichier);
                    foreach (var lfi in lDirInfo.EnumerateFiles("TestDebit*.tmp"))
                    {
                        lfi.Delete();
                    }
                }
                catch (Exception)
                { }//bypass du pb de fermeture synchrone avec cet appel

            }
            catch (Exception er)
            {
                // Any earlier failure is logged by its message only, and the method returns -1.
                ModTrace.WriteTrace(er.Message);
            }
            return lDebit;
        }
    }
}
