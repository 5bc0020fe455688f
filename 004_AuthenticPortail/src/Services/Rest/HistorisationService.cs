/*
 * Reads and writes an act's version number through the HistoServlet endpoint on the ASP server's
 * BaseServerUrl, with no auth header. Both calls swallow errors. Any non-200 status or exception
 * is logged, and an empty GetVersionReponse is returned. Callers therefore can't tell a failure
 * from an empty answer.
 */
using System;
using System.Diagnostics;
using System.Net;
using Authentic.Notariat.Fichier;
using Authentic.Portail.Data;
using Asp;
using Authentic.Utile;
using Common.Logging;
using RestSharp;

namespace Authentic.Portail.Services.Rest
{
    public class HistorisationService : IHistorisationService
    {
        private const string URL_TEMPLATE = "HistoServlet/";

        /// <summary>
        /// _Asp is read on every call, so a BaseServerUrl changed after construction is used by
        /// later calls.
        /// </summary>
        public HistorisationService(AccesAsp asp)
        {
            this._Asp = asp;
        }
        protected AccesAsp _Asp { get; set; }

        /// <summary>
        /// The enum value's name, from ToString, becomes the acte parameter, so this is the same
        /// request as GetNumVersionActe with that name.
        /// </summary>
        public GetVersionReponse GetNumVersion(E_HISTO_VERSION typeVersion)
        {
            log.Info("GetNumVersion");

            return GetNumVersionActe(typeVersion.ToString());
        }

        public GetVersionReponse GetNumVersionActe(string idActe)
        {
            log.Info("GetNumVersionActe");

            try
            {
                var restClient = new RestSharp.RestClient(_Asp.BaseServerUrl);
                if (ModTools.UtiliseProxyLocal())
                {
                    restClient.Proxy = new WebProxy("http://127.0.0.1:80", true);
                }

                var request = new RestRequest(URL_TEMPLATE, Method.GET);
                // On a GET, RestSharp puts this in the query string, giving
                // HistoServlet/?acte=<idActe>.
                request.AddParameter("acte", idActe);

                var response = restClient.Execute<GetVersionReponse>(request);
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    return response.Data;
                }
            }
            catch (Exception ex)
            {
                log.Error("Erreur GetNumVersionActe : " + ex.Message);
                log.Error(ex.StackTrace);
            }

            // Fallback for both non-200 statuses and caught exceptions.
            return new GetVersionReponse();
        }

        public GetVersionReponse SetNumVersionActe(string idActe, string version)
        {
            log.Info("SetNumVersionActe");

            try
            {
                var restClient = new RestSharp.RestClient(_Asp.BaseServerUrl);
                if (ModTools.UtiliseProxyLocal())
                {
                    restClient.Proxy = new WebProxy("http://127.0.0.1:80", true);
                }

                // On a POST, acte and version go as a form-encoded body instead of the query
                // string.
                var request = new RestRequest(URL_TEMPLATE, Method.POST);
                request.AddParameter("acte", idActe);
                request.AddParameter("version", version);

                var response = restClient.Execute<GetVersionReponse>(request);
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    return response.Data;
                }
            }
            catch (Exception ex)
            {
                log.Error("Erreur SetNumVersionActe : " + ex.Message);
                log.Error(ex.StackTrace);
            }

            return new GetVersionReponse();
        }

        private static ILog log = LogManager.GetLogger(typeof(HistorisationService));
    }
}
