// Stand-in for the office's Authentic server: the push server that Asp.ModPush subscribes to.
// Subscribers open ws://127.0.0.1:PORTPUSH/push?X-Atmosphere-...&k=v (PORTPUSH: ServeurAuthentic.PortPush,
// PORT+1 from the command line); each gets its tracking id first ("id|0|X|"), then every published message as "id|body".
// GET http://127.0.0.1:PORTPUSH/push?X-Atmosphere-Transport=close&X-Atmosphere-tracking-id=id closes
// that subscription. A message is published by POST http://127.0.0.1:PORT/push/ (body = the
// message), or in-process by Publier; the reply is the number of subscribers reached.
using System.Linq;
using System.Net;
using WebSocketSharp.Server;

namespace Authentic.Stubs
{
    public class ServletPush : Servlet
    {
        private const string KChemin = "/push";
        private HttpServer cServeurWs;

        public override string Prefixe => "push/";

        public override void Demarrer()
        {
            cServeurWs = new HttpServer(IPAddress.Loopback, Serveur.PortPush);
            cServeurWs.Log.Output = (d, s) => { };
            cServeurWs.AddWebSocketService<Abonne>(KChemin);
            cServeurWs.OnGet += (s, e) =>
            {
                string lId = e.Request.QueryString["X-Atmosphere-tracking-id"];
                bool lFermer = e.Request.QueryString["X-Atmosphere-Transport"] == "close" && Sessions.IDs.Contains(lId);
                if (lFermer) Sessions.CloseSession(lId);
                e.Response.StatusCode = lFermer ? 200 : 404;
                e.Response.Close();
            };
            cServeurWs.Start();
        }

        public override void Arreter()
        {
            if (cServeurWs != null && cServeurWs.IsListening) cServeurWs.Stop();
        }

        private WebSocketSessionManager Sessions => cServeurWs.WebSocketServices[KChemin].Sessions;

        public int NombreAbonnes => Sessions.ActiveIDs.Count();

        /// <summary>Relaie pMessage à chaque abonné ouvert ; rend le nombre d'abonnés atteints.</summary>
        public int Publier(string pMessage)
        {
            string[] lIds = Sessions.ActiveIDs.ToArray();
            foreach (string lId in lIds) Sessions.SendTo(lId + "|" + pMessage, lId);
            return lIds.Length;
        }

        public override void Traiter(HttpListenerContext pContexte, string pReste)
        {
            Repondre(pContexte, 200, Publier(LireTexte(pContexte.Request)).ToString());
        }

        private class Abonne : WebSocketBehavior
        {
            protected override void OnOpen()
            {
                Send(ID + "|0|X|");
            }
        }
    }
}
