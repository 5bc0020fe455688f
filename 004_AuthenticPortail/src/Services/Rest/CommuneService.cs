/*
 * Asks the portal whether the municipal reference file needs refreshing, and uploads that file.
 * Both calls authenticate with the token's X-Auth-Token header against the token's own base URL,
 * optionally through a local proxy. The check returns a boolean taken from the response body
 * alone. The upload reads a local file as text and posts it as XML. Errors from either call are
 * wrapped in a new exception whose message includes the original stack trace as text.
 */
using Asp;
using Authentic.Notariat;
using Authentic.Portail;
using Authentic.Portail.Services.Rest;
using System;
using RestSharp;
using Common.Logging;
using System.Net;
using System.IO;
using Microsoft.VisualBasic;
using Authentic.Utile;

namespace Authentic.Portail.Services.Rest
{
    public class CommuneService : IDGFIPService
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(CommuneService));

        /// <summary>
        /// Supplies both the base URL and the X-Auth-Token value for every request in this class.
        /// </summary>
        private AuthenticToken token;

        private const string UrlAutorisationRecupererFichierCommuneReal = "rest/commune/isTopadRefreshNeeded";
        

        public CommuneService(AuthenticToken pToken)
        {
            token = pToken; 
        }

        public bool AutoriserRecupererFichier()
        {
            log.Info("AutoriserRecupererFichier");
            IRestResponse response ;
            try
            {
                RestSharp.RestClient client = new RestSharp.RestClient(token.RestUrl);
                if (ModTools.UtiliseProxyLocal()) client.Proxy = new WebProxy("http://127.0.0.1:80", true);

                RestRequest request = new RestRequest(UrlAutorisationRecupererFichierCommuneReal, Method.GET);
                request.AddHeader("X-Auth-Token", token.TokenId);
                response = client.Execute(request);
                // The status code is turned into a string only to pick a log message; the switch
                // does not affect the result, which the response body alone decides below.
                switch (((int)response.StatusCode).ToString())
                {
                    case "200":  // Renvoi texte 
                        log.Info("Retour [OK]");
                        break;
                    case "201":  // Créé                                               
                        log.Info("Retour CREATE [OK]");
                        break;
                    case "300":  // Ressource déménagée            
                        log.Info("Retour RESSOURCE DEMENAGEE [NOK]");
                        break;
                    case "400":  // Remplissage incorrecte des paramétres
                        log.Info("Retour BAD REQUEST [NOK]");
                        break;
                    case "401":  // Non autorisé, à tenter de s'authentifier
                        log.Info("Retour UNAUTHORISED [NOK]");
                        break;
                    case "404":   // Page non trouvé
                        log.Info("Retour NOT FOUND [NOK]");
                        break;
                    case "500": // Erreur interne
                        log.Info("Retour INTERNE ERREUR SERVER [NOK]");
                        break;
                    default:
                        log.Info("Retour [" + response.StatusCode.ToString() + "]");
                        break;
                } // switch (response.StatusCode)
            }
            catch (Exception ex) 
            {
                log.Error("ERREUR AutoriserRecupererFichier", ex);
                // The original exception is not attached as an inner exception; its message and
                // stack trace are carried as text in the new message, and its type is not kept.
                throw new Exception(ex.Message + " " + ex.StackTrace);
            } // try catch

            // Only a body exactly equal to "true" returns true. Bodies such as "True" or " true",
            // an empty body, or a null body all return false, so an error status whose body
            // differs from that text also gives false.
            if ((response.Content??"") == "true")
                return true;
            else
                return false;

        } // AutoriserRecupererFichier 

        private const string UrlEnvoyerFichierCommune = "rest/commune/topadRefresh";

        public bool EnvoyerFichier(string pFichier)
        {
            log.Info("EnvoyerFichier");
            try
            {
                string aFichier;
                // A null path still sends the request, with an empty body.
                if (pFichier == null)
                {
                    aFichier = "";
                }
                else
                {
                    // FileShare.ReadWrite lets the file be opened even while another process holds
                    // it open for writing. The text is decoded with Windows code page 1252 before
                    // being posted. A missing file throws here, and the catch below wraps that
                    // exception.
                    var aStream = System.IO.File.Open(pFichier, FileMode.Open,FileAccess.Read,FileShare.ReadWrite);
                    var aReader = new System.IO.StreamReader(aStream, System.Text.Encoding.GetEncoding(1252));
                    aFichier = aReader.ReadToEnd();
                    aReader.Close();
                    aStream.Close();
                }
                RestSharp.RestClient client = new RestSharp.RestClient(token.RestUrl);
                if (ModTools.UtiliseProxyLocal()) client.Proxy = new WebProxy("http://127.0.0.1:80", true);

                RestRequest request = new RestRequest(UrlEnvoyerFichierCommune, Method.POST);
                request.AddHeader("X-Auth-Token", token.TokenId);
                request.AddParameter("application/xml", aFichier, ParameterType.RequestBody);
                IRestResponse response = client.Execute(request);

                // The status is logged. A status outside 2xx, or the 0 that RestSharp reports for
                // a network failure, returns false; other failures surface as an exception.
                log.Info("Retour [" + response.StatusCode.ToString() + "]"); 
                if (!response.IsSuccessful) return false;
            }
            catch (Exception ex) 
            {
                log.Error("ERREUR EnvoyerFichier", ex);
                throw new Exception(ex.Message + " " + ex.StackTrace);
            } // try catch

            return true;

        } // EnvoyerFichier
    }
}
