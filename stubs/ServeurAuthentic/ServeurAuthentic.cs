// Stand-in for the office's Authentic server: one HttpListener on http://127.0.0.1:PORT/ that hands
// each request to the Servlet whose Prefixe starts the path. Every non-abstract Servlet subclass of
// this assembly is registered by itself: an area is added by adding its own file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Authentic.Stubs
{
    public class ServeurAuthentic
    {
        private HttpListener cListener;
        private List<Servlet> cServlets;

        public ServeurAuthentic(int pPort, string pDossierDonnees, int pPortPush = 0)
        {
            Port = pPort;
            PortPush = pPortPush > 0 ? pPortPush : PortLibre();
            DossierDonnees = Path.GetFullPath(pDossierDonnees);
            Directory.CreateDirectory(DossierDonnees);
            cServlets = typeof(Servlet).Assembly.GetTypes()
                .Where(t => t.IsSubclassOf(typeof(Servlet)) && !t.IsAbstract)
                .Select(t => (Servlet)Activator.CreateInstance(t))
                .OrderByDescending(s => s.Prefixe.Length).ToList();
            foreach (Servlet lServlet in cServlets) lServlet.Serveur = this;
        }

        public int Port { get; }
        /// <summary>Port du serveur de push (WebSocket), un port libre par défaut</summary>
        public int PortPush { get; }
        /// <summary>Dossier des données servies (chaque zone, chaque aire y a son dossier)</summary>
        public string DossierDonnees { get; }
        public string Url => "http://127.0.0.1:" + Port + "/";

        public static int PortLibre()
        {
            TcpListener lEcoute = new TcpListener(IPAddress.Loopback, 0);
            lEcoute.Start();
            int lPort = ((IPEndPoint)lEcoute.LocalEndpoint).Port;
            lEcoute.Stop();
            return lPort;
        }

        /// <summary>Le servlet de type T (pour les tests en processus)</summary>
        public T GetServlet<T>() where T : Servlet
        {
            return cServlets.OfType<T>().First();
        }

        public void Start()
        {
            cListener = new HttpListener();
            cListener.Prefixes.Add(Url);
            cListener.Start();
            foreach (Servlet lServlet in cServlets) lServlet.Demarrer();
            HttpListener lListener = cListener;
            new Thread(() => Ecouter(lListener)) { IsBackground = true, Name = "ServeurAuthentic" }.Start();
        }

        public void Stop()
        {
            foreach (Servlet lServlet in cServlets) lServlet.Arreter();
            if (cListener != null) cListener.Close();
            cListener = null;
        }

        private void Ecouter(HttpListener pListener)
        {
            while (pListener.IsListening)
            {
                HttpListenerContext lContexte;
                try { lContexte = pListener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Traiter(lContexte));
            }
        }

        private void Traiter(HttpListenerContext pContexte)
        {
            try
            {
                string lChemin = pContexte.Request.Url.AbsolutePath.TrimStart('/');
                Servlet lServlet = cServlets.FirstOrDefault(s => (lChemin + "/").StartsWith(s.Prefixe, StringComparison.OrdinalIgnoreCase));
                if (lServlet == null) Servlet.Repondre(pContexte, 404, "Aucun servlet pour /" + lChemin);
                else lServlet.Traiter(pContexte, lChemin.Length > lServlet.Prefixe.Length ? lChemin.Substring(lServlet.Prefixe.Length) : "");
            }
            catch (Exception er)
            {
                Console.Error.WriteLine(er);
                try { Servlet.Repondre(pContexte, 500, er.Message); } catch (Exception) { }
            }
        }
    }
}
