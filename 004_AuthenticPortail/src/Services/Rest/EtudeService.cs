/*
 * Reads the office's portal constants from the etude endpoint, authenticated with the token's
 * X-Auth-Token header and optionally sent through a local proxy. Any failure is logged and becomes
 * a null result rather than an exception.
 */
using Authentic.Portail.Data;
using Common.Logging;
using RestSharp;
using System;
using System.Net;

namespace Authentic.Portail.Services.Rest
{
    public class EtudeService : IEtudeService
    {

        private AuthenticToken token;
        private static readonly ILog log = LogManager.GetLogger(typeof(EtudeService));
        private const string UrlReadConstantes = "rest/etude";

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="pToken"></param>
        public EtudeService(AuthenticToken pToken)
        {
            token = pToken;
        }

        /// <summary>
        /// Methode call /etude
        /// Permet de récupérer les constantes portail
        /// </summary>
        /// <returns></returns>
        public ConstantesPortail ReadConstantes()
        {
            log.Info("ReadConstantes");
            try
            {
                var client = new RestSharp.RestClient(token.RestUrl);
                if (Asp.ModTools.UtiliseProxyLocal() == true)
                    client.Proxy = new WebProxy("http://127.0.0.1:80", true);

                var request = new RestSharp.RestRequest(UrlReadConstantes, RestSharp.Method.GET);
                request.AddHeader("X-Auth-Token", token.TokenId);
                
                // RestSharp deserializes the JSON body into ConstantesPortail; the status check
                // below decides whether that result is returned.
                var response = client.Execute<ConstantesPortail>(request);

                // The exception thrown on a non-OK status is caught just below, so callers get
                // null for both a bad status and a transport error and must check for null.
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    log.Error("Erreur d'accès au service (" + response.StatusCode.ToString() + ") : " + response.Content);
                    throw new Exception("Erreur d'accès au service ReadConstantes(" + response.StatusCode.ToString() + ")");
                }

                return response.Data;

            }
            catch (Exception ex)
            {
                log.Error("Erreur ReadConstantes : " + ex.Message, ex);
            }
            return null;
        }
    }
}
