/*
 * Searches notarial deed types through the REST service. Each call builds a fresh RestClient from
 * the token's base URL. It posts the filter, serialized by Newtonsoft, as the JSON body with the
 * X-Auth-Token header, and lets RestSharp deserialize the reply into a list. GetAllNature is
 * FindNature with a default-constructed filter. Any status other than 200 is logged and raised as
 * an exception, and every failure is logged again before it is rethrown.
 */
using RestSharp;
using Common.Logging;
using System;
using System.Collections.Generic;
using Authentic.Portail.Services;
using Authentic.Portail.Data;
using Newtonsoft.Json;

namespace Authentic.Portail.Services.Rest
{
    /// <summary>
    /// Service de gestion des tables de Références
    /// </summary>
    public class NatureService : INatureService
    {
        /// <summary>
        /// Log d'erreur
        /// </summary> 
        private static ILog log = LogManager.GetLogger(typeof(NatureService));
		private AuthenticToken token;

        #region Constants

		/// <summary>
		/// Relative path, resolved against token.RestUrl, for the deed-type search.
		/// </summary>
		private const string UrlFindNature = "rest/nature/find";
        #endregion

        /// <summary>
        /// Constructeur.
        /// </summary>
        public NatureService(AuthenticToken pToken)
        {
            token = pToken;
        }

        /// <summary>
        /// Chargement de toutes les natures d'acte
        /// </summary>
        /// <returns>renvoi la liste des natures d'actes</returns>
        public List<Portail.Data.Nature> GetAllNature()
        {
            log.Info("GetAllNature");

            // Sends a freshly constructed NatureFilter, so the result is whatever the service
            // returns for a filter holding only default values.
            return FindNature(new Portail.Data.NatureFilter());
        }

        /// <summary>
        /// Chargement de tous les natures d'actes au filtre
        /// </summary>
        /// <returns>renvoi la liste des natures d'actes filtrée</returns>
        public List<Portail.Data.Nature> FindNature(Portail.Data.NatureFilter filtre)
        {
            log.Info("FindNature");

            try
            {
                // A new client per call means no connection settings or proxy choice carry over
                // between calls.
                var client = new RestClient(token.RestUrl);
                // permet d'utiliser fidder
                if (Asp.ModTools.UtiliseProxyLocal())
                    client.Proxy = new System.Net.WebProxy("http://127.0.0.1:80", true);

                RestRequest restRequest = new RestRequest(UrlFindNature, Method.POST);
				restRequest.AddHeader( "X-Auth-Token", token.TokenId );
                restRequest.AddHeader("Content-type", "application/json");
                restRequest.AddHeader("Accept", "application/json");
                // For a request-body parameter, RestSharp uses the parameter name as the body's
                // content type. The filter is serialized here by Newtonsoft, not by RestSharp's
                // own serializer.
                restRequest.AddParameter("application/json; charset=utf-8", JsonConvert.SerializeObject(filtre), ParameterType.RequestBody);

                var result = client.Execute<List<Portail.Data.Nature>>(restRequest);

                // RestSharp does not throw on transport failures but reports status 0. That case,
                // and every non-200 reply, lands here, and the content is logged before the
                // exception is raised.
                if (result.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    log.Error("Erreur d'accès au service (" + result.StatusCode.ToString() + ") : " + result.Content);
                    throw new Exception("Erreur d'accès au service FindNature(" + result.StatusCode.ToString() + ")");
                }

                return result.Data;
            }
            catch (Exception ex)
            {
                log.Error("Erreur FindNature : " + ex.Message, ex);
                throw ex;
            }
        }
    }
}
