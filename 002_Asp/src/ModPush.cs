using System.Timers;
using System.Net;
using WebSocket4Net;
using System;
using System.Collections.Generic;

namespace Asp
{
    /// <summary>
    /// Client for a push notification server reached over a WebSocket, with automatic reopening
    /// after an unrequested close. Each instance has its own relaunch timer.
    /// </summary>
    public class ModPush
    {
        private WebSocket4Net.WebSocket WebSoc;
        private string targetUri;
        public bool messageFin = false;
        private string trackingid = "0";
        private bool fSecurite = false;
        // adaptive & transport set in query string

        // variables nécessaires à la relance du webSocket si fermé trop vite intempestivement
        //timer
        static int IntervalTempsEntreDeuxRelances = 2000;
        //defini le temps de pause entre deux fermetures et relance de websoocket en ms
        private System.Timers.Timer TimerRelance;
        //defini si une reprise du websocker est autorisee neutralise une reprise en double
        public bool relanceAutorise;
        //defini si le timer est encours
        public bool timerEncours;
        //dictionnaire des parametres eventuels d'abonnement
        private Dictionary<string, string> @params = null;

        // evenement propre à l'objet
        #region EvenementObjetPush
        public delegate void MessageRecuEventHandler(object sender, MessageRecuEventArgs e);

        /// <summary>
        /// Raised on the WebSocket receive thread, not on the caller's thread, for each message
        /// that contains a colon after its first character.
        /// </summary>
        public event MessageRecuEventHandler MessageRecu;
        #endregion EvenementObjetPush



        // Constructeur de l'objet ModPush
        #region constructeur
        public ModPush(string pUri, bool pSecurite = false)
        {
            targetUri = pUri;
            fSecurite = pSecurite;
            //initialise le drapeau de relance autorisee
            relanceAutorise = true;
            // The timer is enabled here, so it fires once about 2000 ms after construction. If
            // Demarrer has not yet been called, @params is null and nothing is restarted.
            SetTimer();
        }

        #endregion constructeur

        /// <summary>
        /// création du timer associé au WebSocket. Attention il est destiné à n'être utilisé que lors de la fermeture du webSocket
        /// </summary>
        private void SetTimer()
        {
            // Create a timer with a two second interval.
            TimerRelance = new System.Timers.Timer(IntervalTempsEntreDeuxRelances);
            // Hook up the Elapsed event for the timer. 
            TimerRelance.Elapsed += OnTimedEvent;
            // One shot: each close schedules a single restart attempt, and it must be started
            // again for the next one.
            TimerRelance.AutoReset = false;
            TimerRelance.Enabled = true;
        }

        //lorsque le timer expire
        public void OnTimedEvent(Object source, ElapsedEventArgs e)
        {
            // on encode l'autorisation de reprise du timer
            relanceAutorise = true;
            // Both conditions are needed. @params is set only once Demarrer has received
            // parameters, and timerEncours is true only when a close scheduled this restart and no
            // opening by Demarrer has cleared the flag since.
            if (@params != null && timerEncours) //neutralise une seconde reprise en parallele
            {
                ModTrace.WriteTrace("redémarrage du websocket après " + IntervalTempsEntreDeuxRelances.ToString() + " millisecondes = [" + DateTime.UtcNow + "]");
                // Demarrer runs with relanceAutorise already set back to true, so it can reopen
                // the existing socket instance.
                Demarrer(@params);
            }
            //on a fini, on enregistre le fait (Demarrer l'a fait avant d'ouvrir)
            else timerEncours = false;
        }
        #region MethodesEtFonctionsObjetPush
        /// <summary>
        /// Arrêt de l'abonnement, déconnexion du serveur de notification
        /// </summary>
        public void Arreter()
        {
            try
            {
                ModTrace.WriteTrace("Desabonnement");

                // Milliseconds since the Unix epoch, used as a cache-busting query value.
                string milliseconds = Convert.ToString((DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds);

                // The tracking id is the one from the last received message, so the server can
                // identify which subscription to close.
                string lQuery = "?X-Atmosphere-Transport=close&X-Atmosphere-tracking-id=" + trackingid + "&_=" + milliseconds;
                // The close request uses https when the socket was opened with wss.
                var lURL = (fSecurite ? "https://" : "http://") + targetUri + lQuery;

                HttpWebRequest lRequest = (HttpWebRequest)WebRequest.Create(lURL);
                lRequest.Method = "GET";

                try
                {
                    HttpWebResponse lResponse = (HttpWebResponse)lRequest.GetResponse();
                    lResponse.Close();
                }
                finally
                {
                    ModTrace.WriteTrace("Arret de l'écoute du webSocket");
                    // The socket is closed even when the close request failed. WebSoc is null if
                    // Demarrer never ran, and the resulting exception is only logged. The close
                    // fires WebSocket_Fermeture, which schedules a restart unless
                    // ValidationFinPush was called first.
                    WebSoc.Close();
                }
            }
            catch (Exception er)
            {
                ModTrace.WriteTrace("Erreur lors de l'arret de l'écoute du mode Push : ");
                ModTrace.WriteTraceException(er);
            }
        }

        /// <summary>
        /// Démarre l'abonnement. Connexion au serveur de notification et écoute des notifications.
        /// </summary>
        /// <param name="pParams">Paramètres disponibles selon le type de message reçu.</param>
        public void Demarrer(Dictionary<string, string> pParams = null)
        {
            try
            {
                ModTrace.WriteTrace("Lancement de l'écoute du webSocket");
                string milliseconds = Convert.ToString((DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds);
                // A new connection always sends tracking id 0, and the server assigns the real id
                // in its first messages.
                string lQuery = "?X-Atmosphere-Framework=2.2.1&X-Atmosphere-tracking-id=0&X-Atmosphere-Transport=websocket&X-atmo-protocol=true&_=" + milliseconds;

                if (pParams != null)
                {
                    // The caller's dictionary is kept by reference, so later changes to it affect
                    // timer restarts.
                    @params = pParams;
                    foreach (var lParam in pParams)
                    {
                        // Keys and values are appended without URL encoding, so they must already
                        // be valid in a query string.
                        lQuery = lQuery + "&" + lParam.Key + "=" + lParam.Value;
                        ModTrace.WriteTrace("parametres ==> " + lParam.Key + " " + lParam.Value.ToString());
                    }
                }

                ModTrace.WriteTrace("Query : " + lQuery);

                // The socket is created once. Its URL, including the timestamp and parameters, is
                // fixed at that point, and parameters passed to later calls are not used by it.
                if (WebSoc == null)
                {
                    if (fSecurite) WebSoc = new WebSocket4Net.WebSocket("wss://" + targetUri + lQuery);
                    else WebSoc = new WebSocket4Net.WebSocket("ws://" + targetUri + lQuery);
                    WebSoc.MessageReceived += new EventHandler<MessageReceivedEventArgs>(WebSocket_MessageReceived);
                    WebSoc.Closed += new EventHandler(WebSocket_Fermeture);
                    WebSoc.Error += (object s, SuperSocket.ClientEngine.ErrorEventArgs e) => WebSocket_Erreur(s, e);
                    ModTrace.WriteTrace("Creation d'une nouvelle instance WebSocket");
                }

                // relanceAutorise is false while a restart is pending, which stops a manual start
                // from racing with the timer: the pending restart is left to the timer.
                if (WebSoc.State != WebSocketState.Open && relanceAutorise){
                    //on neutralise l'attente du timer, avant l'ouverture : la fermeture d'un essai qui
                    //échoue (serveur encore injoignable) programme ainsi la relance suivante
                    timerEncours = false;
                    WebSoc.Open();
                    ModTrace.WriteTrace("Ouverture du WebSocket");
                }
                //on neutralise le trigger de relance si jamais il est programmé
                relanceAutorise = true;
                // Clearing the flag means any later close is treated as unrequested again.
                messageFin = false;
            }
            catch (Exception _Exc)
            {
                ModTrace.WriteTrace("Erreur lors du démarrage de l'écoute du mode Push : ");
                ModTrace.WriteTraceException(_Exc);
            }
        }

        /// <summary>
        /// Dechargement du web socket et diverses choses
        /// </summary>
        public void ValidationFinPush()
        {
            // Call this before Arreter so that the close handler disposes everything instead of
            // scheduling a restart.
            messageFin = true;
        }

        /// <summary>
        /// Envoi d'un message
        /// </summary>
        /// <param name="pDonnees">Chaine de caractère du message</param>
        public void SendMessage(string pDonnees)
        {
            try
            {
                if (pDonnees != null) WebSoc.Send(pDonnees);
                else ModTrace.WriteTrace("message null pas envoye du push");
            }
            catch (Exception _Exc)
            {
                ModTrace.WriteTrace("Erreur d'envoi de message du push");
                ModTrace.WriteTraceException(_Exc);
            }
        }

        /// <summary>
        /// Network Shutdown. Ne pas utiliser pour fermeture volontaire. L'App ne doit plus rien écouter ni traiter ! Serveur non joignable ou cable débranché
        /// </summary>
        private void WebSocket_Fermeture(object sender, EventArgs e)
        {
            try
            {
                // On a requested close the instance's timer is disposed, so it cannot restart
                // after this.
                if (messageFin)
                {
                    ModTrace.WriteTrace("Fermeture volontaire du websocket et sa destruction = [" + DateTime.UtcNow + "]");
                    TimerRelance.Stop();
                    TimerRelance.Close();
                    TimerRelance.Dispose();
                    WebSoc.Dispose();
                }
                else
                {
                    //est-ce qu'on a déja programmé un redémarrage automatique ? si non on antidate la réouverture de X secondes
                    if (!timerEncours && WebSoc.State != WebSocketState.Connecting)
                    {
                        ModTrace.WriteTrace("Fermeture Lancement du timer = [" + DateTime.UtcNow + "]");
                        timerEncours = true;
                        // Blocks Demarrer from reopening until the timer fires.
                        relanceAutorise = false;
                        TimerRelance.Start();
                    }
                    else
                    {
                        ModTrace.WriteTrace("Fermeture non volontaire = [" + DateTime.UtcNow + "] TimerEnCours = [" + timerEncours.ToString() + "] Etat WerbSocket = [" + WebSoc.State + "]");
                    }
                }
            }
            catch (Exception _Exc)
            {
                ModTrace.WriteTrace("Erreur Fermeture du push");
                ModTrace.WriteTraceException(_Exc);
            }
        }

        public void WebSocket_Erreur(object sender, SuperSocket.ClientEngine.ErrorEventArgs e)
        {

            ModTrace.WriteTrace("Erreur du websocket = [" + DateTime.UtcNow + " " + e.Exception.Message + "]");
        }

        /// <summary>
        /// Réception des messages du serveur
        /// </summary>
        /// <param name="e">WebSocket4Net.MessageReceivedEventArgs</param>
        private void WebSocket_MessageReceived(object sender, MessageReceivedEventArgs e)
        {
            try
            {
                ModTrace.WriteTrace("message reçu websocket = [" + e.Message + "]");

                //tracking ID = partie avant le premier "|", corps du message = partie suivante
                string[] lTabString = e.Message.Split('|');
                string lMessage;
                // "12|{...}" gives tracking id "12" and body "{...}". Text after a second "|" is
                // dropped.
                if (lTabString.Length > 1)
                {
                    trackingid = lTabString[0];
                    lMessage = lTabString[1];
                }
                else
                {
                    trackingid = "0";
                    lMessage = lTabString[0];
                }

                // Messages containing "pfpd" carry an escaped inner JSON. The code cuts from the
                // first colon, unescapes the quotes, and trims 3 characters at the start and 3 at
                // the end.
                if (lMessage.IndexOf(":") > 0 && lMessage.IndexOf("pfpd") > -1)
                {
                    string s = lMessage.Substring(lMessage.IndexOf(":")).Replace("\\\"", "\"");
                    s = s.Substring(3, s.Length - 6);

                    // If "dateTime" is missing, GetValeurJson returns "", and Convert.ToDateTime
                    // then throws, so the message is only logged and no event is raised.
                    MessageRecuEventArgs _MRArgs = new MessageRecuEventArgs(s, trackingid, Convert.ToDateTime(GetValeurJson(s, "dateTime")), GetValeurJson(s, "action"), GetValeurJson(s, "url"), DateTime.Now.ToString() + "-" + sender.ToString());
                    if (MessageRecu != null) MessageRecu(this, _MRArgs);
                }
                else if (lMessage.IndexOf(":") > 0)
                {
                    // A body with no colon, or with one only at index 0, is ignored silently.
                    MessageRecuEventArgs _MRArgs = new MessageRecuEventArgs(lMessage, trackingid, Convert.ToDateTime(GetValeurJson(lMessage, "dateTime")), GetValeurJson(lMessage, "action"), GetValeurJson(lMessage, "url"), DateTime.Now.ToString() + "-" + sender.ToString());
                    if (MessageRecu != null) MessageRecu(this, _MRArgs);
                }
            }
            catch (Exception er)
            {
                ModTrace.WriteTrace("Erreur lors de la réception d'un message Push : ");
                ModTrace.WriteTraceException(er);
            }
        }

        /// <summary>
        /// Récupération d'une valeur [dans une chaine JSon]
        /// </summary>
        /// <param name="pMessage">Chaine JSon</param>
        /// <param name="pNom">nom du paramètre recherché</param>
        /// <returns>Valeur du paramètre</returns>
        public String GetValeurJson(string pMessage, string pNom)
        {
            try
            {
                int lPosition = -1;
                // This is a plain text search, not JSON parsing: it finds the first quoted
                // occurrence of the name anywhere in the text.
                lPosition = pMessage.IndexOf("\"" + pNom + "\"");
                if (lPosition == -1)
                {
                    ModTrace.WriteTrace("JSON " + pNom + " pas trouvé.");
                    return "";
                }

                // Because 1 is added, the value here is never -1, so the following check cannot
                // trigger.
                lPosition = pMessage.IndexOf(":", lPosition) + 1;
                if (lPosition == -1)
                {
                    ModTrace.WriteTrace("JSON " + pNom + " pas trouvé.");
                    return "-1";
                }

                // Assumes the value is a string with its opening quote right after the colon. For
                // "a":"xy", the result is xy. A space after the colon, or an unquoted value, gives
                // a wrong slice or an exception, and an exception returns "".
                return pMessage.Substring(lPosition + 1, pMessage.IndexOf("\"", lPosition + 1) - lPosition - 1);
            }
            catch (Exception er)
            {
                ModTrace.WriteTrace("JSON " + pNom + " Erreur :"); ModTrace.WriteTraceException(er);
            }
            return "";
        }
        #endregion MethodesEtFonctionsObjetPush
    }

    // argument de l'evenement
    /// <summary>
    /// Contient les informations du message reçus depuis le serveur de notificationn
    /// </summary>
    public class MessageRecuEventArgs : EventArgs
    {
        // chaine JSON du message
        private string cMessage;
        // id du WebSocket
        private string cTrackingId;
        // action à exécuter
        private string cAction;
        // url da la cible de l'action à éxécuter
        private string cUrl;
        // date/heure du message
        private DateTime cDatetime;
        // Trace
        private string cTrace;

        /// <summary>
        /// Plain holder of the parsed fields. The trace field is the local time plus the sender's
        /// ToString.
        /// </summary>
        public MessageRecuEventArgs(string pMessage, string pTrackingId, DateTime pDatetime, string pAction, string pUrl, string pTrace)
        {
            cMessage = pMessage;
            cTrackingId = pTrackingId;
            cDatetime = pDatetime;
            cAction = pAction;
            cUrl = pUrl;
            cTrace = pTrace;
        }

        /// <summary>
        /// Chaíne JSON du message
        /// </summary>
        public String Message
        {
            get
            {

                return cMessage;
            }
        }

        /// <summary>
        /// Nom du webSocket
        /// </summary>
        public String TrackingId
        {
            get
            {

                return cTrackingId;
            }
        }
        /// <summary>
        /// nom de l'action à exécuter
        /// </summary>
        public String Action
        {
            get
            {
                return cAction;
            }
        }

        /// <summary>
        /// Url de l'élément à exploiter
        /// </summary>
        public String Url
        {
            get
            {
                return cUrl;
            }
        }

        /// <summary>
        /// Date et heure du message
        /// </summary>
        public DateTime DateHeure
        {
            get
            {
                return cDatetime;
            }
        }

        /// <summary>
        /// Trace du message
        /// </summary>
        public String Trace
        {
            get
            {
                return cTrace;
            }
        }
   
    }
}
