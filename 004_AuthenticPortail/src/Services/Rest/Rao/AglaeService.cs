/*
 * Gets, uploads and deletes style sheets on the portal. The shared one lives at rest/raoAglae/ and
 * each notary's at rest/raoAglae/{notaireId}. Every call builds its own client with the optional
 * loopback proxy and the X-Auth-Token header. There is no try/catch here. The getters treat 404 as
 * "no sheet" and throw on other bad statuses. Put and delete only report whether the status was
 * exactly 200.
 */
using Asp;
using Authentic.Portail.Services.Rao;
using Authentic.Utile;
using Common.Logging;
using System;
using System.IO;
using System.Net;
using RestSharp;

namespace Authentic.Portail.Services.Rest.Rao
{
    public class AglaeService : IAglaeService
    {
        private const string UrlGetStyleSheetEtude = "rest/raoAglae/";
        private const string PARAM_NOTAIREID = "notaireId";
        private const string UrlGetStyleSheetNotaire = "rest/raoAglae/{notaireId}";

        private AuthenticToken token;

        public AglaeService(AuthenticToken pToken)
        {
            this.token = pToken;
        }

        /// <summary>
        /// Returns the live response stream on 200, null on 404 and throws on anything else. The
        /// caller owns the returned stream.
        /// </summary>
        public Stream GetStyleSheet()
        {
            log.Info("GetStyleSheet");

            var restClient = new RestSharp.RestClient( token.RestUrl );
            if (ModTools.UtiliseProxyLocal())
            {
                restClient.Proxy = new WebProxy("http://127.0.0.1:80", true);
            }
            var request = new RestRequest( UrlGetStyleSheetEtude, Method.GET);
            request.AlwaysMultipartFormData = true;
            request.AddHeader("X-Auth-Token", token.TokenId);

            var hrStream = restClient.ExecuteGetResponseStream(request);
            if (hrStream.StatusCode == HttpStatusCode.OK)
            {
                return hrStream.ResponseStream;
            }
            else if (hrStream.StatusCode == HttpStatusCode.NotFound)
            {
                return null;
            }
            else
            {
                log.Error("Erreur d'accès au service (" + hrStream.StatusCode + ") : " + hrStream.StatusDescription);
                throw new Exception("Erreur d'accès au service ActeRepertoire(" + hrStream.StatusCode + ")");
            }

        }

        /// <summary>
        /// The copy runs inside Execute through the writer callback, so xmlContent must stay open
        /// until Execute returns. The declared size is xmlContent.Length, so the stream must
        /// support Length and be positioned at its start. The method returns true only on 200.
        /// </summary>
        public bool PutStyleSheet( Stream xmlContent)
        {
            log.Info("PutStyleSheet");

            var restClient = new RestSharp.RestClient( token.RestUrl );
            if (ModTools.UtiliseProxyLocal())
            {
                restClient.Proxy = new WebProxy("http://127.0.0.1:80", true);
            }
            var request = new RestRequest( UrlGetStyleSheetEtude, Method.POST);
            request.AlwaysMultipartFormData = true;
            request.AddHeader("X-Auth-Token", token.TokenId);
            // Copies in chunks of up to 1024 bytes until Read returns 0. The part is sent with an
            // empty file name.
            request.AddFile("file", (stream) => { 
                int cBuffer = 1024;
                byte[] buffer = new byte[cBuffer + 1];
                int octetsLus = xmlContent.Read(buffer,0,cBuffer);
                while( octetsLus > 0)
                {
                    stream.Write(buffer, 0, octetsLus);
                    octetsLus = xmlContent.Read(buffer,0,cBuffer);
                }
            }, "", xmlContent.Length);

            var response = restClient.Execute(request); 
            return (response.StatusCode == HttpStatusCode.OK);

        }

        /// <summary>
        /// Returns true only on 200, so for example a 204 reply gives false.
        /// </summary>
        public bool DeleteStyleSheet()
        {
            log.Info("DeleteStyleSheet");

            var restClient = new RestSharp.RestClient( token.RestUrl );
            if (ModTools.UtiliseProxyLocal())
            {
                restClient.Proxy = new WebProxy("http://127.0.0.1:80", true);
            }
            var request = new RestRequest( UrlGetStyleSheetEtude, Method.DELETE);
            request.AlwaysMultipartFormData = true;
            request.AddHeader("X-Auth-Token", token.TokenId);
            
            var response = restClient.Execute(request); 
            return (response.StatusCode == HttpStatusCode.OK);
        }

        /// <summary>
        /// Puts idNotaire in the path, so 7 requests rest/raoAglae/7. On 200 the file content comes
        /// from DownloadData, which sends the request again. On 404 it returns false and leaves the
        /// file untouched; any other status throws.
        /// </summary>
        public bool GetStyleSheet(long idNotaire, FileInfo fichierXml)
        {
            log.Info("GetStyleSheet");

            var restClient = new RestSharp.RestClient( token.RestUrl );
            if (ModTools.UtiliseProxyLocal())
            {
                restClient.Proxy = new WebProxy("http://127.0.0.1:80", true);
            }
            var request = new RestRequest( UrlGetStyleSheetNotaire, Method.GET);
            request.AlwaysMultipartFormData = true;
            request.AddHeader("X-Auth-Token", token.TokenId);
            request.AddUrlSegment(PARAM_NOTAIREID, idNotaire); 
            
            var response = restClient.Execute(request);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                fichierXml.SetContent(restClient.DownloadData(request)); 
                return true;
            }
            else if (response.StatusCode == HttpStatusCode.NotFound)
            {
                return false;
            }
            else
            {
                log.Error("Erreur d'accès au service (" + response.StatusCode + ") : " + response.Content);
                throw new Exception("Erreur d'accès au service ActeRepertoire(" + response.StatusCode + ")");
            }
        }

        /// <summary>
        /// Uploads the file at fichierXml.FullName for one notary and returns false on any non-200
        /// status instead of throwing.
        /// </summary>
        public bool PutStyleSheet(long idNotaire, FileInfo fichierXml)
        {
            log.Info("PutStyleSheet");

            var restClient = new RestSharp.RestClient( token.RestUrl );
            if (ModTools.UtiliseProxyLocal())
            {
                restClient.Proxy = new WebProxy("http://127.0.0.1:80", true);
            }
            var request = new RestRequest( UrlGetStyleSheetNotaire, Method.POST);
            request.AlwaysMultipartFormData = true;
            request.AddHeader("X-Auth-Token", token.TokenId);
            request.AddUrlSegment(PARAM_NOTAIREID, idNotaire);
            request.AddFile("file", fichierXml.FullName);

            var response = restClient.Execute(request); 
            return (response.StatusCode == HttpStatusCode.OK);
        }

        /// <summary>
        /// Deletes one notary's sheet; the result is true only on 200.
        /// </summary>
        public bool DeleteStyleSheet(long idNotaire)
        {
            log.Info("DeleteStyleSheet");

            var restClient = new RestSharp.RestClient( token.RestUrl );
            if (ModTools.UtiliseProxyLocal())
            {
                restClient.Proxy = new WebProxy("http://127.0.0.1:80", true);
            }
            var request = new RestRequest( UrlGetStyleSheetNotaire, Method.DELETE);
            request.AlwaysMultipartFormData = true;
            request.AddHeader("X-Auth-Token", token.TokenId);
            request.AddUrlSegment(PARAM_NOTAIREID, idNotaire);

            var response = restClient.Execute(request); 
            return (response.StatusCode == HttpStatusCode.OK);
        }

        private static ILog log = LogManager.GetLogger(typeof(AglaeService));
    }


}
