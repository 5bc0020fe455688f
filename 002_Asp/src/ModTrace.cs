/*
 * Appends timestamped lines to a trace file in the journal directory, opening and closing the file
 * for every line. Before each opening, a file larger than gMaxFileSize bytes is archived under a
 * time-stamped name, and the oldest archive is deleted when too many exist. WriteTrace retries the
 * open-write-close sequence when it fails, and gTracesActives turns all of it off.
 */
using System;
using System.IO;
using System.Linq;
using System.Diagnostics;

namespace Asp
{
    static class ModTrace
    {
        static public Boolean gTracesActives = true;
        static public string gNomFichierTrace = @"ASPTrace.txt";
        static public FileStream gFicTraceStream;
        static public StreamWriter gFicTrace;

        public const int gMaxFileSize = 2000000;
        public const int gNbTraceFile = 20;

        public const string gNomAppliTrace = @"ASP";
        public const string gRepertoireTrace = @"C:\Pelvimex\Authentic\Journaux\";
        public const string gNomFichierActivationTrace = @"C:\Pelvimex\Authentic\exe\RaoVBTraceActive.txt";

        public static void OpenTrace()
        {
            if (gTracesActives)
            {
                if (!Directory.Exists(Path.GetDirectoryName(ModTrace.gRepertoireTrace)))
                    Directory.CreateDirectory(Path.GetDirectoryName(ModTrace.gRepertoireTrace));

                FileInfo lFileInfo = new FileInfo(gRepertoireTrace + gNomFichierTrace);
                if (lFileInfo.Exists && lFileInfo.Length > gMaxFileSize)
                {
                    // The archive name drops the last four characters, ".txt", and adds the
                    // current time, giving ASPTrace_dd_MM_yyyy_HH_mm_ss.txt.
                    lFileInfo.MoveTo(gRepertoireTrace + gNomFichierTrace.Substring(0, gNomFichierTrace.Length - 4) + "_" + DateTime.Now.ToString("dd_MM_yyyy_HH_mm_ss") + ".txt");

                    DateTime lDt = DateTime.MaxValue;
                    string lFileToDelete = string.Empty;
                    string[] lFilesTrace = System.IO.Directory.GetFiles(gRepertoireTrace, gNomFichierTrace.Substring(0, gNomFichierTrace.Length - 4) + "_*.txt");

                    // Each rotation deletes at most one archive, the one with the oldest
                    // LastWriteTime, and only when more than 20 exist. So 21 archives drop to 20.
                    if (lFilesTrace.Length > gNbTraceFile)
                    {
                        foreach (string lFile in lFilesTrace)
                        {
                            FileInfo fi = new FileInfo(lFile);
                            if (fi.LastWriteTime < lDt)
                            {
                                lDt = fi.LastWriteTime;
                                lFileToDelete = lFile;
                            }
                        }

                        File.Delete(lFileToDelete);
                    }
                }

                // Append mode creates the file when it is missing, so a file that was just
                // archived starts again empty.
                ModTrace.gFicTraceStream = new FileStream(ModTrace.gRepertoireTrace + gNomFichierTrace, FileMode.Append, FileAccess.Write);
                ModTrace.gFicTrace = new StreamWriter(ModTrace.gFicTraceStream);
            }
        }

        public static void WriteTrace(string aStr)
        {
            const int kNbTry = 10;

            if (gTracesActives)
            {
                int lCpt = 1;
                // Each attempt reopens the file. Any exception, such as the file being held by
                // another process, is swallowed and the next attempt starts at once. After 10
                // failures the line is dropped.
                while (lCpt <= kNbTry)
                {
                    try
                    {
                        OpenTrace();
                        try
                        {
                            ModTrace.gFicTrace.WriteLine($"{DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss ffff")}-PID:{Process.GetCurrentProcess().Id.ToString().PadLeft(5, ' ')}-{ModTrace.gNomAppliTrace}-{aStr} ");
                            ModTrace.gFicTrace.Flush();
                        }
                        finally
                        {
                            // Closing in finally releases the file even when the write throws, so
                            // the next attempt can open it again.
                            CloseTrace();
                        }
                        break;
                    }
                    catch (Exception)
                    {
                        //Le fichier est utilisé : on reesaie un peu plus loin . (max kNbTry fois
                    }
                    lCpt += 1;
                }
            }
        }

        public static void CloseTrace()
        {
            if (gTracesActives) ModTrace.gFicTrace.Close();
        }

        public static void WriteTraceException(Exception pEx)
        {
            // Each of the four lines goes through WriteTrace separately, so lines from another
            // process can fall between them.
            ModTrace.WriteTrace("----------------------");
            ModTrace.WriteTrace("Exception : " + pEx.Message);
            ModTrace.WriteTrace(pEx.StackTrace);
            ModTrace.WriteTrace("----------------------");
        }
    }
}
