using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Asp;
using Authentic.Stubs;
using Xunit;

namespace Authentic.Tests.AspTests
{
    [Collection("Asp")]
    public class ModPushTests
    {
        private readonly ServeurAsp s;
        private readonly BlockingCollection<MessageRecuEventArgs> cRecus = new BlockingCollection<MessageRecuEventArgs>();

        public ModPushTests(ServeurAsp pServeur)
        {
            s = pServeur;
        }

        /// <summary>
        /// The servlet is looked up on each use because the restart test replaces s.Serveur, which
        /// would leave a kept reference pointing at the stopped server.
        /// </summary>
        private ServletPush Push => s.Serveur.GetServlet<ServletPush>();

        private ModPush Abonner()
        {
            var lPush = new ModPush("127.0.0.1:" + s.Serveur.PortPush + "/push");
            lPush.MessageRecu += (o, e) => cRecus.Add(e);
            lPush.Demarrer(new Dictionary<string, string> { { "utilisateur", "u1" } });
            // Waiting for the servlet to count the subscriber makes publishing start only once the
            // subscription is in place.
            Attendre(() => Push.NombreAbonnes == 1, 5000);
            return lPush;
        }

        /// <summary>
        /// Polls every 50 ms until the condition holds or pMs runs out, then asserts it once more,
        /// so a timeout fails the test; 5000 ms allows about 100 polls.
        /// </summary>
        private static void Attendre(System.Func<bool> pCondition, int pMs)
        {
            Stopwatch lChrono = Stopwatch.StartNew();
            while (!pCondition() && lChrono.ElapsedMilliseconds < pMs) Thread.Sleep(50);
            Assert.True(pCondition());
        }

        private MessageRecuEventArgs Recu()
        {
            // A message not taken within 5000 ms fails the test instead of blocking it.
            Assert.True(cRecus.TryTake(out MessageRecuEventArgs lRecu, 5000));
            return lRecu;
        }

        [Fact]
        public void Un_abonne_recoit_les_messages_publies_puis_se_desabonne()
        {
            ModPush lPush = Abonner();
            Push.Publier(@"{""action"":""ouvrir"",""url"":""http://x/acte/12"",""dateTime"":""2026-12-18T10:30:00""}");
            MessageRecuEventArgs lRecu = Recu();
            Assert.Equal("ouvrir", lRecu.Action);
            Assert.Equal("http://x/acte/12", lRecu.Url);
            Assert.Equal(new System.DateTime(2026, 12, 18, 10, 30, 0), lRecu.DateHeure);
            Assert.NotEqual("0", lRecu.TrackingId);
            // a "pfpd" message carries its JSON escaped inside a string
            Push.Publier(@"{""pfpd"":""{\""action\"":\""fermer\"",\""url\"":\""u2\"",\""dateTime\"":\""2026-12-18T11:00:00\""}""}");
            lRecu = Recu();
            Assert.Equal("fermer", lRecu.Action);
            Assert.Equal("u2", lRecu.Url);
            lPush.ValidationFinPush();
            lPush.Arreter();
            // Ending and stopping the subscription must bring the servlet's subscriber count back
            // to 0.
            Attendre(() => Push.NombreAbonnes == 0, 5000);
        }

        [Fact]
        public void L_abonnement_reprend_quand_le_serveur_revient()
        {
            ModPush lPush = Abonner();
            // another instance does not take over this one's restarts
            new ModPush("127.0.0.1:1/push");
            s.Serveur.Stop();
            // a start asked for while a restart is pending leaves it to the timer
            Thread.Sleep(500);
            lPush.Demarrer(new Dictionary<string, string> { { "utilisateur", "u1" } });
            // several 2 s attempts fail while the server is away
            Thread.Sleep(8500);
            // The rebuilt server reuses the port, data folder and push port, so the client's
            // address still works, and the fixture holds the new server for later tests and
            // Dispose.
            s.Serveur = new ServeurAuthentic(s.Port, s.Donnees, s.Serveur.PortPush);
            s.Serveur.Start();
            Attendre(() => Push.NombreAbonnes == 1, 10000);
            Push.Publier(@"{""action"":""reprise"",""url"":""u"",""dateTime"":""2026-12-18T12:00:00""}");
            Assert.Equal("reprise", Recu().Action);
            lPush.ValidationFinPush();
            lPush.Arreter();
        }

        [Fact]
        public void GetValeurJson_lit_la_premiere_valeur_texte_du_nom()
        {
            // Only GetValeurJson is called, so no subscription is started and port 1 goes unused.
            var lPush = new ModPush("127.0.0.1:1/push");
            string lJson = @"{""a"":""xy"",""n"":12,""b"":""z"",""a"":""autre""}";
            // "a" appears twice and the first value is returned.
            Assert.Equal("xy", lPush.GetValeurJson(lJson, "a"));
            Assert.Equal("", lPush.GetValeurJson(lJson, "absent"));
            // an unquoted value loses its first character and runs up to the next quote
            Assert.Equal("2,", lPush.GetValeurJson(lJson, "n"));
            // With no quote after the value, the result is empty.
            Assert.Equal("", lPush.GetValeurJson(@"{""n"":12}", "n"));
        }
    }
}
