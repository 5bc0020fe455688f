/*
 * Sends reference data and exchange messages to the back-end REST server and reports the outcome
 * of retrieving replies, with every request carrying the token's TokenId in the X-Auth-Token
 * header. Each method builds its own RestClient from token.RestUrl, can route it through a local
 * proxy, and runs one synchronous request, so no connection or response state is kept between
 * calls. InitRecuperationRetousSafer reads a boolean from the server and
 * FinRecuperationRetousSafer posts one, while IntegrerMessage, SaveSignedFlux and
 * SaveSaferHistoMessageId store each message, its signed form and its links to replies. The
 * methods differ in which HTTP status counts as success and in whether a failure is thrown or
 * returned as false.
 */
using System;
using Common.Logging;
using System.Text;
using RestSharp;
using Authentic.Notariat.Teleacte;
using Authentic.Notariat.Teleacte.Saisie.data.dto;
using System.Net;
using System.Collections.Generic;
using Asp;
using Authentic.Utile;
using Authentic.Notariat.Teleacte.tools;
using Authentic.Notariat.Teleacte.exceptions;
using Authentic.Portail.Data;
using Newtonsoft.Json;

namespace Authentic.Portail.Services.Rest
{
    /// <summary>Service d'accès aux ressources exposées par l'application pratique pour la saisie et 
    /// le suivi d'opération, AuthenticSaisie</summary>
    public class SaferService : ISaferService
    {
        /// <summary>Obtenir le login à utiliser pour s'indentifier auprès du service</summary>
        private AuthenticToken token;
        /// <summary>
        /// Paths are relative to token.RestUrl, which each RestClient uses as its base address.
        /// </summary>
        private const string UrlEnvoyerFichierReferentiel = "rest/safer/miseAJour";
        private const string UrlIntegrerMessage = "rest/saferMsgIn/integrerMsg";
        private const string UrlInitRecuperationRetousSafer = "rest/saferMsgIn/startReponseSafer";
        private const string UrlFinRecuperationRetousSafer = "rest/saferMsgIn/endReponseSafer";
        private const string UrlSaveSignedFlux = "rest/saferMsgIn/saveSignedFlux";
        /// <summary>
        /// AddUrlSegment in SaveSaferHistoMessageId replaces the {saferHistoId} placeholder, so id
        /// 42 gives rest/saferHisto/retourPlanete/42.
        /// </summary>
        private const string UrlSaveSaferHistoMessageId = "rest/saferHisto/retourPlanete/{saferHistoId}";

        /// <summary>
        /// Every method reads RestUrl and TokenId from this token when it runs, not when the
        /// service is built.
        /// </summary>
        public SaferService(AuthenticToken pToken)
        {
            this.token = pToken;
        }

        #region implémentation de ISaferService

        /// <summary>envoyer les fichiers et vérifier l'initialisation</summary>
        /// <param name="pFicTarifDtr">Obtenir le fichier du tarifDTR</param>
        /// <param name="pFicEligible">Obtenir fichier Eligible</param>
        /// <param name="pFicDepartement">Obtenir les fichiers Departements</param>
        /// <returns>true si l'envoi a réussi, sinon une exception est levée</returns>
        public bool EnvoyerFichiersReferentiel(string pFicTarifDtr, string pFicEligible, string pFicDepartement)
        {
            log.Info("EnvoyerFichiersReferentiel");
            try
            {
                RestClient client = new RestClient(this.token.RestUrl);
                if (Asp.ModTools.UtiliseProxyLocal())
                    client.Proxy = new WebProxy("http://127.0.0.1:80", true);

                // Each XML string is turned into UTF-8 bytes, with no byte order mark, before it
                // is attached as a file part.
                UTF8Encoding encoding = new UTF8Encoding(false);

                var request = new RestRequest(UrlEnvoyerFichierReferentiel, Method.POST);
                request.AlwaysMultipartFormData = true;
                request.AddHeader("X-Auth-Token", token.TokenId);
                request.AddHeader("Content-Type", "multipart/form-data");
                // Part order differs from parameter order: pFicDepartement goes first as
                // listeDepartementSaferType, then pFicEligible as saferEnDematType, and
                // pFicTarifDtr, the first argument, goes last as demandeTrtRapideType, each
                // declared as application/xml.
                request.AddFile("listeDepartementSaferType", encoding.GetBytes(pFicDepartement), "application/xml");
                request.AddFile("saferEnDematType", encoding.GetBytes(pFicEligible), "application/xml");
                request.AddFile("demandeTrtRapideType", encoding.GetBytes(pFicTarifDtr), "application/xml");

                IRestResponse response = client.Execute(request);

                // Only 200 counts as success; any other status, including 204 or the 0 that
                // RestSharp reports for a network failure, is logged with the body and thrown.
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    log.Error("Erreur d'accès au service (" + response.StatusCode.ToString() + ") : " + response.Content);
                    throw new System.Exception("Erreur d'accès au service EnvoyerFichierReferentiel(" + response.StatusCode.ToString() + ")");
                }
                return true;
            }
            catch (Exception pexp)
            {
                // The catch logs a second time and rethrows, so callers get an exception on every
                // failure and never receive false.
                log.Error("Erreur EnvoyerFichiersReferentiel : " + pexp.Message, pexp);
                throw pexp;
            }
        }


        /// <summary>chargement des fichier en information de retour</summary>
        /// <param name="boite">boite émission ou réception</param>
        /// <param name="messageId">idPlanete</param>
        /// <param name="messageContent">contenu du message</param>
        /// <param name="retourContent">contenu de la réponse</param>
        /// <returns>Résultat de l'appel</returns>
        public bool IntegrerMessage(string boite, String messageId, byte[] messageContent, ref string retourContent)
        {
            log.Info("IntegrerMessage");
            try
            {
                RestClient client = new RestClient(token.RestUrl);
                if (Asp.ModTools.UtiliseProxyLocal())
                    client.Proxy = new WebProxy("http://127.0.0.1:80", true);

                UTF8Encoding encoding = new UTF8Encoding(false);

                var request = new RestRequest(UrlIntegrerMessage, Method.POST);
                request.AlwaysMultipartFormData = true;
                request.AddHeader("X-Auth-Token", token.TokenId);
                request.AddHeader("Content-Type", "multipart/form-data");
                // boite and msgId travel as form fields beside the message part, and the message
                // bytes are sent as given, without re-encoding.
                request.AddParameter("boite", boite);
                request.AddParameter("msgId", messageId);
                request.AddFile("message", messageContent, "application/xml");
                IRestResponse response = client.Execute(request);

                // A 200 hands the response body back through retourContent and a 204 hands back an
                // empty string; both return true, so the result alone does not tell a caller which
                // one happened.
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    retourContent = response.Content;
                }
                else if (response.StatusCode == HttpStatusCode.NoContent)
                {
                    retourContent = "";
                }
                else
                {
                    log.Error("Erreur d'accès au service (" + response.StatusCode.ToString() + ") : " + response.Content);
                    // This throw is caught just below, so every failure reaches the caller as
                    // false with retourContent emptied, never as an exception.
                    throw new System.Exception("Erreur d'accès au service IntegrerMessage(" + response.StatusCode.ToString() + ")");
                }
                return true;
            }
            catch (Exception pexp)
            {
                log.Error("Erreur IntegrerMessage : " + pexp.Message, pexp);
                retourContent = "";
                return false;
            }
        }


        /// <summary>Méthode d'initialisation de la récupération des retours de messages SAFER.</summary>
        /// <returns>true si l'initialisation s'est bien passée</returns>
        public bool InitRecuperationRetousSafer()
        {
            log.Info("InitRecuperationRetousSafer");
            try
            {
                RestClient client = new RestClient(token.RestUrl);
                if (Asp.ModTools.UtiliseProxyLocal())
                    client.Proxy = new WebProxy("http://127.0.0.1:80", true);

                UTF8Encoding encoding = new UTF8Encoding(false);

                var request = new RestRequest(UrlInitRecuperationRetousSafer, Method.GET);
                request.AlwaysMultipartFormData = true;
                request.AddHeader("X-Auth-Token", token.TokenId);
                var response = client.Execute<bool>(request);
                // Execute<bool> puts the deserialised body in response.Data, and on 200 that
                // boolean is returned as is; a 200 answering false, any other status and any
                // exception all give false, so a caller cannot tell a refusal from an error.
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    return response.Data;
                }
                else
                {
                    log.Error("Erreur d'accès au service (" + response.StatusCode.ToString() + ") : " + response.Content);
                    return false;
                }
            }
            catch (Exception pexp)
            {
                log.Error("Erreur InitRecuperationRetousSafer : " + pexp.Message, pexp);
                return false;
            }
        }

        /// <summary>Détermine si la récupération des retours/réponses SAFER
        /// s'est bien déroulé dans son ensemble</summary>
        public bool FinRecuperationRetousSafer(bool resultat)
        {
            log.Info("FinRecuperationRetousSafer");
            try
            {
                RestClient client = new RestClient(token.RestUrl);
                if (Asp.ModTools.UtiliseProxyLocal())
                    client.Proxy = new WebProxy("http://127.0.0.1:80", true);

                UTF8Encoding encoding = new UTF8Encoding(false);

                var request = new RestRequest(UrlFinRecuperationRetousSafer, Method.POST);
                request.AlwaysMultipartFormData = true;
                request.AddHeader("X-Auth-Token", token.TokenId);
                request.AddHeader("Accept", "application/json");
                // resultat is posted as the form field result, and the Accept header asks for
                // JSON.
                request.AddParameter("result", resultat);
                IRestResponse response = client.Execute(request);

                // Only 204 No Content counts as success; even a 200 is logged and returns false,
                // as does any exception.
                if (response.StatusCode != HttpStatusCode.NoContent)
                {
                    log.Error("Erreur d'accès au service (" + response.StatusCode.ToString() + ") : " + response.Content);
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception pexp)
            {
                log.Error("Erreur FinRecuperationRetousSafer : " + pexp.Message, pexp);
                return false;
            }
        }




        /// <summary>Méthode d'enregistrement du flux signé d'un message SAFER.</summary>
        /// <returns>true si l'enregistrement s'est bien passé</returns>
        public bool SaveSignedFlux(int pActeId, String pSaferId, String pMessageId, String pFlux)
        {
            log.Info("SaveSignedFlux");
            try
            {
                RestClient client = new RestClient(token.RestUrl);
                if (Asp.ModTools.UtiliseProxyLocal())
                    client.Proxy = new WebProxy("http://127.0.0.1:80", true);

                UTF8Encoding encoding = new UTF8Encoding(false);

                var request = new RestRequest(UrlSaveSignedFlux, Method.POST);
                request.AlwaysMultipartFormData = true;
                request.AddHeader("X-Auth-Token", token.TokenId);
                // pMessageId is sent as idPlanete and pFlux as msg; all four values are form
                // fields of one multipart body, and pActeId goes as its decimal text.
                request.AddParameter("acteId", pActeId);
                request.AddParameter("saferId", pSaferId);
                request.AddParameter("idPlanete", pMessageId);
                request.AddParameter("msg", pFlux);
                IRestResponse response = client.Execute(request);

                // Only 204 counts as success; the exception thrown for any other status is caught
                // just below, so the caller gets false after two log entries rather than an
                // exception.
                if (response.StatusCode != HttpStatusCode.NoContent)
                {
                    log.Error("Erreur d'accès au service (" + response.StatusCode.ToString() + ") : " + response.Content);
                    throw new System.Exception("Erreur d'accès au service SaveSignedFlux(" + response.StatusCode.ToString() + ")");
                }
                else
                {
                    return true;
                }
            }
            catch (Exception pexp)
            {
                log.Error("Erreur SaveSignedFlux : " + pexp.Message, pexp);
                return false;
            }
        }


        
        /// <summary>méthode permettant d'insérer les lies entre un message envoyé et les messages reçus en retour.</summary>
        /// <returns>Resultat de l'insertion</returns>
        public bool SaveSaferHistoMessageId(String pSaferId, List<IdentifiantsEnvoiSafer> listeRetourId)
        {
            log.Info("SaveSaferHistoMessageId");
            try
            {
                RestClient client = new RestClient(token.RestUrl);
                if (Asp.ModTools.UtiliseProxyLocal())
                    client.Proxy = new WebProxy("http://127.0.0.1:80", true);

                // Newtonsoft serialises the list as a JSON array, so an empty list gives [] and a
                // null list gives the literal null.
                string dataListeIdJson = JsonConvert.SerializeObject(listeRetourId);
                
                var request = new RestRequest(UrlSaveSaferHistoMessageId, Method.POST);
                request.AddHeader("X-Auth-Token", token.TokenId);
                request.AddHeader("Content-Type", "application/json");
                request.AddUrlSegment("saferHistoId", pSaferId);
                // Because the body parameter is named with the content type, RestSharp sends the
                // JSON string as the raw request body with that type.
                request.AddParameter("application/json; charset=utf-8", dataListeIdJson, ParameterType.RequestBody);
                IRestResponse response = client.Execute(request);

                // Both 200 and 204 count as success; any other status is thrown, and the catch
                // logs and rethrows it, so unlike IntegrerMessage and SaveSignedFlux this method
                // fails by exception.
                if (response.StatusCode == HttpStatusCode.NoContent || response.StatusCode == HttpStatusCode.OK) 
                {
                    return true;
                }
                else
                {
                    log.Error("Erreur d'accès au service (" + response.StatusCode.ToString() + ") : " + response.Content);
                    throw new System.Exception("Erreur d'accès au service SaveSaferHistoMessageId(" + response.StatusCode.ToString() + ")");
                }
            }
            catch (Exception pexp)
            {
                log.Error("Erreur SaveSaferHistoMessageId : " + pexp.Message, pexp);
                throw pexp;
            }
        }



        #endregion

        #region Logger

        /// <summary>
        /// A single logger, named after the class, is shared by all instances.
        /// </summary>
        private static ILog log = LogManager.GetLogger(typeof(SaferService));

        #endregion
    }
}
