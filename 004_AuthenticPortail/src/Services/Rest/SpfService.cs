/*
 * Asks the back-end server whether the SPF file needs refreshing and uploads a new copy of it,
 * with both calls carrying the token's TokenId in the X-Auth-Token header.
 * AutoriserRecupererFichier judges the answer by its plain-text body alone. EnvoyerFichier reads a
 * local file as Windows-1252 text and posts it as the XML request body. Both methods log any
 * exception and wrap it in a new Exception whose message joins the original message and stack
 * trace.
 */
using System;
using Common.Logging;
using System.IO;
using System.Text;
using RestSharp;
using Authentic.Notariat.Teleacte;
using Authentic.Notariat.Teleacte.Saisie.data.dto;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Asp;
using Authentic.Utile;

namespace Authentic.Portail.Services.Rest
{
    /// <summary>Service d'accès aux ressources liées au fichier du SPF fourni par la DGFIP</summary>
    public class SpfService : IDGFIPService
    {
        /// <summary>Obtenir le login à utiliser pour s'indentifier auprès du service</summary>
        private AuthenticToken token;

        private const string UrlAutorisationRecupererFichierSpfReal = "rest/sdgfip/isTopadRefreshNeeded";
        private const string UrlEnvoyerFichierSpf = "rest/sdgfip/topadRefresh";

        public SpfService(AuthenticToken pToken)
        {
            this.token = pToken;
        }

        #region implémentation de IDGFIPService

        /// <summary>autoriser la récupération du fichier donnée par la DGFIP</summary>
        /// <returns>vrai ou faux</returns>
        public bool AutoriserRecupererFichier()
        {
            
            log.Info("AutoriserRecupererFichier");
            IRestResponse response;
            try
            {
                RestClient client = new RestClient(token.RestUrl);
                if (Asp.ModTools.UtiliseProxyLocal())
                    client.Proxy = new WebProxy("http://127.0.0.1:80", true);

                var request = new RestRequest(UrlAutorisationRecupererFichierSpfReal, Method.GET);
                request.AddHeader("X-Auth-Token", token.TokenId);
                response = client.Execute(request);
                // The switch on the numeric status only picks a log line; the result depends on
                // the body alone.
                switch (((int)response.StatusCode).ToString())
                {
                    case "200": log.Info("Retour [OK]"); break;
                    case "201": log.Info("Retour CREATE [OK]"); break;
                    case "300": log.Info("Retour RESSOURCE DEMENAGEE [NOK]"); break;
                    case "400": log.Info("Retour BAD REQUEST [NOK]"); break;
                    case "401": log.Info("Retour UNAUTHORISED [NOK]"); break;
                    case "404": log.Info("Retour NOT FOUND [NOK]"); break;
                    case "500": log.Info("Retour INTERNE ERREUR SERVER [NOK]"); break;
                    default: log.Info("Retour [" + response.StatusCode.ToString() + "]"); break;
                }
            }
            catch (Exception pexp)
            {
                log.Error("ERREUR AutoriserRecupererFichier", pexp);
                // The original exception is not kept as InnerException; only the text of its
                // message and stack trace reaches the caller.
                throw new Exception(pexp.Message + " " + pexp.StackTrace);
            }
            

            // Only a body exactly equal to true returns true, whatever the status; a null body
            // counts as empty, and True, a quoted "true", or true followed by a newline all give
            // false.
            if ((response.Content ?? "") == "true") return true;
            else return false;
        }
		
		/// <summary>
		/// renvoyer le fichier récupéré après de la DGFIP
		/// </summary>
		/// <returns>true une fois l'envoi effectué</returns>
        public bool EnvoyerFichier(string pFichier)
        {
            log.Info("EnvoyerFichierSpf");
            try
            {
                string monFichierPour_spfs;
                // A null path sends an empty body instead of failing.
                if (pFichier != null)
                {
                    // FileShare.ReadWrite lets the file be read while another process still has it
                    // open for writing.
                    using (Stream origine = File.Open(pFichier, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    using (StreamReader origineR = new StreamReader(origine, Encoding.GetEncoding(1252)))
                    {
                        monFichierPour_spfs = origineR.ReadToEnd();
                    }
                }
                else
                {
                    monFichierPour_spfs = "";
                }

                RestClient client = new RestClient(token.RestUrl);
                if (Asp.ModTools.UtiliseProxyLocal())
                    client.Proxy = new WebProxy("http://127.0.0.1:80", true);

                var request = new RestRequest(UrlEnvoyerFichierSpf, Method.POST);
                request.AddHeader("X-Auth-Token", token.TokenId);
                // The decoded text becomes the whole request body, sent with content type
                // application/xml.
                request.AddParameter("application/xml", monFichierPour_spfs, ParameterType.RequestBody);
                IRestResponse response = client.Execute(request);
                // The status is logged. A status outside 2xx, or the 0 that RestSharp reports for
                // a network failure, returns false; other failures surface as an exception.
                log.Info("Retour [" + response.StatusCode.ToString() + "]");
                if (!response.IsSuccessful) return false;
            }
            catch (Exception pexp)
            {
                log.Error("ERREUR EnvoyerFichier", pexp);
                throw new Exception(pexp.Message + " " + pexp.StackTrace);
            }
            return true;
        }
        #endregion
        #region Logging

        private static ILog log = LogManager.GetLogger(typeof(SpfService));
        #endregion
    }
}
