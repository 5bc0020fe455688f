/*
 * Retrieves an electronic deed's data from the portal's micenaase endpoints: its situation, its
 * content and annexes, and several PDF renderings, plus the pilot setting read from the etude
 * endpoint. Every call builds a new RestClient on the token's base URL, sends the token id as
 * X-Auth-Token, and uses a local proxy when ModTools asks for one. The state call parses JSON into
 * JsonEtat and maps the numeric situation onto E_EtatAase through Convert_EtatAASE. The document
 * calls return the raw response stream for the caller to read. Error handling differs from method
 * to method: some rethrow, some wrap, and some return null or a default.
 */
using Asp;
using Authentic.Notariat;
using Authentic.Portail.GestionActe;
using System;
using Newtonsoft.Json;
using RestSharp;
using System.Net;
using System.IO;
using Authentic.Utile;
using Microsoft.VisualBasic.CompilerServices;
using Common.Logging;

using Authentic.Portail.Data;
using System.Collections.Generic;

namespace Authentic.Portail.Services.Rest
{
    /// <summary>
    /// Mirror of the JSON returned by getEtat. Json.NET fills each property from the JSON key with
    /// the same name, and every value is held as a string, so numbers must be converted by the
    /// caller. This class reads only masitu and manumchrono.
    /// </summary>
    public class JsonEtat
    {
        public string lastUpdate { get; set; }
        public string aasecode { get; set; }
        public string doscode { get; set; }
        public string actnosdos { get; set; }
        public string actcode { get; set; }
        public string madepottype { get; set; }
        public string manumchrono { get; set; }
        public string maficaase { get; set; }
        public string maannexes { get; set; }
        public string mamentions { get; set; }
        public string madatecreation { get; set; }
        /// <summary>
        /// The deed's situation code, held as text; GetEtat converts it to an integer both for the
        /// enum mapping and for numSitu.
        /// </summary>
        public string masitu { get; set; }
        public string madatesitu { get; set; }
        public string maaffectation { get; set; }
        public string matitremention { get; set; }
        public string masignataires { get; set; }
        public string maenvironnement { get; set; }
        public string mamentionOriId { get; set; }
        public string mamentionAvecPub { get; set; }
        public string mamentionAvecNote { get; set; }
        public string mamentionOri2Id { get; set; }
        public string compression { get; set; }
        public string presenceSign { get; set; }
        public string malibmentionlibreouentete { get; set; }
        public string malibmentiondeliv { get; set; }
        public string malibmentionconf { get; set; }
        public string idseance { get; set; }
        public string situationDate { get; set; }
        public string elementID { get; set; }
    }

    public class MicenServiceRest
    {
        /// <summary>
        /// Supplies the base URL and the X-Auth-Token value used by every request below.
        /// </summary>
        private AuthenticToken token;

        private static readonly ILog log = LogManager.GetLogger(typeof(MicenService));

        /// <summary>
        /// A public field rather than a constant, so it can be changed per instance. The deed id is
        /// appended after a slash instead of going through a URL segment.
        /// </summary>
        public string UrlGetEtat = "rest/micenaase/getEtat";
        /// <summary>
        /// Name of the {micenAaseId} placeholder in the templates below; AddUrlSegment replaces it
        /// with the id passed to each document method.
        /// </summary>
        private const string PARAM_AAEID = "micenAaseId";
        private const string UrlGetActeAAE = "rest/micenaase/acteAAE/{micenAaseId}";
        private const string UrlGetAnnexeAAE = "rest/micenaase/annexeAAE/{micenAaseId}";
        /// <summary>
        /// The templates differ only in the kind of document requested; for example, id A1 turns
        /// this one into rest/micenaase/copieAuthPdf/A1.
        /// </summary>
        private const string UrlGetCopieAuthentiquePdf = "rest/micenaase/copieAuthPdf/{micenAaseId}";
        private const string UrlGetCopieExecutoirePdf = "rest/micenaase/copieExePdf/{micenAaseId}";
        private const string UrlGetMentionPdf = "rest/micenaase/mentionPdf/{micenAaseId}";
        private const string UrlGetNotePdf = "rest/micenaase/notePdf/{micenAaseId}";
        private const string UrlGetCopieSimplePdf = "rest/micenaase/copieSimplePdf/{micenAaseId}";
        private const string UrlGetRecueilPdf = "rest/micenaase/recueilPdf/{micenAaseId}";
        /// <summary>
        /// Same endpoint that EtudeService.ReadConstantes calls; GetEtatActivationPush reads the
        /// project pilot map from it.
        /// </summary>
        public string UrlServicePilote = "rest/etude";

        public MicenServiceRest(AuthenticToken pToken)
        {
            token = pToken;
        }

        /// <summary>
        /// Permet de récupéré depuis RedactionWS l'état de l'acte désigné par le pIdActe en entrée. 
        /// </summary>
        /// <param name="pIdActe">(string) Id de l'acte. </param>
        /// <returns>InfoEtat</returns>
        /// <remarks></remarks>
        public InfoEtat GetEtat(string pIdActe)
        {
            log.Info("GetEtat");
            InfoEtat infoEtat = new InfoEtat();
            try
            {
                var client = new RestSharp.RestClient(token.RestUrl);
                if (ModTools.UtiliseProxyLocal())
                    client.Proxy = new WebProxy("http://127.0.0.1:80", true);

                // For example, pIdActe "A1" gives rest/micenaase/getEtat/A1. The id is
                // concatenated as is, so a null id produces a path that ends with a slash.
                string urlEtat = UrlGetEtat + "/" + pIdActe;

                var request = new RestSharp.RestRequest(urlEtat, RestSharp.Method.GET);
                request.AddHeader("X-Auth-Token", token.TokenId);
                request.RequestFormat = DataFormat.Json;
                var response = client.Execute(request);

                // A non-OK status skips the parsing, and the method returns null rather than
                // throwing, so callers must test for null. Only exceptions reach the catch.
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    JsonEtat jsonRetour = new JsonEtat();
                    jsonRetour = JsonConvert.DeserializeObject<JsonEtat>(response.Content);

                    // masitu is converted twice, once for the enum and once for numSitu. For
                    // example, "8" gives etat DEPOT_EFFECTUE and numSitu 8. A value that
                    // Conversions.ToInteger cannot parse throws, and the catch turns that into a
                    // new exception.
                    infoEtat.etat = Convert_EtatAASE(Conversions.ToInteger(jsonRetour.masitu));
                    infoEtat.numChrono = jsonRetour.manumchrono;
                    infoEtat.numSitu = Conversions.ToInteger(jsonRetour.masitu);

                    return infoEtat;
                }

            }
            catch (Exception ex)
            {
                log.Error("ERREUR GetEtat", ex);
                // The new exception carries the original message and stack trace as text only; the
                // original exception is not attached and its type is not kept.
                throw new Exception(ex.Message + " " + ex.StackTrace);
            }

            return null;
        }

        /// <summary>
        /// Methode appelant le service REST micenaase/acteAAE
        /// </summary>
        /// <param name="idAAE"></param>
        /// <returns></returns>
        public System.IO.Stream GetActeAAE(string idAAE)
        {
            log.Info("GetActeAAE");
            try
            {
                var client = new RestSharp.RestClient(token.RestUrl);
                if (ModTools.UtiliseProxyLocal())
                    client.Proxy = new WebProxy("http://127.0.0.1:80", true);

                RestRequest request = new RestRequest(UrlGetActeAAE, Method.GET);
                request.AlwaysMultipartFormData = true;
                request.AddHeader("X-Auth-Token", token.TokenId);
                // Fills the {micenAaseId} placeholder in UrlGetActeAAE with the deed id.
                request.AddUrlSegment(PARAM_AAEID, idAAE);

                var stream = client.ExecuteGetResponseStream(request);
                // Any status other than 200 throws here. The catch logs that exception and
                // rethrows it unchanged to the caller.
                if (stream.StatusCode != System.Net.HttpStatusCode.OK)
                    throw new Exception("Erreur d'accès au service (" + stream.StatusCode.ToString() + ") ");

                // The caller receives the response stream itself and reads the document from it.
                return stream.ResponseStream;

            }
            catch (Exception ex)
            {
                log.Error(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Methode appelant le service micenaase/annexeAAE
        /// </summary>
        /// <param name="idAAE"></param>
        /// <returns></returns>
        public System.IO.Stream GetAnnexeAAE(string idAAE)
        {
            log.Info("GetAnnexeAAE");
            try
            {
                var client = new RestSharp.RestClient(token.RestUrl);
                if (ModTools.UtiliseProxyLocal())
                    client.Proxy = new WebProxy("http://127.0.0.1:80", true);

                RestRequest request = new RestRequest(UrlGetAnnexeAAE, Method.GET);
                request.AlwaysMultipartFormData = true;
                request.AddHeader("X-Auth-Token", token.TokenId);
                // Same request pattern as GetActeAAE, on the annexe template.
                request.AddUrlSegment(PARAM_AAEID, idAAE);

                var stream = client.ExecuteGetResponseStream(request);
                if (stream.StatusCode != System.Net.HttpStatusCode.OK)
                    throw new Exception("Erreur d'accès au service (" + stream.StatusCode.ToString() + ") ");

                return stream.ResponseStream;

            }
            catch (Exception ex)
            {
                // Unlike the other document methods, a non-OK status or any other failure here is
                // only logged, and the method then returns null, so callers must check for null.
                log.Error("Erreur GetAnnexeAAE : " + ex.Message, ex);
            }

            return null;
        }

        /// <summary>
        /// Methode copie authentique
        /// </summary>
        /// <param name="idAAE">paramètre    facultatif   [Ex. R75056492010C00396]</param>
        /// <returns></returns>
        public System.IO.Stream GetCopieAuthentiquePdf(string idAAE)
        {
            log.Info("GetCopieAuthentiquePdf");
            try
            {
                var client = new RestSharp.RestClient(token.RestUrl);
                if (ModTools.UtiliseProxyLocal())
                    client.Proxy = new WebProxy("http://127.0.0.1:80", true);


                RestRequest request = new RestRequest(UrlGetCopieAuthentiquePdf, Method.GET);
                request.AlwaysMultipartFormData = true;
                request.AddHeader("X-Auth-Token", token.TokenId);
                // Fills the deed id into the copie authentique template; the example id in the
                // summary has the shape that replaces the placeholder.
                request.AddUrlSegment(PARAM_AAEID, idAAE);

                var stream = client.ExecuteGetResponseStream(request);
                if (stream.StatusCode != System.Net.HttpStatusCode.OK)
                    throw new Exception("Erreur d'accès au service (" + stream.StatusCode.ToString() + ") ");

                return stream.ResponseStream;

            }
            catch (Exception ex)
            {
                // A non-OK status thrown above ends up here as well. The new exception carries the
                // original message prefixed with the method name, and the stack trace goes only to
                // the log.
                log.Error("Erreur GetCopieAuthentiquePdf : " + ex.Message);
                log.Error(ex.StackTrace);
                throw new Exception("Erreur GetCopieAuthentiquePdf : " + ex.Message);
            }

        }

        /// <summary>
        /// Methode copie excutoire
        /// </summary>
        /// <param name="idAAE">paramètre    facultatif   [Ex. R75056492010C00396]</param>
        /// <returns></returns>
        public System.IO.Stream GetCopieExecutoirePdf(string idAAE)
        {
            log.Info("GetCopieExecutoirePdf");
            try
            {
                var client = new RestSharp.RestClient(token.RestUrl);
                if (ModTools.UtiliseProxyLocal())
                    client.Proxy = new WebProxy("http://127.0.0.1:80", true);

                RestRequest request = new RestRequest(UrlGetCopieExecutoirePdf, Method.GET);
                request.AlwaysMultipartFormData = true;
                request.AddHeader("X-Auth-Token", token.TokenId);
                // Same request shape as GetCopieAuthentiquePdf; only the template differs, and
                // failures are rewrapped with this method's name.
                request.AddUrlSegment(PARAM_AAEID, idAAE);

                var stream = client.ExecuteGetResponseStream(request);
                if (stream.StatusCode != System.Net.HttpStatusCode.OK)
                    throw new Exception("Erreur d'accès au service (" + stream.StatusCode.ToString() + ") ");

                return stream.ResponseStream;

            }
            catch (Exception ex)
            {
                log.Error("Erreur GetCopieExecutoirePdf : " + ex.Message);
                log.Error(ex.StackTrace);
                throw new Exception("Erreur GetCopieExecutoirePdf : " + ex.Message);
            }

        }

        /// <summary>
        /// get Mention Pdf
        /// </summary>
        /// <param name="idAAE">paramètre    facultatif   [Ex. R75056492010C00396]</param>
        /// <returns></returns>
        public System.IO.Stream GetMentionPdf(string idAAE)
        {
            log.Info("GetMentionPdf");
            try
            {
                var client = new RestSharp.RestClient(token.RestUrl);
                if (ModTools.UtiliseProxyLocal())
                    client.Proxy = new WebProxy("http://127.0.0.1:80", true);

                RestRequest request = new RestRequest(UrlGetMentionPdf, Method.GET);
                request.AlwaysMultipartFormData = true;
                request.AddHeader("X-Auth-Token", token.TokenId);
                // Mention PDF request, built like the other document calls: same header, same
                // placeholder, same status check.
                request.AddUrlSegment(PARAM_AAEID, idAAE);

                var stream = client.ExecuteGetResponseStream(request);
                if (stream.StatusCode != System.Net.HttpStatusCode.OK)
                    throw new Exception("Erreur d'accès au service (" + stream.StatusCode.ToString() + ") ");

                return stream.ResponseStream;

            }
            catch (Exception ex)
            {
                log.Error("Erreur GetMentionPdf : " + ex.Message);
                log.Error(ex.StackTrace);
                throw new Exception("Erreur GetMentionPdf : " + ex.Message);
            }

        }

        /// <summary>
        /// get Note Pdf
        /// </summary>
        /// <param name="idAAE">paramètre    facultatif   [Ex. R75056492010C00396]</param>
        /// <returns></returns>
        public System.IO.Stream GetNotePdf(string idAAE)
        {
            log.Info("GetNotePdf");
            try
            {
                var client = new RestSharp.RestClient(token.RestUrl);
                if (ModTools.UtiliseProxyLocal())
                    client.Proxy = new WebProxy("http://127.0.0.1:80", true);

                RestRequest request = new RestRequest(UrlGetNotePdf, Method.GET);
                request.AlwaysMultipartFormData = true;
                request.AddHeader("X-Auth-Token", token.TokenId);
                // Note PDF request. A non-OK status is rewrapped by the catch with the GetNotePdf
                // prefix.
                request.AddUrlSegment(PARAM_AAEID, idAAE);

                var stream = client.ExecuteGetResponseStream(request);
                if (stream.StatusCode != System.Net.HttpStatusCode.OK)
                    throw new Exception("Erreur d'accès au service (" + stream.StatusCode.ToString() + ") ");

                return stream.ResponseStream;

            }
            catch (Exception ex)
            {
                log.Error("Erreur GetNotePdf : " + ex.Message);
                log.Error(ex.StackTrace);
                throw new Exception("Erreur GetNotePdf : " + ex.Message);
            }

        }

        /// <summary>
        /// Methode copie simple
        /// </summary>
        /// <param name="idAAE">paramètre    facultatif   [Ex. R75056492010C00396]</param>
        /// <returns></returns>
        public System.IO.Stream GetCopieSimplePdf(string idAAE)
        {
            log.Info("GetCopieSimplePdf");
            try
            {
                var client = new RestSharp.RestClient(token.RestUrl);
                if (ModTools.UtiliseProxyLocal())
                    client.Proxy = new WebProxy("http://127.0.0.1:80", true);

                RestRequest request = new RestRequest(UrlGetCopieSimplePdf, Method.GET);
                request.AlwaysMultipartFormData = true;
                request.AddHeader("X-Auth-Token", token.TokenId);
                // Simple-copy PDF request, built with the same pattern and error handling as the
                // other PDF methods.
                request.AddUrlSegment(PARAM_AAEID, idAAE);

                var stream = client.ExecuteGetResponseStream(request);
                if (stream.StatusCode != System.Net.HttpStatusCode.OK)
                    throw new Exception("Erreur d'accès au service (" + stream.StatusCode.ToString() + ") ");

                return stream.ResponseStream;

            }
            catch (Exception ex)
            {
                log.Error("Erreur GetCopieSimplePdf : " + ex.Message);
                log.Error(ex.StackTrace);
                throw new Exception("Erreur GetCopieSimplePdf : " + ex.Message);
            }

        }

        /// <summary>
        /// Methode appelant le service micenaase/recueilPdf
        /// </summary>
        /// <param name="idAAE"></param>
        /// <returns></returns>
        public System.IO.Stream GetRecueilPdf(string idAAE)
        {
            log.Info("GetActeAAE");
            try
            {
                var client = new RestSharp.RestClient(token.RestUrl);
                if (ModTools.UtiliseProxyLocal())
                    client.Proxy = new WebProxy("http://127.0.0.1:80", true);

                RestRequest request = new RestRequest(UrlGetRecueilPdf, Method.GET);
                request.AlwaysMultipartFormData = true;
                request.AddHeader("X-Auth-Token", token.TokenId);
                // Recueil PDF request. Failures are rewrapped in the catch with the GetRecueilPdf
                // prefix.
                request.AddUrlSegment(PARAM_AAEID, idAAE);

                var stream = client.ExecuteGetResponseStream(request);
                if (stream.StatusCode != System.Net.HttpStatusCode.OK)
                    throw new Exception("Erreur d'accès au service (" + stream.StatusCode.ToString() + ") ");

                return stream.ResponseStream;

            }
            catch (Exception ex)
            {
                log.Error("Erreur GetRecueilPdf : " + ex.Message);
                log.Error(ex.StackTrace);
                throw new Exception("Erreur GetRecueilPdf : " + ex.Message);
            }

        }

        /// <summary>
        /// Permet de savoir si les actes sont en pilote push ou pilote file
        /// </summary>
        /// <returns></returns>
        public bool GetEtatActivationPush()
        {
            log.Info("GetEtatActivationPush");

            try
            {
                var client = new RestSharp.RestClient(token.RestUrl);
                if (ModTools.UtiliseProxyLocal())
                    client.Proxy = new WebProxy("http://127.0.0.1:80", true);

                var request = new RestSharp.RestRequest(UrlServicePilote, RestSharp.Method.GET);
                request.AddHeader("X-Auth-Token", token.TokenId);
                request.RequestFormat = DataFormat.Json;
                var response = client.Execute(request);

                Dictionary<string, PropertyPilote> project_pilote_map = new Dictionary<string, PropertyPilote>();
                // Starts as true, so a response that is not 200, or whose map lacks a PILOTEPUSH
                // key, gives true.
                bool isNotPiloteFile = true;

                if (response.StatusCode == HttpStatusCode.OK)
                {
                    ConstantesPortail pilote = new ConstantesPortail();
                    // Parsed with Json.NET rather than RestSharp's deserializer, and only
                    // projetPiloteMap is read. A null map makes the foreach throw, and the catch
                    // turns that into true.
                    pilote = JsonConvert.DeserializeObject<ConstantesPortail>(response.Content);

                    project_pilote_map = pilote.projetPiloteMap;

                    foreach (KeyValuePair<string, PropertyPilote> v in project_pilote_map)
                    {
                        // Keys are compared after ToUpper, so "pilotePush" and "PILOTEPUSH" both
                        // match. Only the presence of the key counts; its PropertyPilote value is
                        // not examined. For example, keys {"pilotePush","autre"} give false.
                        if (v.Key.ToUpper() == "PILOTEPUSH")
                        {
                            isNotPiloteFile = false;
                        }
                    }
                }
                return isNotPiloteFile;
            }
            catch (Exception ex)
            {
                // Errors are logged, and the method then falls through to return true, the same
                // result as when the push key is absent.
                log.Error("ERREUR GetEtatActivationPush", ex);
            }
            return true;
        }

        /// <summary>
        /// Maps the server's numeric situation code onto E_EtatAase. Codes 1 to 17, 19 and 51 each
        /// have a named state.
        /// </summary>
        public E_EtatAase Convert_EtatAASE(int pVal)
        {
            // Returned unchanged for any code not listed below, such as 18 or 0. It is the
            // enum's zero value, whichever member that is, so an unknown code cannot be told apart
            // from that member.
            E_EtatAase etatRetour = 0;

            switch (pVal)
            {
                case 1:
                    etatRetour = E_EtatAase.EN_PREPARATION;
                    break;
                case 2:
                    etatRetour = E_EtatAase.ACTE_IMPARFAIT;
                    break;
                case 3:
                    etatRetour = E_EtatAase.PROPOSE;
                    break;
                case 4:
                    etatRetour = E_EtatAase.REJET_CONFORMITE;
                    break;
                case 5:
                    etatRetour = E_EtatAase.REJET_SIGNATURE;
                    break;
                case 6:
                    etatRetour = E_EtatAase.A_DEPOSE;
                    break;
                case 7:
                    etatRetour = E_EtatAase.DEPOT_REFUSE;
                    break;
                case 8:
                    etatRetour = E_EtatAase.DEPOT_EFFECTUE;
                    break;
                case 9:
                    etatRetour = E_EtatAase.PRET;
                    break;
                case 10:
                    etatRetour = E_EtatAase.TEST_INVALIDE;
                    break;
                case 11:
                    etatRetour = E_EtatAase.TEST_VALIDE;
                    break;
                case 12:
                    etatRetour = E_EtatAase.ACTE_AUTHENTIC;
                    break;
                case 13:
                    etatRetour = E_EtatAase.MICEN_NOUVEAU;
                    break;
                case 14:
                    etatRetour = E_EtatAase.MICEN_INITIALISEE;
                    break;
                case 15:
                    etatRetour = E_EtatAase.MICEN_SUSPENDUE;
                    break;
                case 16:
                    etatRetour = E_EtatAase.MICEN_DEPOT_NP_OK;
                    break;
                case 17:
                    etatRetour = E_EtatAase.MICEN_SUPPRIMEE;
                    break;
                case 19:
                    etatRetour = E_EtatAase.MICEN_EN_PREPA_ERREUR;
                    break;
                case 51:
                    etatRetour = E_EtatAase.MICEN_REJET_SIGNATURE_PAR_DUPLICATION;
                    break;
                default:
                    break;
            }

            return etatRetour;
        }
    }
}
