/*
 * Talks to the property-price part of the REST service. ReadInfosDossierPerval posts a JSON array
 * of ids and receives a dictionary of combined dossier records. DossierManager turns these records
 * into domain objects. EnvoiDepotPerval confirms a submission by posting multipart form fields.
 * Both calls create their own RestClient from the token and send X-Auth-Token. They optionally
 * route through a local proxy. Any status other than 200 becomes an exception, which is logged
 * again and rethrown to the caller.
 */
using RestSharp;
using Common.Logging;
using System;
using System.Collections.Generic;

using Authentic.Portail.Services;
using Authentic.Portail.Data;
using Newtonsoft.Json;
using Microsoft.VisualBasic.CompilerServices;

using System.Net;

namespace Authentic.Portail.Services.Rest
{
    /// <summary>
    /// Classe permettant de se connecter au service Authentic Perval et rapatrier les informations
    /// </summary>
    public class PervalService : IPervalService
    {
        /// <summary>
        /// Log d'erreur
        /// </summary>
        private static ILog log = LogManager.GetLogger(typeof(PervalService));
		private AuthenticToken token;

        #region Constants

		/// <summary>
		/// Both paths are relative to token.RestUrl.
		/// </summary>
		private const string UrlReadInfosDossierPerval = "rest/pervalProduit/readInfosDossierPerval";
		private const string UrlEnvoiDepotPerval = "rest/pervalProduit/envoiPerval";

        #endregion

        /// <summary>
        /// Constructeur
        /// </summary>
        public PervalService(AuthenticToken pToken)
        {
            token = pToken;
        }

		/// <summary>
		/// Rafracichit les info dossierDepot
		/// </summary>
		public Dictionary<string, DossierActePervalPortail> ReadInfosDossierPerval(List<int> pListeIdDepot)
            {
            log.Info("ReadInfosDossierPerval");

            try
                {
                var client = new RestClient(token.RestUrl);
                // permet d'utiliser fidder
                if (Asp.ModTools.UtiliseProxyLocal())
                    client.Proxy = new System.Net.WebProxy("http://127.0.0.1:80", true);

                // send a post request with a body
                var json = JsonConvert.SerializeObject(pListeIdDepot);
                // The logged text is exactly the request body; ids 12 and 15 give [12,15].
                log.Info(" Params : " + json);

                RestRequest restRequest = new RestRequest(UrlReadInfosDossierPerval, Method.POST);
				restRequest.AddHeader("X-Auth-Token", token.TokenId);
				// The parameter name sets the body's content type, so the id array goes out as raw
				// JSON and not as a form field.
				restRequest.AddParameter("application/json; charset=utf-8", json, ParameterType.RequestBody);

                // RestSharp deserializes the reply into the dictionary. DossierManager passes each
                // key on as the record's identifier.
                var result = client.Execute<Dictionary<string, DossierActePervalPortail>>(restRequest);

                // A transport failure gives status 0 rather than an exception, so it also takes
                // this branch and is raised as an error.
                if (result.StatusCode != System.Net.HttpStatusCode.OK)
                    {
                    log.Error("Erreur d'accès au service (" + result.StatusCode.ToString() + ") : " + result.Content);
                    throw new Exception("Erreur d'accès au service ReadInfosDossierDepots(" + result.StatusCode.ToString() + ")");
                    }

                return result.Data;
                }
            catch (Exception ex)
                {
                log.Error("Erreur ReadInfosDossierDepots : " + ex.Message, ex);
                throw ex;
                }
            }

		/// <summary>
		/// Methode permettant de confirmer l'envoi d'un depot
		/// </summary>
		public void EnvoiDepotPerval(string pIdDepot, string pIdMessage, string pIdConversation, DateTime pDateEnvoi, string pMessageErreur = "")
			{
			log.Info("EnvoiDepotPerval");

			try
				{
				var client = new RestClient(token.RestUrl);
                // permet d'utiliser fidder
                if (Asp.ModTools.UtiliseProxyLocal())
                    client.Proxy = new System.Net.WebProxy("http://127.0.0.1:80", true);

                RestRequest restRequest = new RestRequest(UrlEnvoiDepotPerval, Method.POST);
				// Forces a multipart body even though only simple values are added, so each value
				// travels as its own form part.
				restRequest.AlwaysMultipartFormData = true;
				restRequest.AddHeader("X-Auth-Token", token.TokenId);
				restRequest.AddHeader("Content-Type", "multipart/form-data");
				restRequest.AddParameter("produitId", pIdDepot);
				restRequest.AddParameter("idMessage", pIdMessage);
				restRequest.AddParameter("idConversation", pIdConversation);
				// The DateTime is handed to RestSharp as an object and goes out in the text form
				// RestSharp gives it.
				restRequest.AddParameter("dateEnvoi", pDateEnvoi);
				restRequest.AddParameter("messageErreur", pMessageErreur);

				var result = client.Execute(restRequest);

				// The reply body is only logged, never returned. The caller learns of success only
				// because no exception is thrown.
				if (result.StatusCode != System.Net.HttpStatusCode.OK)
                    {
					log.Error("Erreur d'accès au service (" + result.StatusCode.ToString() + ") : " + result.Content);
					throw new Exception("Erreur d'accès au service EnvoiDepot (" + result.StatusCode.ToString() + ")");
					}
				}
			catch (Exception ex)
				{
				log.Error("Erreur EnvoiDepotPerval : " + ex.Message, ex);
				throw ex;
				}
			}
		}
	}
