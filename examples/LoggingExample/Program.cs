/*
 * Example host of Authentic.Logging.Windows.Forms: App.config sets the Common.Logging adapter, two
 * loggers log a few entries at several levels (Trace is below the configured level and is dropped),
 * and the program keeps running so the log window can be used. The entries also go to
 * Journaux/LoggingExample.txt in the current folder.
 */
using System;
using System.Threading;
using Common.Logging;

namespace LoggingExample
{
    static class Program
    {
        static void Main()
        {
            ILog lCommandes = LogManager.GetLogger("Exemple.Commandes");
            ILog lServeur = LogManager.GetLogger("Exemple.Serveur");
            // The first logger starts the window's thread; entries logged before the window runs
            // reach only the file.
            Thread.Sleep(2000);

            lCommandes.Info("Démarrage de l'exemple");
            lCommandes.Debug("Lecture de la configuration");
            lCommandes.Trace("Détail non journalisé (sous le niveau Debug)");
            lServeur.Warn("Serveur lent à répondre");
            lServeur.Error("Échec de l'envoi", new InvalidOperationException("Connexion refusée"));
            lServeur.Fatal("Arrêt du service");
            lCommandes.Info("Commande traitée");

            Console.WriteLine("Log window running; trace file Journaux/LoggingExample.txt. Ctrl+C to stop.");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
