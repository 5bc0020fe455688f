/*
 * Updates the workstation's program files. InstallPoste first stops the background processes. It
 * then fetches a list of files and folders, each file with an MD5, from the REST service, and
 * keeps only the entries that are missing or differ under C:\. Those files are downloaded as one
 * zip, extracted into a temporary folder and copied into place. If matching entries changed, Word
 * startup templates and Outlook files are refreshed. Finally the maintenance process, and
 * telephony if it was running, are restarted, and old work files are purged. InstallPosteModeLocal
 * follows the same sequence but copies a local folder tree instead.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Authentic.Portail;
using Authentic.Portail.Services;
using Authentic.Portail.Services.Rest;
using Common.Logging;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.VisualBasic;
using Word = Microsoft.Office.Interop.Word;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace Authentic.Windows.Installation
{
    /// <summary>
    /// Classe gérant l'installation d'Authentic 
    /// </summary>
    public class AuthenticInstaller
    {
        /// <summary>
        /// Static logger shared by the static and instance methods.
        /// </summary>
        private static ILog log= LogManager.GetLogger(typeof(AuthenticInstaller));
        #region Private Members

        /// <summary>
        /// Set only by the REST-URL constructor; InstallPoste needs it, while InstallPosteModeLocal
        /// never touches it.
        /// </summary>
        private IInstallService installService;

        /// <summary>
        /// Created in DoExecuteCopiePoste only when InstallationVisible is true; every use of it is
        /// guarded by the same flag.
        /// </summary>
        private FenProgress fen;

        /// <summary>
        /// When false, no progress window is created; the parameterless constructor leaves it
        /// false.
        /// </summary>
        private bool InstallationVisible;

        #endregion


        #region Constructors

        internal AuthenticInstaller(
                        string pRestUrl
            ,bool visible)
        {
            installService = new InstallService(pRestUrl);
            InstallationVisible = visible;
        }

        /// <summary>
        /// Leaves installService null and the window hidden, which suits InstallPosteModeLocal
        /// only.
        /// </summary>
        internal AuthenticInstaller()
        {
        }

        #endregion

        /// <summary>
        /// Installation (ou MAJ) d'Authentic sur le poste
        /// </summary>
        internal void InstallPoste()
        {
            log.Info("----------------------------------------");
            log.Info("InstallPoste");
            // The presence of this marker file disables the whole update: no process is stopped
            // and nothing is downloaded.
            if (File.Exists("c:\\Inst_AuthenTic.txt"))
            {
                log.Info("MAJ Desactivées");
            }
            else
            {
                log.Info("**Arrêt des services");
                // Processes are stopped before any file is replaced; ArreterTelephonie reports
                // whether CtiDalvanex was running so it is restarted only in that case.
                ArreterMoteurVB();
                ArreterMaintenance();
                bool ctiDalvanexStarted = ArreterTelephonie();

                log.Info("**Récupération des fichiers à télécharger");
                ListePrg listeFromSrv = installService.GetListeProgramme();
                
                log.Info("**Filtrage des fichiers déjà présents et à jour"); 
                // Entries outside C:\, ListePrg.txt itself and files whose local MD5 already
                // matches are dropped here.
                ListePrg filteredListPrg = FiltrerListePrg(listeFromSrv);
                log.Info("  -> "+filteredListPrg.listePrg.Count+" Fichiers à mettre à jour");
                
                log.Info("**Copie des fichiers manquants");   
                // Skips the download entirely when the filtered list is empty.
                if (filteredListPrg.listePrg.Count > 0)    
                    DoExecuteCopiePoste(filteredListPrg);
                else
                    log.Info("  -> Aucun élément à mettre à jour");

                log.Info("**Mise a jour word/outlook");       
                
                bool majDot = false;
                bool majOut = false;
                // Flags start false and are only ever set to true, based on the filtered list, so
                // Word and Outlook are disturbed only when their files actually changed.
                CheckMiseAJourMacroWord(filteredListPrg, ref majDot, ref majOut);

                if (majDot)
                    SubMajDot();

                if (majOut)
                    SubMajOut();


                DemarrerMaintenance();

                // Lancement de CTIFICHO que si il a été stoppé.
                 if (ctiDalvanexStarted) DemarrerTelephonie();

                // Runs only in the server-driven path, after the processes are back up.
                PurgeFichiers();
            }
        }


        /// <summary>
        /// Installation (ou MAJ) d'Authentic sur le poste
        /// </summary>
        internal void InstallPosteModeLocal(string repertoireRacine)
        {
            log.Info("----------------------------------------");
            log.Info("InstallPosteModeLocal");
            // Root the local tree is overlaid onto, so repertoireRacine's subfolders land directly
            // under C:\.
            string dossierDestSurPoste = "C:\\";

            log.Info("**Arrêt des services");
            ArreterMoteurVB();
            ArreterMaintenance();
            bool ctiDalvanexStarted = ArreterTelephonie();

            log.Info("**Copie des fichiers locaux");
            // Copies everything with overwrite and no MD5 filtering, which is why both Word and
            // Outlook updates then run unconditionally.
            DirectoryCopy(repertoireRacine, dossierDestSurPoste, true);


            log.Info("**Mise a jour word/outlook");

            SubMajDot();
            SubMajOut();

            DemarrerMaintenance();

            // Lancement de CTIFICHO que si il a été stoppé.
            if (ctiDalvanexStarted) DemarrerTelephonie();
        }

        /// <summary>
        /// Replaces the file's content with the single id line; FileInfo.Delete does not throw when
        /// the file is absent.
        /// </summary>
        public static void MajIdSession(string id)
        {
            FileInfo txtFile = new FileInfo(Properties.Settings.Default.RepertoireEvt + "AuthV2.txt");
            txtFile.Delete();
            StreamWriter sw = new StreamWriter(txtFile.FullName);
            sw.WriteLine(id);
            sw.Flush();
            sw.Close();
        }
        #region privates methods

        /// <summary>
        /// Builds the subset of server entries that need work. Example: the entry "Exe\a.dll" with
        /// md5 "ab…" is kept if C:\Exe\a.dll is missing, or if its computed MD5 differs. An
        /// unreadable local file hashes to "", so it is kept unless the listed md5 is also empty.
        /// Folder entries are kept only when the folder is missing. Entries with neither fichier
        /// nor repertoire are dropped.
        /// </summary>
        private ListePrg FiltrerListePrg(ListePrg lstPrg)
        {
            ListePrg filteredListPrg = new ListePrg();
            string localDir = "C:\\";

            foreach (LigneListeprg lignePrg in lstPrg.listePrg)
            {
                // Fichier
                if (lignePrg.fichier != null)
                {
                    FileInfo localFile;
                    // Rejects relative paths that resolve outside C:\, for example through "..",
                    // before any file-system access.
                    if (!EstDansRepertoire(localDir, lignePrg.fichier))
                    {
                        log.Error("Chemin hors du répertoire d'installation ignoré : " + lignePrg.fichier);
                    }
                    else if (!lignePrg.fichier.EndsWith("ListePrg.txt"))
                    {
                        localFile = new FileInfo(localDir + lignePrg.fichier);
                        if (localFile.Exists)
                        {
                            string localMd5 = CrypterFichierEnMD5(localFile.FullName);
                            if (localMd5 != lignePrg.md5)
                                filteredListPrg.AjouterLigne(lignePrg);
                        }
                        else
                        {
                            filteredListPrg.AjouterLigne(lignePrg);
                        }
                    }
                }
                // Répertoire 
                else if (lignePrg.repertoire != null)
                {
                    if (!EstDansRepertoire(localDir, lignePrg.repertoire))
                    {
                        log.Error("Chemin hors du répertoire d'installation ignoré : " + lignePrg.repertoire);
                    }
                    else if (!Directory.Exists(localDir + lignePrg.repertoire))
                    {
                        filteredListPrg.AjouterLigne(lignePrg);
                    }
                }
            }

            return filteredListPrg;
        }

        /// <summary>
        /// Télécharge puis copie sur le poste les fichiers et répertoires de la liste
        /// </summary>
        /// <param name="lstPrg"></param>
        private bool DoExecuteCopiePoste(ListePrg lstPrg)
        {
            // Working folder where the zip is stored and extracted; its paths mirror those
            // relative to C:\.
            string repertoireDestTemporaire = "C:\\Pelvimex\\InstallPoste\\Tmp\\";
            string repertoireDestPoste = "C:\\";

            // Affichage de la fenêtre de Mise à jour
            if (InstallationVisible)
            {
                this.fen = new FenProgress();
                this.fen.ShowMe("Préparation de la mise à jour", "");
            }

            // liste des fichiers à télécharger 
            List<string> lstFichier = new List<string>();

            log.Info("Suppression de l'installation précédente");
             
            // Suppression du fichier zip
            FileInfo stockFile = new FileInfo(repertoireDestTemporaire + "InstallPoste.zip");
            try
            {
                // The folder is created first so the following Exists/Delete calls work on a first
                // run; the leftover extraction folder is recreated empty so stale files cannot be
                // copied.
                Directory.CreateDirectory(repertoireDestTemporaire);
                if (stockFile.Exists) stockFile.Delete();
                if (Directory.Exists(repertoireDestTemporaire + "\\Pelvimex")) Directory.Delete(repertoireDestTemporaire + "\\Pelvimex", true);
                Directory.CreateDirectory(repertoireDestTemporaire + "\\Pelvimex");
            }
            catch (Exception e)
            {
                log.Error("Echec lors du nettoyage de la mise à jour précédente : " + e.Message,e);
                if (InstallationVisible)
                    this.fen.Close();
                // Closes the window, then rethrows so InstallPoste aborts before anything is
                // copied.
                throw e;
            }
            // Ajout liste des fichiers du zip à télécharger
            try
            {

                foreach (LigneListeprg lignePrg in lstPrg.listePrg)
                {
                    if (lignePrg.fichier != null)
                    {
                        // Only files are requested in the zip; folder entries are created locally
                        // later.
                        lstFichier.Add(lignePrg.fichier);
                    }
                }

                log.Info("Téléchargement du zip ("+lstFichier.Count+ " fichiers)");

                // Récupération du zip
                long contentLength = -1;
                // The service returns the zip stream and writes its length into contentLength
                // through ref; it stays -1 if not set.
                Stream getFilesStream = installService.GetFiles(lstFichier, ref contentLength);
                // Taille du buffer : 1Ko
                int bufferSize = 1024;
                // Buffer
                byte[] content = new byte[bufferSize];
                // Si affichage, en fonction de la taille de la source, dimentionnement 
                if (InstallationVisible)
                {
                    this.fen.SetText("Téléchargement");
                    // Progress steps are contentLength / 2.5 / 1024. Example: 10,485,760 bytes
                    // gives 4,194,304 / 1024 = 4096. With contentLength left at -1, the cast gives
                    // 0.
                    this.fen.SetMaximum((int)(contentLength / 2.5 / bufferSize));
                }
                // Enregistrement du zip dans la destination finale 
                using (getFilesStream)
                using (FileStream dest = stockFile.Create())
                {
                    // The copy loop ends when Read returns 0; each further read of up to 1024
                    // bytes advances the bar by one step.
                    int bytesRead = getFilesStream.Read(content,0,bufferSize);
                    while (bytesRead > 0)
                    {
                        dest.Write(content,0, bytesRead);
                        bytesRead = getFilesStream.Read(content, 0, bufferSize);
                        if (InstallationVisible)
                        {
                            this.fen.Avancer(1);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                log.Error("Echec lors du téléchargement des fichiers d'installation : " + e.Message, e);
                if (InstallationVisible)
                    this.fen.Close();
                throw e;
            }

            log.Info("Dézippage");

            // Dézippage
            FastZip fastZip = new FastZip();
            // Keeps folders that are empty in the archive.
            fastZip.CreateEmptyDirectories = true;
            
            fastZip.ExtractZip(stockFile.FullName, repertoireDestTemporaire, null);
            

            if (InstallationVisible)
            {
                this.fen.SetText("Copie des fichiers");
                // One progress step per list entry, whether it succeeds, fails or is a folder.
                this.fen.SetMaximum(lstPrg.listePrg.Count);
            }

            log.Info("Copie des fichiers");   
            // Copie des fichiers 
            foreach (LigneListeprg lignePrg in lstPrg.listePrg)
            {
                // fichiers
                if (lignePrg.fichier != null)
                {
                    try
                    {
                        log.Info("   -> Fichier : "+ lignePrg.fichier);

                        // The path is checked against both roots before copying; the throw lands
                        // in the per-entry catch, so one bad entry is logged and the loop goes on.
                        if (!EstDansRepertoire(repertoireDestTemporaire, lignePrg.fichier)
                            || !EstDansRepertoire(repertoireDestPoste, lignePrg.fichier))
                            throw new IOException("Chemin hors du répertoire d'installation : " + lignePrg.fichier);

                        File.Copy(repertoireDestTemporaire + lignePrg.fichier,
                            repertoireDestPoste + lignePrg.fichier,
                            true);

                    }
                    catch (Exception e)
                    {
                        // Copy failures are only logged; the method still returns true.
                        log.Error("Echec lors de la copie de "+ lignePrg.fichier + " : "+e.Message, e);
                    }
                }

                // Répertoire
                else if (lignePrg.repertoire != null)
                {
                    try
                    {
                        log.Info("   -> Répertoire : " + lignePrg.repertoire);
                        if (!EstDansRepertoire(repertoireDestPoste, lignePrg.repertoire))
                            throw new IOException("Chemin hors du répertoire d'installation : " + lignePrg.repertoire);
                        Directory.CreateDirectory(repertoireDestPoste + lignePrg.repertoire);
                    }
                    catch (Exception e)
                    {
                        log.Error("Echec lors de la création du répertoire " + lignePrg.repertoire + " : " + e.Message, e);
                    }
                }

                if (InstallationVisible)
                {
                    this.fen.Avancer(1);
                }

            }

            log.Info("Nettoyage des fichiers d'installation");

            try
            {
                // Refresh is needed because the FileInfo cached its state from before the zip was
                // written.
                stockFile.Refresh();
                if (stockFile.Exists) stockFile.Delete();
                if (Directory.Exists(repertoireDestTemporaire + "\\Pelvimex")) Directory.Delete(repertoireDestTemporaire + "\\Pelvimex", true);
            }
            catch (Exception e)
            {
                // Cleanup failures are logged but do not fail the update.
                log.Error("Echec lors du nettoyage final : " + e.Message,e);
            }
            
            if (InstallationVisible)
                this.fen.Close();

            return true;
        }

        /// <summary>
        /// Resolves baseDir+relatif and checks that it stays under baseDir. Example: "C:\A\Tmp\"
        /// with "..\x.dll" resolves to C:\A\x.dll, which does not start with "C:\A\Tmp\", so the
        /// result is false. Any exception from GetFullPath, for example an invalid path, also
        /// yields false. The comparison ignores case because Windows paths do.
        /// </summary>
        private static bool EstDansRepertoire(string baseDir, string relatif)
        {
            try
            {
                string racine = Path.GetFullPath(baseDir);
                // The trailing separator stops "C:\A\Tmp" from matching a sibling such as
                // "C:\A\Tmp2\…".
                if (!racine.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    racine += Path.DirectorySeparatorChar;
                string complet = Path.GetFullPath(baseDir + relatif);
                return complet.StartsWith(racine, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Substring tests, case-sensitive, anywhere in the path. "StartMS" also sets majOut
        /// because SubMajOut copies both the Startout and StartMs sources.
        /// </summary>
        private void CheckMiseAJourMacroWord(ListePrg lstPrg, ref bool majDot, ref bool majOut)
        {
            foreach (LigneListeprg lignePrg in lstPrg.listePrg)
            {
                // fichiers
                if (lignePrg.fichier != null)
                {
                    if (lignePrg.fichier.Contains("Startup"))
                        majDot = true;

                    if (lignePrg.fichier.Contains("StartOut"))
                        majOut = true;

					if (lignePrg.fichier.Contains("StartMS"))
                        majOut = true;
                }
            }
        }

        /// <summary>
        /// Warns the user, closes every document of the running Word instance without saving, and
        /// kills the WinWord processes one at a time. It then starts a fresh Word only to read its
        /// startup path, quits it, force-kills any remaining WinWord, and copies the configured
        /// startup folder's files over. Any COM failure while closing, including having no running
        /// Word, ends that phase silently.
        /// </summary>
        private static void SubMajDot()
        {
            System.Diagnostics.Process[] MyWord;

            #region <<< Fermeture des WORD en cours
            log.Info(" - Fermeture des word");
            try
            {
                // GetObject throws when no Word instance is running, which jumps straight to the
                // empty catch.
                Word.Application oWord = (Word.Application)Interaction.GetObject(null, "Word.Application");

                MessageBox.Show("Attention les applications WORD en cours vont être fermées\r\n" +
                    "         Veuillez sauvegarder vos documents \r\n   afin de pouvoir terminer la mise à jour d' AuthenTic", "Authen.Tic", 
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                MyWord = System.Diagnostics.Process.GetProcessesByName("WinWord");
                int NumeroMyWord;

                while (MyWord.Length != 0)
                {
                    NumeroMyWord = MyWord.Length;
                    while (oWord.Documents.Count != 0)
                    {
                        object Index = 1;
                        Word.Document doc = oWord.Documents.Item(ref Index);
                        object SaveChanges = Microsoft.Office.Interop.Word.WdSaveOptions.wdDoNotSaveChanges;
                        object OriginalFormat = System.Type.Missing;
                        object RouteDocument = System.Type.Missing;
                        ((Word._Document)doc).Close(ref SaveChanges, ref OriginalFormat, ref RouteDocument);
                    }

                    // Kills only the first process; the busy-wait below polls without delay until
                    // the process count changes, then reattaches to the next instance.
                    MyWord[0].Kill();

                    while (NumeroMyWord == MyWord.Length)
                        MyWord = System.Diagnostics.Process.GetProcessesByName("WinWord");

                    oWord = null;
                    oWord = (Word.Application)Interaction.GetObject(null, "Word.Application");
                    MyWord = System.Diagnostics.Process.GetProcessesByName("WinWord");
                }
            }

            catch
            { }
            #endregion

            log.Info(" - Recupération chemin du STARTUP");

            Word.Application wordApp = null;

            try
            {
                // A new Word instance is started only to read the startup path; if that fails, no
                // template is copied.
                wordApp = (Word.Application)Interaction.CreateObject("Word.Application", "");
            }

            catch
            {
                MessageBox.Show("Erreur ouverture de l'application WORD.\r\nMise a jour d'Authentic non terminée.");
                return;
            }

            string DestinationStartWord = wordApp.Options.DefaultFilePath[Word.WdDefaultFilePath.wdStartupPath] + "\\";

            string SourceStartWord = Properties.Settings.Default.RepertoireStartup;

            MyWord = System.Diagnostics.Process.GetProcessesByName("WinWord");

            Object Unused = System.Type.Missing;
            ((Word._Application)wordApp).Quit(ref Unused, ref Unused, ref Unused);
            
            // proc.Start does not wait for TASKKILL to finish, so the copy below can start while
            // Word is still terminating.
            System.Threading.Thread.Sleep(500);
            System.Diagnostics.Process proc = new System.Diagnostics.Process();
            proc.StartInfo.FileName = "TASKKILL";
            proc.StartInfo.Arguments = "/F /IM winword.exe";
            proc.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
            proc.Start();


            log.Info(" - Recopie des .dot du répertoire startup");

            string[] Fichiers = System.IO.Directory.GetFiles(SourceStartWord);
            foreach (string s in Fichiers)
            {
                log.DebugFormat("   -> Copie {0} vers {1}", s, s.Replace(SourceStartWord, DestinationStartWord));
                // Replacing the source prefix maps each file to the same name in Word's startup
                // folder. Only top-level files are copied, with overwrite.
                System.IO.File.Copy(s, s.Replace(SourceStartWord, DestinationStartWord), true);
            }

        }
        
        /// <summary>
        /// If Outlook is running, this asks the user to quit, kills it and waits until no Outlook
        /// process remains. It then copies the Startout files into the roaming Outlook folder and
        /// the StartMs files into the local Office folder. A missing roaming folder stops the
        /// method before the second copy; a missing local folder is skipped silently.
        /// </summary>
        private static void SubMajOut()
        {
            #region <<< Fermeture des OUTLOOK en cours
            log.Info(" - Fermeture des OUTLOOK");

            try
            {
                Outlook.Application objOutlook =
                ((Outlook.Application)Interaction.GetObject(null, "Outlook.Application"));

                MessageBox.Show("Veuillez quitter l'application OUTLOOK pour pouvoir effectuer la mise à jour de la méssagerie Authentic", "Authen.Tic");
                System.Diagnostics.Process[] aMonOutlook = System.Diagnostics.Process.GetProcessesByName("OutLook");
                int NumMonOutlook = aMonOutlook.Length;

                // Only the first process is killed; the loop then polls, pumping UI messages,
                // until every Outlook process is gone.
                aMonOutlook[0].Kill();
                while (aMonOutlook.Length != 0)
                {
                    aMonOutlook = System.Diagnostics.Process.GetProcessesByName("OutLook");
                    System.Windows.Forms.Application.DoEvents();
                }

            }

            catch
            { }

            #endregion
            

            log.Info(" - Installation des macros outook");
            
            string DestinationStartOut = "";
            DestinationStartOut = System.Environment.GetEnvironmentVariable("UserProfile") + "\\AppData\\Roaming\\Microsoft\\Outlook\\";
            

            string SourceStartOut = Properties.Settings.Default.RepertoireStartout;
            if (System.IO.Directory.Exists(DestinationStartOut))
            {
                string[] Fichiers = System.IO.Directory.GetFiles(SourceStartOut);
                foreach (string s in Fichiers)
                    System.IO.File.Copy(s, s.Replace(SourceStartOut, DestinationStartOut), true);
            }

            else
            {
                MessageBox.Show("Configuration d'Outlook non trouvée.\r\nMise a jour d'Authentic non terminée.", "Authen.Tic");
                return;
            }
            
            log.Info(" - Installation du bandeau outook");
            DestinationStartOut = System.Environment.GetEnvironmentVariable("UserProfile") + "\\AppData\\Local\\Microsoft\\Office\\";
            
            SourceStartOut = Properties.Settings.Default.RepertoireStartMs;

            if (System.IO.Directory.Exists(DestinationStartOut))
            {
                string[] Fichiers = System.IO.Directory.GetFiles(SourceStartOut);
                foreach (string s in Fichiers)
                    System.IO.File.Copy(s, s.Replace(SourceStartOut, DestinationStartOut), true);
            }
        }
        
        /// <summary>
        /// Records whether CtiDalvanex was running before doing anything, so the return value
        /// reflects the initial state. It then drops an empty close-request file in the event
        /// folder, waits 500 ms and force-kills whatever remains.
        /// </summary>
        private bool ArreterTelephonie()
        {
            log.Info("ArreterTelephonie");

            System.Diagnostics.Process[] aCtiDalvanex;
            aCtiDalvanex = System.Diagnostics.Process.GetProcessesByName("CtiDalvanex");
            bool ctiDalvanexStarted = aCtiDalvanex.Length != 0;

            try
            {
                StreamWriter timSw = new StreamWriter(Properties.Settings.Default.RepertoireEvt + "CtiDalvanex_Close.txt");
                timSw.Close();
            }
            catch (Exception) { };
            System.Threading.Thread.Sleep(500);
            System.Diagnostics.Process proc = new System.Diagnostics.Process();
            proc.StartInfo.FileName = "TASKKILL";
            proc.StartInfo.Arguments = "/F /IM CtiDalvanex.exe";
            proc.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
            proc.Start();
            
            return ctiDalvanexStarted;
        }

        /// <summary>
        /// Same close-request-then-kill sequence as ArreterTelephonie, without reporting the prior
        /// state.
        /// </summary>
        private void ArreterMaintenance()
        {
            log.Info("ArreterMaintenance");
            try
            {
                StreamWriter timSw = new StreamWriter(Properties.Settings.Default.RepertoireEvt + "Maintenance_Close.txt");
                timSw.Close();
            }
            catch (Exception) { };

            System.Threading.Thread.Sleep(500);
            System.Diagnostics.Process proc = new System.Diagnostics.Process();
            proc.StartInfo.FileName = "TASKKILL";
            proc.StartInfo.Arguments = "/F /IM Maintenance.exe";
            proc.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
            proc.Start();
        }
        
        /// <summary>
        /// Kills every MoteurVB process at once, without a close request or a wait.
        /// </summary>
        private void ArreterMoteurVB()
        {
            log.Info("ArreterMoteurVB");
            log.Info("Arret du MOTEURVB "); 
            System.Diagnostics.Process[] aMoteurVB;
            aMoteurVB = System.Diagnostics.Process.GetProcessesByName("MoteurVB");
            if (aMoteurVB != null)
            {
                int result = aMoteurVB.Length;
                for (int i = 0; i < result; i++)
                    aMoteurVB[i].Kill();
            }
        }

        private void ArreterInstAuthentic()
        {
        }
      
        /// <summary>
        /// Starts Maintenance.exe from RepertoireExes only if no Maintenance process exists;
        /// failures are only logged.
        /// </summary>
        private void DemarrerMaintenance()
        {
            log.Info("DemarrerMaintenance");
            System.Diagnostics.Process prunClient = new System.Diagnostics.Process();
            try
            {
                System.Diagnostics.Process[] aProcessList;

                aProcessList = System.Diagnostics.Process.GetProcessesByName("Maintenance");
                if ((aProcessList == null) || (aProcessList.Length == 0))
                {
                    prunClient.StartInfo.FileName = Properties.Settings.Default.RepertoireExes + "Maintenance.exe";
                    prunClient.StartInfo.Arguments = "";
                    prunClient.Start();
                }
            }
            catch (Exception e)
            {
                log.Error("Erreur démarrage Maintenance",e);
            }
        }
        
        /// <summary>
        /// Same start-if-absent pattern as DemarrerMaintenance, applied to MoteurVB.exe.
        /// </summary>
        private void DemarrerMoteurVB()
        {
            log.Info("DemarrerMoteurVB");
            System.Diagnostics.Process prunClient = new System.Diagnostics.Process();
            try
            {
                System.Diagnostics.Process[] aProcessList;

                aProcessList = System.Diagnostics.Process.GetProcessesByName("MoteurVB");
                if ((aProcessList == null) || (aProcessList.Length == 0))
                {
                    prunClient.StartInfo.FileName = Properties.Settings.Default.RepertoireExes + "MoteurVB.exe";
                    prunClient.StartInfo.Arguments = "";
                    prunClient.Start();
                }
            }
            catch (Exception e)
            {
                log.Error("Erreur démarrage MoteurVB",e);
            }
        }
        
        /// <summary>
        /// Starts telephony unconditionally with the START argument. Dispose releases the handle
        /// only; the started process keeps running.
        /// </summary>
        private void DemarrerTelephonie()
        {
            try
            {
                System.Diagnostics.Process prunClient = new System.Diagnostics.Process();
                prunClient.StartInfo.FileName = Properties.Settings.Default.RepertoireExes + "CtiDalvanex.exe";
                prunClient.StartInfo.Arguments = "START";

                prunClient.StartInfo.WorkingDirectory = Properties.Settings.Default.RepertoireExes;

                prunClient.Start();
                prunClient.Dispose();
            }
            catch (Exception e)
            {
                log.Error("Erreur démarrage Telephonie",e);
            }
        }

        /// <summary>
        /// Deletes top-level files in RepertoireTravail that are older than 30 days, plus every
        /// .xml regardless of age. Example: "a.xml" written yesterday is deleted, while "SI_a.xml"
        /// is kept. Excluded names are compared exactly and case-sensitively. A failed delete is
        /// ignored so the loop continues.
        /// </summary>
        private void PurgeFichiers()
        {
            log.Info("purge des fichiers");

            DateTime DateLimite = DateTime.Now.AddDays(-30);
            string[] fileList = System.IO.Directory.GetFiles(Properties.Settings.Default.RepertoireTravail);
            FileInfo oFichier;
            // parcours des fichiers
            foreach (string Fichier in fileList)
            {
                oFichier = new FileInfo(Fichier);
                if (oFichier.Name != "serveurAuthentic" & oFichier.Name != "serveurftpAuthentic" & oFichier.Name != "arrondi"
                    & !oFichier.Name.StartsWith("SI_") & !oFichier.Name.StartsWith("RI_"))
                {

                    try
                    {
                        if (oFichier.LastWriteTime < DateLimite | oFichier.Extension.ToLower() == ".xml")
                            File.Delete(Fichier);
                    }
                    catch
                    {
                    }
                }
            }

        }

        /// <summary>
        /// Returns the file's MD5 as 32 lowercase hex characters, or "" on any error.
        /// FileShare.ReadWrite lets files that other processes still hold open be read; the whole
        /// file is loaded into memory.
        /// </summary>
        private static string CrypterFichierEnMD5(string aFileName)
        {
            System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            byte[] FileData;
            byte[] MD5Result;
            FileStream FileStrm;
            BinaryReader BinaryRdr;
            System.Text.StringBuilder Md5Builder;
            int Length;
            int Count;
            string MD5String;
           
            try
            {
                FileStrm = new FileStream(aFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                BinaryRdr = new BinaryReader(FileStrm);
                FileData = BinaryRdr.ReadBytes((int)FileStrm.Length);
                BinaryRdr.Close();
                FileStrm.Close();

                MD5Result = md5.ComputeHash(FileData);

                Md5Builder = new System.Text.StringBuilder();
                // Length holds the last index, hence the <= bound.
                Length = MD5Result.Length - 1;
                for (Count = 0; Count <= Length; Count++)
                    Md5Builder.Append(MD5Result[Count].ToString("x2"));

                md5.Clear();

                MD5String = Md5Builder.ToString();
            }
            catch (Exception)
            {
                MD5String = "";
            }

            return MD5String;
        }

        /// <summary>
        /// Recursively copies sourceDirName into destDirName, creating folders as needed and
        /// overwriting files. It throws DirectoryNotFoundException when the source is missing.
        /// </summary>
        private static void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs)
        {
            // Get the subdirectories for the specified directory.
            DirectoryInfo dir = new DirectoryInfo(sourceDirName);
            if (!dir.Exists)
            {
                throw new DirectoryNotFoundException(
                    "Source directory does not exist or could not be found: "
                    + sourceDirName);
            }

            DirectoryInfo[] dirs = dir.GetDirectories();
            // If the destination directory doesn't exist, create it. 
            if (!Directory.Exists(destDirName))
            {
                Directory.CreateDirectory(destDirName);
            }

            // Get the files in the directory and copy them to the new location.
            FileInfo[] files = dir.GetFiles();
            foreach (FileInfo file in files)
            {
                string temppath = Path.Combine(destDirName, file.Name);
                file.CopyTo(temppath, true);
            }

            // If copying subdirectories, copy them and their contents to new location. 
            if (copySubDirs)
            {
                foreach (DirectoryInfo subdir in dirs)
                {
                    string temppath = Path.Combine(destDirName, subdir.Name);
                    DirectoryCopy(subdir.FullName, temppath, copySubDirs);
                }
            }
        }
        #endregion
    }
}
