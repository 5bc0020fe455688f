/*
 * Runs the workstation installer in one of four modes, chosen by the first '|'-separated segment
 * of the command line. The static constructor first loads the embedded .dll and .exe resources and
 * registers an assembly resolver; only after that does Lancer, which uses those types, get
 * compiled and run. Each failure, including a missing segment, is logged with the full parameter
 * line, and the process then returns 1 instead of throwing.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using Common.Logging;

namespace Authentic.Windows.Installation
{
    /// <summary>
    /// Point d'entrée : INSTALL|urlRest[|VISIBLE], LOCAL|repertoireRacine, SESSION|idSession, FIREFOX
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Chargement des assemblies embarquées, avant tout usage de leurs types
        /// </summary>
        static Program()
        {
            // The resource name is passed as both arguments, so each embedded assembly is
            // registered under its resource name.
            foreach (string ressource in Assembly.GetExecutingAssembly().GetManifestResourceNames())
                if (ressource.EndsWith(".dll") || ressource.EndsWith(".exe"))
                    EmbeddedAssembly.Load(ressource, ressource);
            // Any assembly the runtime cannot find by itself is looked up among the embedded ones.
            AppDomain.CurrentDomain.AssemblyResolve += (sender, args) => EmbeddedAssembly.GetAssembly(args.Name);
        }

        /// <summary>
        /// The arguments are joined with single spaces before splitting, so a path split by the
        /// shell is rebuilt: "LOCAL|C:\Mon", "Dossier" becomes "LOCAL|C:\Mon Dossier", then
        /// ["LOCAL", "C:\Mon Dossier"].
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            // les paramètres sont séparés par |, comme pour Asp.exe
            return Lancer(string.Join(" ", args).Split('|'));
        }

        /// <summary>
        /// Keeping Lancer out of Main means its references to AuthenticInstaller and Common.Logging
        /// are resolved only when it is compiled, which happens after the resolver is in place.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static int Lancer(string[] param)
        {
            try
            {
                // With no arguments the joined string is empty and param is [""], so the default
                // branch throws and the result is 1. A mode given without its value throws
                // IndexOutOfRangeException, which is caught the same way.
                switch (param[0])
                {
                    case "INSTALL":
                        // The window is shown only when a third segment is exactly "VISIBLE".
                        new AuthenticInstaller(param[1], param.Length > 2 && param[2] == "VISIBLE").InstallPoste();
                        break;
                    case "LOCAL":
                        new AuthenticInstaller().InstallPosteModeLocal(param[1]);
                        break;
                    case "SESSION":
                        AuthenticInstaller.MajIdSession(param[1]);
                        break;
                    case "FIREFOX":
                        FirefoxInstaller firefox = new FirefoxInstaller();
                        firefox.Check();
                        firefox.CheckCustomCfg();
                        firefox.CheckPlugins();
                        break;
                    default:
                        throw new ArgumentException("Mode inconnu : " + param[0]);
                }
                return 0;
            }
            catch (Exception e)
            {
                LogManager.GetLogger(typeof(Program)).Error("Erreur " + string.Join("|", param) + " : " + e.Message, e);
                return 1;
            }
        }
    }
}
