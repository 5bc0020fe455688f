/*
 * Uploads one PDF from disk to the back-end archive endpoint as the multipart part file, carrying
 * the token's TokenId in the X-Auth-Token header. EnvoiPdfAnfStock reports every outcome as a
 * Result: Ok on 200, a Fail with a reason for any other status, and a Fail holding the message for
 * any exception.
 */
using System;
using Common.Logging;
using System.IO;
using RestSharp;
using Authentic.Notariat.Teleacte;
using Authentic.Notariat.Teleacte.Saisie.data.dto;
using System.Net;
using Authentic.Utile;

namespace Authentic.Portail.Services.Rest
{
    /// <summary>Service d'envoi de documents PDF vers le stock ANF</summary>
    public class AnfStockService : IAnfStockService
    {
        /// <summary>Ecrire les traces de l'application</summary>
        private static ILog log = LogManager.GetLogger(typeof(AnfStockService));

        /// <summary>Obtenir le login à utiliser pour s'indentifier auprès du service</summary>
        private AuthenticToken token;



        private const String UrlEnvoiPdfAnfStock = "rest/anfstock";




        /// <summary>
        /// The token is read on each call for the base address and the X-Auth-Token value.
        /// </summary>
        public AnfStockService(AuthenticToken pToken)
        {
            this.token = pToken;
        }

        


        #region méthode permettant d'envoyer un PDF au stock ANF
        /// <summary>envoyer un fichier PDF au stock ANF</summary>
        /// <param name="pFichierPdf">fichier PDF à envoyer</param>
        /// <returns>Résultat de l'envoi, en échec avec le motif si erreur survenue</returns>
        public Result EnvoiPdfAnfStock(FileInfo pFichierPdf)
        {
            log.Info("EnvoiPdfAnfStock");
            try
            {
                RestClient client = new RestClient(token.RestUrl);
                if (Asp.ModTools.UtiliseProxyLocal())
                    client.Proxy = new WebProxy("http://127.0.0.1:80", true);

                var request = new RestRequest(UrlEnvoiPdfAnfStock, Method.POST);
                request.AlwaysMultipartFormData = true;
                request.AddHeader("X-Auth-Token", token.TokenId);
                request.AddHeader("Content-Type", "multipart/form-data");

                request.AddFile("file", pFichierPdf.FullName);

                IRestResponse response = client.Execute(request);

                if (response.StatusCode == HttpStatusCode.OK)
                {
                    log.Info("Accès au service OK");
                    return Result.Ok();
                }
                else if (response.StatusCode == HttpStatusCode.BadRequest)
                {
                    // A 400 is reported as Non trouvé and a 409 Conflict as Doublon; these reason
                    // strings are what the caller reads from the failed Result.
                    log.Error("Erreur d'accès au service (" + response.StatusCode.ToString() + ")");
                    return Result.Fail("Non trouvé");
                }
                else if (response.StatusCode == HttpStatusCode.Conflict)
                {
                    log.Error("Erreur d'accès au service (" + response.StatusCode.ToString() + ")");
                    return Result.Fail("Doublon");
                }                                 
                else
                {
                    // Any other status, including the 0 that RestSharp reports for a network
                    // failure, gives a Fail naming the status; a 404, for example, yields Erreur
                    // d'accès au service (NotFound).
                    log.Error("Erreur d'accès au service (" + response.StatusCode.ToString() + ")");
                    return Result.Fail("Erreur d'accès au service (" + response.StatusCode.ToString() + ")");
                }
            }
            catch (Exception pexp)
            {
                // Exceptions become a Fail carrying their message, so callers only ever receive a
                // Result.
                log.Error("Erreur EnvoiPdfAnfStock : " + pexp.Message, pexp);
                return Result.Fail("Erreur EnvoiPdfAnfStock : " + pexp.Message);
            } 
        }
        #endregion

}
}
