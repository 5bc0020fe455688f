// Stand-in for the office's Authentic server: command line entry.
// mono ServeurAuthentic.exe <port> <dataFolder> [pushPort]  serves http://127.0.0.1:<port>/ (push on
// pushPort, <port>+1 by default) until killed.
using System;
using System.Threading;

namespace Authentic.Stubs
{
    static class Program
    {
        static int Main(string[] pArgs)
        {
            if (pArgs.Length < 2)
            {
                Console.Error.WriteLine("usage: ServeurAuthentic.exe <port> <dataFolder> [pushPort]");
                return 2;
            }
            int lPort = int.Parse(pArgs[0]);
            ServeurAuthentic lServeur = new ServeurAuthentic(lPort, pArgs[1], pArgs.Length > 2 ? int.Parse(pArgs[2]) : lPort + 1);
            lServeur.Start();
            Console.WriteLine("ServeurAuthentic sur " + lServeur.Url + " push sur le port " + lServeur.PortPush + " (données : " + lServeur.DossierDonnees + ")");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
