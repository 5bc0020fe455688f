using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Authentic.Utile;

namespace Authentic.Windows.Installation
{
    public class FirefoxInstaller
    {

        public const string NavigateurPath = @"C:\Pelvimex\Authentic\Exe\navigateur\";
        public const string OldNavigateurPath = @"C:\Pelvimex\Authentic\Exe\navigateur.old\";

        public const string NavigateurVersionFile = "InstallVersion.txt";


        public const string UrlFussDownload = "http://downloads.example/Firefox_Portable_ANF_Ver_55_2_27022019.exe";
        public const string DownloadPath = @"C:\Pelvimex\Authentic\";
        public const string Md5Path = @"C:\Pelvimex\Authentic\md5\";
        public const string DownloadName = "Firefox_Portable_ANF_Ver_55_2_27022019.exe";

        /// <summary>
        /// Numéro de version du navigateur à installer sur le poste client dans le dossier c:\pelvimex\exe\navigateur
        /// </summary>
        public const string CurrentInstallVersion = "55.2";

        // Repertoire dans lequel sont enregistrées les extensions
        public const string PluginSourceDirectory = @"C:\Pelvimex\Authentic\plugins\";
        // Repertoire de firefox dans lequel sont copiées les extensions
        public const string PluginDestDirectory = @"C:\Pelvimex\Authentic\Exe\navigateur\Firefox\profils\portable\extensions\";

        public FirefoxInstaller()
        {
        }

        /// <summary>
        /// Lis la version courante de l'installation du navigateur firefox
        /// </summary>
        /// <returns></returns>
        public string GetFirefoxPortableVersion()
        {
            string version = "";
            if (File.Exists(FirefoxInstaller.NavigateurPath + FirefoxInstaller.NavigateurVersionFile))
            {
                StreamReader sr = new StreamReader(FirefoxInstaller.NavigateurPath + FirefoxInstaller.NavigateurVersionFile);
                version = sr.ReadLine();
                sr.Close();
            }
            return version;
        }

        /// <summary>
        /// Lance la procédure de mise à jour
        /// </summary>
        public void Check()
        {
            try
            {
                // On test si il y a une MAJ à faire
                string actualVersion = GetFirefoxPortableVersion();
                if (actualVersion != CurrentInstallVersion)
                {
                    // On test si on a téléchargé en local la version dont on a besoin
                    FileInfo filePortable = new FileInfo(FirefoxInstaller.DownloadPath + FirefoxInstaller.DownloadName);
                    FileInfo md5Portable = new FileInfo(FirefoxInstaller.Md5Path + FirefoxInstaller.DownloadName + ".md5");
                    if (filePortable.Exists)
                    {
                        // On teste si on peut installer le navigateur
                        if (md5Portable.Exists)
                        {
                            string localPortableMd5 = FileEx.MD5(filePortable);
                            string serverMd5 = FileHelper.GetFic(md5Portable);
                            if (localPortableMd5 != serverMd5)
                            {
                                File.Delete(FirefoxInstaller.DownloadPath + FirefoxInstaller.DownloadName);
                            }
                            else
                            {
                                if (!CheckFirefoxRunning())
                                {
                                    // OK tout est bon, on peut y aller !
                                    try
                                    {
                                        // On sauvegarde l'ancienne installation navigateur
                                        if (Directory.Exists(FirefoxInstaller.NavigateurPath))
                                        {
                                            if (Directory.Exists(FirefoxInstaller.OldNavigateurPath))
                                                Directory.Delete(FirefoxInstaller.OldNavigateurPath, true);

                                            Directory.Move(FirefoxInstaller.NavigateurPath, FirefoxInstaller.OldNavigateurPath);
                                        }
                                        this.Notification("Mise à jour automatique du navigateur");
                                        this.InstallationFirefox();
                                        if (File.Exists(@"C:\Pelvimex\Authentic\exe\majfirefox.txt"))
                                        {
                                            MessageBox.Show("Mise a jour terminée. vous pouvez relancer Authentic.");
                                            try
                                            {
                                                File.Delete(@"C:\Pelvimex\Authentic\exe\majfirefox.txt");
                                            }
                                            catch (Exception)
                                            {
                                            }
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        // Echec : on remet l'ancienne installation navigateur
                                        if (!Directory.Exists(FirefoxInstaller.NavigateurPath) && Directory.Exists(FirefoxInstaller.OldNavigateurPath))
                                            Directory.Move(FirefoxInstaller.OldNavigateurPath, FirefoxInstaller.NavigateurPath);
                                    }
                                }
                                else
                                {
                                }
                            }
                        }
                        else
                        {
                        }
                    }
                    else
                    {
                        // On reprends la version DL
                        DownloadFirefox();
                    }
                }
                else
                {
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Télécharge l'installeur du navigateur depuis le serveur
        /// </summary>
        public void DownloadFirefox()
        {
            Process proc = new Process();
            proc.StartInfo.FileName = @"C:\Pelvimex\Authentic\exe\DownloadFile.exe";
            proc.StartInfo.Arguments = "http://downloads.example/Firefox_Portable_ANF_Ver_55_2_27022019.exe|C:\\Pelvimex\\Authentic\\Firefox_Portable_ANF_Ver_55_2_27022019.exe";
            proc.StartInfo.WindowStyle = ProcessWindowStyle.Minimized;
            proc.Start();
            proc.WaitForExit();
        }

        /// <summary>
        /// Lance l'installation du navigateur 
        /// </summary>
        public void InstallationFirefox()
        {
            Process proc = new Process();
            proc.StartInfo.FileName = @"C:\Pelvimex\Authentic\Firefox_Portable_ANF_Ver_55_2_27022019.exe";
            proc.StartInfo.Arguments = "-o\"c:\\Pelvimex\\Authentic\\exe\" -y";
            proc.StartInfo.WindowStyle = ProcessWindowStyle.Minimized;
            proc.Start();
            proc.WaitForExit();
        }

        /// <summary>
        /// Tue tous les processus Firefox sur le poste
        /// </summary>
        public void KillFirefox()
        {
            Process[] firefoxProcess = Process.GetProcessesByName("Firefox");
            foreach (Process aProcess in firefoxProcess)
            {
                if (aProcess.MainModule.FileName.StartsWith("C:\\Pelvimex"))
                {
                    aProcess.Kill();
                }
            }
        }

        /// <summary>
        /// Ajoute lockPref(\"extensions.autoDisableScopes\", 0) à la fin du fichier de config firefox
        /// (...\navigateur\Firefox\custom.cfg)
        /// </summary>
        /// <returns></returns>
        public bool CheckCustomCfg()
        {

            try
            {
                FileInfo customFF_File = new FileInfo(NavigateurPath + "Firefox" + "\\custom.cfg");

                // Rajout du custom
                string customFF = FileHelper.GetFic(customFF_File);
                string strCustom = @"lockPref(""extensions.autoDisableScopes"", 0);";
                if (customFF.IndexOf(strCustom) < 0)
                {
                    FileHelper.SetFic(customFF_File, customFF + "\r\n" + strCustom);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }


        /// <summary>
        /// Vérifie si un firendox est en cours d'exécution
        /// </summary>
        /// <returns>true : Firefox en cours d'exécution</returns>
        private bool CheckFirefoxRunning()
        {
            Process[] FFProcess = Process.GetProcessesByName("firefox");

            if (FFProcess.Length < 1)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Copie les extensions si besoin
        /// Il comparent tous les fichiers *.xpi contenus dans C:\Pelvimex\Authentic\plugins avec ceux présents dans les répertoire de firefox
        /// Si leur md5 est différent alors, on les copie
        /// </summary>
        /// <returns></returns>
        public bool CheckPlugins()
        {

            bool pluginsCopy = false;

            // On test si il y a bien des plugins à 
            if (!System.IO.Directory.Exists(PluginSourceDirectory))
                return true;

            // Si le sous rep md5 n'existe pas on le crée
            if (!System.IO.Directory.Exists(PluginDestDirectory + "md5/"))
                System.IO.Directory.CreateDirectory(PluginDestDirectory + "md5/");


            // pour tous les fichiers .xpi du repertoire C:\Pelvimex\Authentic\plugins
            foreach (string filename in System.IO.Directory.GetFiles(PluginSourceDirectory, "*.xpi"))
            {
                string strFileName = System.IO.Path.GetFileName(filename);
                FileInfo fileFrom = new FileInfo(filename);
                FileInfo fileTo = new FileInfo(PluginDestDirectory + strFileName.Replace(".xpi", "@pelvimex.fr.xpi"));
                FileInfo filemd5 = new FileInfo(PluginDestDirectory + "md5/" + strFileName.Replace(".xpi", "@pelvimex.fr.xpi.md5"));


                // Si le fichier n'existe pas ou si le md5 est différent entre les 2 alors on copie !
                if (!(fileTo.Exists && filemd5.Exists) || FileEx.MD5(fileFrom) != FileHelper.GetFic(filemd5))
                {
                    try
                    {
                        // Serveur : Préparation d'un fichier md5 
                        // Poste : Comparaison du md5 pour le téléchargement des plugins
                        FileHelper.SetFic(filemd5, FileEx.MD5(fileFrom));

                        // Suppression de l'extension vers nul
                        Process proc = new Process();
                        proc.StartInfo.FileName = "cmd.exe";
                        proc.StartInfo.Arguments = "/C DEL \"" + fileTo.FullName + "\"";
                        proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                        proc.Start();
                        proc.WaitForExit();

                        fileFrom.CopyTo(fileTo.FullName, true);

                        pluginsCopy = true;

                        // Si il a un .bat on le lance
                        Process proc2 = new Process();
                        proc2.StartInfo.FileName = fileFrom.FullName.Replace(".xpi", ".bat");
                        proc2.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                        proc2.Start();

                    }
                    catch (Exception)
                    { }
                }
            }

            // Si Firefox est lancé et qu'on a copié les extensions on affiche un message
            if ((Process.GetProcessesByName("firefox").Length != 0) & pluginsCopy)
            {
                Notification("La mise à jour du navigateur nécessite son redémarrage.");

                System.Threading.Thread.Sleep(500);
                System.Diagnostics.Process proc = new System.Diagnostics.Process();
                proc.StartInfo.FileName = "TASKKILL";
                proc.StartInfo.Arguments = "/F /IM firefox.exe";
                proc.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                proc.Start();

                // Suppression du tous les fichiers g2ssionstore-backup
                System.Threading.Thread.Sleep(1500);
                string sessionBackups = Authentic.Windows.Installation.FirefoxInstaller.NavigateurPath + "Firefox" + "\\profils\\portable\\sessionstore-backups";
                string[] files = System.IO.Directory.Exists(sessionBackups) ? System.IO.Directory.GetFiles(sessionBackups) : new string[0];
                foreach (string s in files)
                    try
                    {
                        System.IO.File.Delete(s);
                    }
                    catch (Exception)
                    {

                    }

                // Lancement de firefox et d'authentic
                string FileName;
                FileName = @"C:\Pelvimex\Authentic\Fichiers\serveurAuthentic.cfg";
                string urlDalvanexAuthentic = "";
                if (File.Exists(FileName))
                {
                    StreamReader sr = new StreamReader(FileName);
                    urlDalvanexAuthentic = sr.ReadLine();
                    sr.Close();
                }

                if (urlDalvanexAuthentic != "")
                {
                    Process aProcess = new Process();
                    aProcess.StartInfo.WorkingDirectory = @"C:\Pelvimex\Authentic\exe\navigateur\Firefox";
                    aProcess.StartInfo.FileName = @"C:\Pelvimex\Authentic\exe\navigateur\Firefox\firefox.exe";
                    aProcess.StartInfo.Arguments = "-profile \"c:\\Pelvimex\\Authentic\\exe\\navigateur\\Firefox\\profils\\portable\" -no-remote " + urlDalvanexAuthentic + "/";
                    aProcess.Start();
                }
            }

            return true;
        }

        private void Notification(string msg)
        {
            FileHelper.SetFic(@"C:\Pelvimex\Authentic\exe\evt\notificationMsg.txt", msg);
        }

    }
}
