/*
 * Wraps the portal's deed-filing, timestamp and registration-slip REST endpoints. Each public
 * method builds a new RestClient on the token's RestUrl and sends the token id in the X-Auth-Token
 * header. When ModTools.UtiliseProxyLocal() is true, it routes the request through a proxy on the
 * local machine. The only shared state is the AuthenticToken passed to the constructor, and
 * nothing is cached between calls. Most methods log the failing status and body, then throw. The
 * two stream getters instead log and return null on a non-200 status.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using Common.Logging;
using Asp;
using Authentic.Notariat.Teleacte;
using Authentic.Portail.Data;
using Authentic.Utile;
using Newtonsoft.Json;
using RestSharp;

namespace Authentic.Portail.Services.Rest
{
    public class TeleacteService : ITeleacteService
    {
        /// <summary>
        /// Read on every call for RestUrl and TokenId. It is set only in the constructor, so a
        /// renewed token needs a new service instance.
        /// </summary>
        AuthenticToken token;
        /// <summary>
        /// Relative paths; RestSharp joins each one to token.RestUrl when the request runs.
        /// </summary>
        private const string UrlReadInfosDossierDepots = "rest/teleacte/depot/readInfosDossierDepots";
        private const string UrlSignatureDepot= "rest/teleacte/depot/file/signatureDepot";
        private const string UrlTraiterRetours = "rest/teleacte/retours/traiterRetours";
        private const string UrlEnvoiDepot = "rest/teleacte/depot/envoiDepot";
        private const string UrlHorodatageDemandeFaite = "rest/sdgfip/horodatageDemandeFaite";
        private const string UrlAnnuleHorodatageDemandeFaite = "rest/sdgfip/annuleHorodatageDemandeFaite";
        private const string UrlMiseAJourFusion = "rest/sdgfip/miseAJourFusion";
        /// <summary>
        /// Used both as a form field name (SignatureDepot, EnvoiDepot) and as the URL segment name.
        /// It must stay equal to the {depotId} placeholder in the two flux URLs below.
        /// </summary>
        private const string PARAM_DEPOTID = "depotId";

        /// <summary>
        /// AddUrlSegment fills the placeholder, so idDepot "42" requests
        /// rest/teleacte/depot/fluxNonSigne/42.
        /// </summary>
        private const string UrlGetFluxDepot = "rest/teleacte/depot/fluxNonSigne/{depotId}";
        private const string UrlGetFluxDepotSigne = "rest/teleacte/depot/fluxSigne/{depotId}";

        /// <summary>
        /// Must stay equal to the {produit_id} placeholder in both slip URLs.
        /// </summary>
        private const string PARAM_PRODUITID = "produit_id";
        private const string UrlGetBordereauInscriptionNonSigne = "rest/produitPlanete/bordereauInscriptionNonSigne/{produit_id}";
        private const string UrlPutBordereauInscriptionSigne = "rest/produitPlanete/bordereauInscriptionSigne/{produit_id}";

        /// <summary>
        /// The token is not checked. A null token makes the first call fail with a
        /// NullReferenceException, which that method's catch block logs and rethrows.
        /// </summary>
        public TeleacteService( AuthenticToken pToken )
        {
            this.token = pToken;
        }

        /// <summary>
        /// Posts the filing ids as a JSON array and returns the body deserialized into a dictionary
        /// keyed by string. On any non-200 status it throws.
        /// </summary>
        public Dictionary<string, DossierActeDepotPortail>
            ReadInfosDossierDepots(List<int> pListeIdDepot)
        {
            log.Info("ReadInfosDossierDepots");
            try
            {
                var restClient = new RestClient( token.RestUrl );
                if ( ModTools.UtiliseProxyLocal())
                {
                    restClient.Proxy = new WebProxy("http://127.0.0.1:80", true);
                }
                // For ids 12 and 15 this gives "[12,15]", which is both logged and sent as the raw
                // body.
                string listeDepotId = JsonConvert.SerializeObject(pListeIdDepot);
                log.Info(" Params : " + listeDepotId );

                var request = new RestRequest(UrlReadInfosDossierDepots, Method.POST);
                request.AddHeader("X-Auth-Token", token.TokenId);
                // With ParameterType.RequestBody, the parameter name is used as the content type
                // and the value becomes the whole body.
                request.AddParameter("application/json; charset=utf-8", listeDepotId, ParameterType.RequestBody);

                var response = restClient.Execute<Dictionary<string, DossierActeDepotPortail>>(request);
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    log.Error("Erreur d'accès au service (" + response.StatusCode + ") : " + response.Content);
                    throw new Exception("Erreur d'accès au service ReadInfosDossierDepots(" + response.StatusCode + ")");
                }
                return response.Data;
            }
            catch (Exception ex)
            {
                log.Error("Erreur ReadInfosDossierDepots : " + ex.Message, ex);
                // This catch also receives the exception thrown just above for a bad status. That
                // failure is therefore logged twice: once with the response body, once with the
                // message.
                throw ex;
            }
        }

        /// <summary>
        /// Uploads the filing file as a multipart form with depotId and phraseSignature fields. The
        /// file at pFichierDepot.FullName must exist and be readable when the request runs. Any
        /// status other than 200 throws.
        /// </summary>
        public void SignatureDepot(string pIdDepot, string pLibSignature, FileInfo pFichierDepot)
        {
            log.Info("SignatureDepot");
            try
            {
                var restClient = new RestSharp.RestClient(token.RestUrl);
                if (ModTools.UtiliseProxyLocal())
                {
                    restClient.Proxy = new WebProxy("http://127.0.0.1:80", true);
                }

                var request = new RestRequest(UrlSignatureDepot, Method.POST);
                // Forces a multipart body, so the plain parameters travel as form parts next to
                // the file instead of being URL-encoded.
                request.AlwaysMultipartFormData = true;
                request.AddHeader("X-Auth-Token", token.TokenId);
                request.AddHeader("Content-Type", "multipart/form-data");
                request.AddFile("file", pFichierDepot.FullName);
                request.AddParameter(PARAM_DEPOTID, pIdDepot);
                request.AddParameter("phraseSignature", pLibSignature);

                var response = restClient.Execute(request);
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    log.Error("Erreur d'accès au service (" + response.StatusCode + ") : " + response.Content);
                    throw new Exception("Erreur d'accès au service SignatureDepot(" + response.StatusCode + ")");
                }

            }
            catch (Exception ex)
            {
                log.Error("Erreur SignatureDepot : " + ex.Message, ex);
                throw ex;
            }
        }

        /// <summary>
        /// Sends an empty POST asking the portal to process returns. The outcome is known only
        /// through the status, and anything but 200 throws.
        /// </summary>
        public void TraiterRetours()
        {
            log.Info("TraiterRetours");
            try
            {
                var restClient = new RestSharp.RestClient(token.RestUrl);
                if (ModTools.UtiliseProxyLocal())
                {
                    restClient.Proxy = new WebProxy("http://127.0.0.1:80", true);
                }
                
                var request = new RestRequest(UrlTraiterRetours, Method.POST);
                request.AddHeader("X-Auth-Token", token.TokenId);
                request.AddHeader("Content-Type", "application/json");

                var response = restClient.Execute(request);
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    log.Error("Erreur d'accès au service (" + response.StatusCode + ") : " + response.Content);
                    throw new Exception("Erreur d'accès au service TraiterRetours(" + response.StatusCode + ")");
                }
            }
            catch (Exception ex)
            {
                log.Error("Erreur TraiterRetours : " + ex.Message, ex);
                throw ex;
            }
        }

        /// <summary>
        /// Sends the filing with its signature phrase, pIdPlanete as idMessage and an error
        /// message. Every field is always sent, even when pMessageErreur keeps its empty default.
        /// </summary>
        public void
            EnvoiDepot(string pIdDepot, string pLibSignature, FileInfo pFichierDepot, string pIdPlanete, string pMessageErreur = "")
        {
            log.Info("EnvoiDepot");
            try
            {
                var restClient = new RestSharp.RestClient( token.RestUrl );
                if (ModTools.UtiliseProxyLocal())
                {
                    restClient.Proxy = new WebProxy("http://127.0.0.1:80", true );
                }
                var request = new RestRequest( UrlEnvoiDepot, Method.POST);
                request.AlwaysMultipartFormData = true;
                request.AddHeader("X-Auth-Token", token.TokenId);
                request.AddHeader("Content-Type", "multipart/form-data");
                // With a null file, only the form fields are posted, still as multipart.
                if (pFichierDepot != null)
                    request.AddFile("file", pFichierDepot.FullName);
                request.AddParameter(PARAM_DEPOTID, pIdDepot);
                request.AddParameter("idMessage", pIdPlanete);
                request.AddParameter("messageErreur", pMessageErreur);
                request.AddParameter("phraseSignature", pLibSignature);

                var response = restClient.Execute(request);
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    log.Error("Erreur d'accès au service (" + response.StatusCode + ") : " + response.Content);
                    throw new Exception("Erreur d'accès au service EnvoiDepot (" + response.StatusCode + ")");
                }
            }
            catch (Exception ex)
            {
                log.Error("Erreur EnvoiDepot : " + ex.Message, ex);
                throw ex;
            }
        }

        /// <summary>
        /// Posts with no body and returns the body deserialized as a bool when the status is 200.
        /// Any other status throws.
        /// </summary>
        public bool HorodatageDemandeFaite()
        {
            log.Info("HorodatageDemandeFaite");
            try
            {
                var restClient = new RestSharp.RestClient( token.RestUrl );
                if (ModTools.UtiliseProxyLocal())
                {
                    restClient.Proxy = new WebProxy("http://127.0.0.1:80", true);
                }

                var request = new RestRequest(UrlHorodatageDemandeFaite, Method.POST);
                request.AddHeader("X-Auth-Token", token.TokenId);
                
                var response = restClient.Execute<bool>(request);
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    log.Error("Erreur d'accès au service (" + response.StatusCode + ") : " + response.Content);
                    throw new Exception("Erreur d'accès au service HorodatageDemandeFaite(" + response.StatusCode + ")");
                }
                return response.Data;
            }
            catch (Exception ex)
            {
                log.Error("Erreur HorodatageDemandeFaite : " + ex.Message, ex);
                throw ex;
            }
        }

        /// <summary>
        /// Cancels the timestamp request. Unlike the other calls, success here is only 204 No
        /// Content, so a 200 reply throws. The deserialized bool is never read.
        /// </summary>
        public void AnnuleHorodatageDemandeFaite()
        {
            log.Info("AnnuleHorodatageDemandeFaite");
            try
            {
                var restClient = new RestSharp.RestClient( token.RestUrl );
                if (ModTools.UtiliseProxyLocal())
                {
                    restClient.Proxy = new WebProxy("http://127.0.0.1:80", true);
                }

                var request = new RestRequest(UrlAnnuleHorodatageDemandeFaite, Method.POST);
                request.AddHeader("X-Auth-Token", token.TokenId);

                var response = restClient.Execute<bool>(request);
                if (response.StatusCode != HttpStatusCode.NoContent)
                {
                    log.Error("Erreur d'accès au service (" + response.StatusCode + ") : " + response.Content);
                    throw new Exception("Erreur d'accès au service AnnuleHorodatageDemandeFaite(" + response.StatusCode + ")");
                }
            }
            catch (Exception ex)
            {
                log.Error("Erreur AnnuleHorodatageDemandeFaite : " + ex.Message, ex);
                throw ex;
            }
        }

        /// <summary>
        /// pContent is sent unchanged as the JSON body, so the caller must pass already-serialized
        /// JSON. The method returns true after a 200 and never returns false; every failure throws.
        /// </summary>
        public bool MiseAJourFusion(string pContent)
        {
            log.Info("MiseAJourFusion");
            try
            {
                var restClient = new RestSharp.RestClient( token.RestUrl );
                if (ModTools.UtiliseProxyLocal())
                {
                    restClient.Proxy = new WebProxy("http://127.0.0.1:80", true);
                }

                var request = new RestRequest(UrlMiseAJourFusion, Method.POST);
                request.AddHeader("X-Auth-Token", token.TokenId);
                request.AddParameter("application/json; charset=utf-8", pContent, ParameterType.RequestBody);
                var response = restClient.Execute<bool>(request);
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    log.Error("Erreur d'accès au service (" + response.StatusCode + ") : " + response.Content);
                    throw new Exception("Erreur d'accès au service MiseAJourFusion(" + response.StatusCode + ")");
                }
                return true;

            }
            catch (Exception ex)
            {
                log.Error("Erreur MiseAJourFusion : " + ex.Message, ex);
                throw ex;
            }
        }

        /// <summary>
        /// Returns the unsigned filing as the live response stream, which is handed to the caller
        /// undisposed. On a non-200 status it only logs and returns null, so callers must test for
        /// null.
        /// </summary>
        public Stream GetFluxDepot(string idDepot)
        {
            log.Info("GetFluxDepot");
            try
            {
                var restClient = new RestSharp.RestClient( token.RestUrl );
                if (ModTools.UtiliseProxyLocal())
                {
                    restClient.Proxy = new WebProxy("http://127.0.0.1:80", true);
                }
                var request = new RestRequest( UrlGetFluxDepot, Method.GET );
                request.AlwaysMultipartFormData = true;
                request.AddHeader("X-Auth-Token", token.TokenId );
                request.AddUrlSegment(PARAM_DEPOTID, idDepot);

                var hrStream = restClient.ExecuteGetResponseStream(request);
                if ( hrStream.StatusCode == HttpStatusCode.OK)
                {
                    return hrStream.ResponseStream;
                }
                else
                {
                    log.Error("Erreur GetFluxDepot : status " + Convert.ToInt32(hrStream.StatusCode) + " " + hrStream.StatusCode );
                }
            }
            catch (Exception ex)
            {
                log.Error("Erreur GetFluxDepot : " + ex.Message, ex);
                throw ex;
            }
            // Reached only after a non-200 status has been logged.
            return null;
        }

        /// <summary>
        /// Same contract as GetFluxDepot, but for the signed filing URL.
        /// </summary>
        public Stream GetFluxDepotSigne(string idDepot)
        {
            log.Info("GetFluxDepotSigne");
            try
            {
                var restClient = new RestSharp.RestClient( token.RestUrl );
                if (ModTools.UtiliseProxyLocal())
                {
                    restClient.Proxy = new WebProxy("http://127.0.0.1:80", true);
                }
                var request = new RestRequest( UrlGetFluxDepotSigne, Method.GET );
                request.AlwaysMultipartFormData = true;
                request.AddHeader("X-Auth-Token", token.TokenId );
                request.AddUrlSegment(PARAM_DEPOTID, idDepot);

                var hrStream = restClient.ExecuteGetResponseStream(request);
                if (hrStream.StatusCode == HttpStatusCode.OK)
                {
                    return hrStream.ResponseStream;
                }
                else
                {
                    log.Error("Erreur GetFluxDepotSigne : status " + Convert.ToInt32(hrStream.StatusCode) + " " + hrStream.StatusCode);
                }
            }
            catch (Exception ex)
            {
                log.Error("Erreur GetFluxDepotSigne : " + ex.Message, ex);
                throw ex;
            } 
            return null;  
        }

        /// <summary>
        /// Downloads the unsigned registration slip straight into fichier. Unlike the flux getters,
        /// it throws on a non-200 status instead of returning.
        /// </summary>
        public void GetBordereauInscriptionNonSigne(string idProduit, FileInfo fichier)
        {
            log.Info("GetBordereauInscriptionNonSigne");
            try
            {
                var restClient = new RestSharp.RestClient(token.RestUrl);
                if (ModTools.UtiliseProxyLocal())
                {
                    restClient.Proxy = new WebProxy("http://127.0.0.1:80", true);
                }
                var request = new RestRequest(UrlGetBordereauInscriptionNonSigne, Method.GET);
                request.AlwaysMultipartFormData = true;
                request.AddHeader("X-Auth-Token", token.TokenId);
                request.AddUrlSegment(PARAM_PRODUITID, idProduit);

                // The copy reads up to 1024 bytes per Read and writes exactly the count returned.
                // For example, a 2500-byte body could arrive as 1024, 1024 and 452, and a Read of
                // 0 ends the loop.
                int cBuffer = 1024;
                byte[] buffer = new byte[cBuffer + 1];

                var hrStream = restClient.ExecuteGetResponseStream(request);
                if (hrStream.StatusCode == HttpStatusCode.OK)
                {
                    // FileMode.Create truncates an existing file, so its old content is lost even
                    // if the copy later fails; the using block closes the file in either case.
                    using (var fs = new FileStream(fichier.FullName, FileMode.Create, FileAccess.Write))
                    {
                        while (true)
                        {
                            int taille = hrStream.ResponseStream.Read(buffer, 0, cBuffer);
                            if (taille == 0) break;
                            fs.Write(buffer, 0, taille);
                        }
                    }
                    return;
                }
                else
                {
                    log.Error("Erreur GetBordereauInscriptionNonSigne : status " + Convert.ToInt32(hrStream.StatusCode) + " " + hrStream.StatusCode);
                    // Thrown inside the try, so the catch below logs it a second time before
                    // rethrowing.
                    throw new Exception("Erreur GetBordereauInscriptionNonSigne : status " + Convert.ToInt32(hrStream.StatusCode) + " " + hrStream.StatusCode); 
                }

            }
            catch (Exception ex)
            {
                log.Error("Erreur GetBordereauInscriptionNonSigne : " + ex.Message, ex);
                throw ex;
            }
        }
        /// <summary>
        /// Uploads the signed slip as the multipart part "file", with the product id in the URL
        /// path. Any status other than 200 throws.
        /// </summary>
        public void PutBordereauInscriptionSigne(string idProduit, FileInfo fichier)
        {
            log.Info("PutBordereauInscriptionSigne");
            try
            {
                var restClient = new RestSharp.RestClient(token.RestUrl);
                if (ModTools.UtiliseProxyLocal())
                {
                    restClient.Proxy = new WebProxy("http://127.0.0.1:80", true);
                }
                var request = new RestRequest(UrlPutBordereauInscriptionSigne, Method.POST);
                request.AlwaysMultipartFormData = true;
                request.AddHeader("X-Auth-Token", token.TokenId);
                request.AddUrlSegment(PARAM_PRODUITID, idProduit);
                request.AddFile("file", fichier.FullName);

                var response = restClient.Execute(request); 
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    return;
                }
                else
                {
                    log.Error("Erreur PutBordereauInscriptionSigne : status " + Convert.ToInt32(response.StatusCode) + " " + response.StatusCode);
                    throw new Exception("Erreur PutBordereauInscriptionSigne : status " + Convert.ToInt32(response.StatusCode) + " " + response.StatusCode);
                }

            }
            catch (Exception ex)
            {
                log.Error("Erreur PutBordereauInscriptionSigne : " + ex.Message, ex);
                throw ex;
            }  
        }

        /// <summary>
        /// One static logger for the class, shared by all instances.
        /// </summary>
        private static ILog log = LogManager.GetLogger(typeof(TeleacteService));
    }
}
