/*
 * Moves the documents of a deed between local files and the back-end server. ActeRepertoire
 * returns the server's text answer for a deed id, and GetActe saves one version of a deed to a
 * file. Attachments, emails, case notes and elements each have a Get that downloads into a file
 * and a Put that uploads one. Every method builds its own RestClient from token.RestUrl, adds the
 * X-Auth-Token header, fills the path placeholders with AddUrlSegment and runs one synchronous
 * request. The Get methods copy the body to disk in blocks and return false on a non-200 status,
 * and every exception is logged and rethrown.
 */
using System;
using Common.Logging;
using System.IO;
using RestSharp;
using System.Net;
using Microsoft.VisualBasic.CompilerServices;
using Authentic.Utile;

namespace Authentic.Portail.Services.Rest
{
    /// <summary>Service d'accès aux fonctionnalités liées à la manipulation d'un acte, AuthenticActe</summary>
    public class ActeService : IActeService
    {
        /// <summary>Ecrire les traces de l'application</summary>
        private static ILog log = LogManager.GetLogger(typeof(ActeService));

        /// <summary>Obtenir le Token à utiliser pour s'indentifier auprès du service</summary>
        private AuthenticToken token;

        #region Constute service Rest
        private const string UrlActeRepertoire = "rest/acte/acteRepertoire/{acteId}";
        /// <summary>
        /// Each PARAM_ constant names the braced placeholder that AddUrlSegment fills in the paths
        /// beside it, so acteId 12 turns rest/acte/acteRepertoire/{acteId} into
        /// rest/acte/acteRepertoire/12.
        /// </summary>
        private const string PARAM_ACTEID = "acteId";

        private const string PARAM_VERSIONACTE = "versionNumero";
        private const string UrlGetActe = "rest/acte/word/{acteId}/{versionNumero}";

        private const string PARAM_PJID = "pieceJointeId";
        private const string UrlGetPieceJointe = "rest/pieceJointe/stream/{pieceJointeId}/";
        /// <summary>
        /// Download and upload share one path, and the HTTP method, GET or POST, selects the
        /// operation; the mail, note and element pairs below work the same way.
        /// </summary>
        private const string UrlPutPieceJointe = "rest/pieceJointe/stream/{pieceJointeId}/";

        private const string PARAM_MAILID = "mailId";
        private const string UrlGetMail = "rest/mail/stream/{mailId}";
        private const string UrlPutMail = "rest/mail/stream/{mailId}";

        private const string PARAM_dossierID = "dossierId";
        private const string UrlGetNoteDossier = "rest/dossier/note/stream/{dossierId}";
        private const string UrlPutNoteDossier = "rest/dossier/note/stream/{dossierId}";

        private const string PARAM_elementID = "elementId";
        private const string UrlGetElement = "rest/element/stream/{elementId}";
        private const string UrlPutElement = "rest/element/stream/{elementId}";
        #endregion
        #region choix du token
        /// <summary>
        /// The token is read on every call for the base address and the X-Auth-Token value.
        /// </summary>
        public ActeService(AuthenticToken pToken)
        {
            this.token = pToken;
        }
        #endregion



        #region ActeRepertoire
        /// <summary>Méthode d'accès à ActeRepertoire.</summary>
        public string ActeRepertoire(Int32 pIdActe)
        {
            log.Info("ActeRepertoire");
            try
            {
                RestClient client = new RestClient(token.RestUrl);
                if (Asp.ModTools.UtiliseProxyLocal())
                    client.Proxy = new WebProxy("http://127.0.0.1:80", true);

                var request = new RestRequest(UrlActeRepertoire, Method.GET);
                request.AddHeader("X-Auth-Token", token.TokenId);
                // The int id becomes its decimal text in the path.
                request.AddUrlSegment(ActeService.PARAM_ACTEID, pIdActe.ToString());


                IRestResponse response = client.Execute(request);

                // Only 200 counts as success; any other status, including the 0 that RestSharp
                // reports for a network failure, is logged with the body and thrown, then logged
                // again and rethrown by the catch.
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    log.Error("Erreur d'accès au service (" + response.StatusCode.ToString() + ") : " + response.Content);
                    throw new System.Exception("Erreur d'accès au service ActeRepertoire(" + response.StatusCode.ToString() + ")");
                }
                // The body is returned as raw text, without parsing.
                return response.Content;
            }
            catch (Exception pexp)
            {
                log.Error("Erreur ActeRepertoire : " + pexp.Message, pexp);
                throw pexp;
            }
        }
        #endregion  ActeRepertoire


        #region GetActe
        /// <summary>Méthode d'accès à la méthode GetActe.</summary>
        /// <returns>true une fois le document enregistré</returns>
        public bool GetActe(string idActe, string versionActe, FileInfo fichierDoc)
        {
            log.Info("GetActe");
            try
            {
                RestClient client = new RestClient(token.RestUrl);
                if (Asp.ModTools.UtiliseProxyLocal())
                    client.Proxy = new WebProxy("http://127.0.0.1:80", true);

                var request = new RestRequest(UrlGetActe, Method.GET);
                request.AlwaysMultipartFormData = true;
                request.AddHeader("X-Auth-Token", token.TokenId);
                request.AddUrlSegment(PARAM_ACTEID, idActe);
                // Both placeholders are filled, so deed 12 version 3 requests rest/acte/word/12/3.
                request.AddUrlSegment(PARAM_VERSIONACTE, versionActe);

                // The whole body is held in memory. As in the other Get methods, any status other
                // than 200 (0 for a network failure) is logged and returns false, leaving
                // fichierDoc untouched; a 200 has FileHelper.SetFicBytes write the body to its path
                // and returns true once that write finishes.
                IRestResponse response = client.Execute(request);
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    log.Error("Erreur GetActe : status " + Conversions.ToString(Conversions.ToInteger(response.StatusCode)) + " " + response.StatusCode.ToString());
                    return false;
                }
                FileHelper.SetFicBytes(fichierDoc.FullName, response.RawBytes);
                return true;
            }
            catch (Exception pexp)
            {
                log.Error("Erreur GetActe : " + pexp.Message, pexp);
                throw pexp;
            }
        }
        #endregion  GetActe


        #region PieceJointe
        /// <summary>Méthode d'accès à la méthode GetPieceJointe.</summary>
        /// <returns>true si le fichier a été récupéré</returns>
        public bool GetPieceJointe(string idPiecejointe, FileInfo fichier)
        {
            log.Info("GetPieceJointe");
            try
            {
                RestClient client = new RestClient(token.RestUrl);
                if (Asp.ModTools.UtiliseProxyLocal())
                    client.Proxy = new WebProxy("http://127.0.0.1:80", true);

                var request = new RestRequest(UrlGetPieceJointe, Method.GET);
                request.AlwaysMultipartFormData = true;
                request.AddHeader("X-Auth-Token", token.TokenId);
                request.AddUrlSegment(PARAM_PJID, idPiecejointe);
                // The body is copied through a 1024-byte block, so a large attachment never sits
                // whole in memory.
                int cBuffer = 1024;
                byte[] buffer = new byte[cBuffer + 1];
                // The request runs here, and hrStream exposes both the status and the open
                // response body.
                var hrStream = client.ExecuteGetResponseStream(request);
                // Only a 200 creates or truncates the target file; any other status leaves the
                // file untouched and ends in false.
                if (hrStream.StatusCode == HttpStatusCode.OK)
                {
                    // FileMode.Create replaces any existing file at that path or creates a new
                    // one. Leaving the using block closes the stream, flushing the written blocks
                    // to disk before true is returned, and also when a read or a write throws.
                    using (var fStream = new FileStream(fichier.FullName, FileMode.Create, FileAccess.Write))
                    {
                        // Read returns how many bytes it placed, or 0 at the end of the stream, and
                        // only that many are written, so a 2500-byte body is copied as 1024, 1024 and
                        // 452 bytes.
                        for (; ; )
                        {
                            int c = hrStream.ResponseStream.Read(buffer, 0, cBuffer);

                            if (c == 0) { break; }
                            fStream.Write(buffer, 0, c);
                        }
                    }
                    return true;
                }
                else
                {
                    // The status is logged as its number and its name, for example 404 NotFound,
                    // before the method falls through to return false.
                    log.Error("Erreur GetPieceJointe : status " + Conversions.ToString(Conversions.ToInteger(hrStream.StatusCode)) + " " + hrStream.StatusCode.ToString());
                }

            }
            catch (Exception pexp)
            {
                log.Error("Erreur GetPieceJointe : " + pexp.Message, pexp);
                // Exceptions are logged and rethrown, so false only ever means a non-200 status.
                throw pexp;
            }
            return false;
        }


        /// <summary>Méthode d'accès à la méthode PutPieceJointe.</summary>
        /// <returns>true une fois l'envoi effectué</returns>
        public bool PutPieceJointe(string idPiecejointe, FileInfo fichier)
        {
            log.Info("PutPieceJointe");
            try
            {
                RestClient client = new RestClient(token.RestUrl);
                if (Asp.ModTools.UtiliseProxyLocal())
                    client.Proxy = new WebProxy("http://127.0.0.1:80", true);

                var request = new RestRequest(UrlPutPieceJointe, Method.POST);
                request.AlwaysMultipartFormData = true;
                request.AddHeader("X-Auth-Token", token.TokenId);
                request.AddUrlSegment(PARAM_PJID, idPiecejointe);
                // The local file at fichier.FullName is posted as the multipart part file to the
                // path of this attachment id.
                request.AddFile("file", fichier.FullName);

                // Any status outside 2xx, including the 0 that RestSharp reports for a network
                // failure, is logged and returns false, as an error status does in the Get methods.
                IRestResponse response = client.Execute(request);
                if (!response.IsSuccessful)
                {
                    log.Error("Erreur PutPieceJointe : status " + Conversions.ToString(Conversions.ToInteger(response.StatusCode)) + " " + response.StatusCode.ToString());
                    return false;
                }
                return true;
            }
            catch (Exception pexp)
            {
                log.Error("Erreur PutPieceJointe : " + pexp.Message, pexp);
                throw pexp;
            }
        }
        #endregion // PieceJointe



        #region Mail
        /// <summary>Méthode d'accès à la méthode GetMail.</summary>
        /// <returns>true si le fichier a été récupéré</returns>
        public bool GetMail(string idMail, FileInfo fichier)
        {
            log.Info("GetMail");
            try
            {
                RestClient client = new RestClient(token.RestUrl);
                if (Asp.ModTools.UtiliseProxyLocal())
                    client.Proxy = new WebProxy("http://127.0.0.1:80", true);

                var request = new RestRequest(UrlGetMail, Method.GET);
                request.AlwaysMultipartFormData = true;
                request.AddHeader("X-Auth-Token", token.TokenId);
                request.AddUrlSegment(PARAM_MAILID, idMail);
                int cBuffer = 1024;
                byte[] buffer = new byte[cBuffer + 1];
                var hrStream = client.ExecuteGetResponseStream(request);
                // This is the same block copy as in GetPieceJointe: only a 200 writes the file,
                // and any other status returns false without touching it.
                if (hrStream.StatusCode == HttpStatusCode.OK)
                {
                    using (var fStream = new FileStream(fichier.FullName, FileMode.Create, FileAccess.Write))
                    {
                        for (; ; )
                        {
                            int c = hrStream.ResponseStream.Read(buffer, 0, cBuffer);

                            if (c == 0) { break; }
                            fStream.Write(buffer, 0, c);
                        }
                    }
                    return true;
                }
                else
                {
                    log.Error("Erreur GetMail : status " + Conversions.ToString(Conversions.ToInteger(hrStream.StatusCode)) + " " + hrStream.StatusCode.ToString());
                }

            }
            catch (Exception pexp)
            {
                log.Error("Erreur GetMail : " + pexp.Message, pexp);
                throw pexp;
            }
            return false;
        }

        /// <summary>Méthode d'accès à la méthode PutMail.</summary>
        /// <returns>true une fois l'envoi effectué</returns>
        public bool PutMail(string idMail, FileInfo fichier)
        {
            log.Info("PutMail");
            try
            {
                RestClient client = new RestClient(token.RestUrl);
                if (Asp.ModTools.UtiliseProxyLocal())
                    client.Proxy = new WebProxy("http://127.0.0.1:80", true);

                var request = new RestRequest(UrlPutMail, Method.POST);
                request.AlwaysMultipartFormData = true;
                request.AddHeader("X-Auth-Token", token.TokenId);
                request.AddUrlSegment(PARAM_MAILID, idMail);
                // The file is posted as the part file to rest/mail/stream/ followed by idMail.
                request.AddFile("file", fichier.FullName);

                // Any status outside 2xx, including the 0 that RestSharp reports for a network
                // failure, is logged and returns false, as an error status does in the Get methods.
                IRestResponse response = client.Execute(request);
                if (!response.IsSuccessful)
                {
                    log.Error("Erreur PutMail : status " + Conversions.ToString(Conversions.ToInteger(response.StatusCode)) + " " + response.StatusCode.ToString());
                    return false;
                }
                return true;
            }
            catch (Exception pexp)
            {
                log.Error("Erreur PutMail : " + pexp.Message, pexp);
                throw pexp;
            }
        }
        #endregion // Mail


        #region Note dossier
        /// <summary>Méthode d'accès à la méthode GetNoteDossier.</summary>
        /// <returns>true si le fichier a été récupéré</returns>
        public bool GetNoteDossier(string idDossier, FileInfo fichier)
        {
            log.Info("GetNoteDossier");
            try
            {
                RestClient client = new RestClient(token.RestUrl);
                if (Asp.ModTools.UtiliseProxyLocal())
                    client.Proxy = new WebProxy("http://127.0.0.1:80", true);

                var request = new RestRequest(UrlGetNoteDossier, Method.GET);
                request.AlwaysMultipartFormData = true;
                request.AddHeader("X-Auth-Token", token.TokenId);
                request.AddUrlSegment(PARAM_dossierID, idDossier);
                int cBuffer = 1024;
                byte[] buffer = new byte[cBuffer + 1];
                var hrStream = client.ExecuteGetResponseStream(request);
                // This is the same block copy as in GetPieceJointe, writing the case note for
                // idDossier into fichier; a non-200 status returns false.
                if (hrStream.StatusCode == HttpStatusCode.OK)
                {
                    using (var fStream = new FileStream(fichier.FullName, FileMode.Create, FileAccess.Write))
                    {
                        for (; ; )
                        {
                            int c = hrStream.ResponseStream.Read(buffer, 0, cBuffer);

                            if (c == 0) { break; }
                            fStream.Write(buffer, 0, c);
                        }
                    }
                    return true;
                }
                else
                {
                    log.Error("Erreur GetNoteDossier : status " + Conversions.ToString(Conversions.ToInteger(hrStream.StatusCode)) + " " + hrStream.StatusCode.ToString());
                }

            }
            catch (Exception pexp)
            {
                log.Error("Erreur GetNoteDossier : " + pexp.Message, pexp);
                throw pexp;
            }
            return false;
        }

        /// <summary>Méthode d'accès à la méthode PutNoteDossier.</summary>
        /// <returns>true une fois l'envoi effectué</returns>
        public bool PutNoteDossier(string idDossier, FileInfo fichier)
        {
            log.Info("PutNoteDossier");
            try
            {
                RestClient client = new RestClient(token.RestUrl);
                if (Asp.ModTools.UtiliseProxyLocal())
                    client.Proxy = new WebProxy("http://127.0.0.1:80", true);

                var request = new RestRequest(UrlPutNoteDossier, Method.POST);
                request.AlwaysMultipartFormData = true;
                request.AddHeader("X-Auth-Token", token.TokenId);
                request.AddUrlSegment(PARAM_dossierID, idDossier);
                // The file is posted as the part file to rest/dossier/note/stream/ followed by
                // idDossier.
                request.AddFile("file", fichier.FullName);

                // Any status outside 2xx, including the 0 that RestSharp reports for a network
                // failure, is logged and returns false, as an error status does in the Get methods.
                IRestResponse response = client.Execute(request);
                if (!response.IsSuccessful)
                {
                    log.Error("Erreur PutNoteDossier : status " + Conversions.ToString(Conversions.ToInteger(response.StatusCode)) + " " + response.StatusCode.ToString());
                    return false;
                }
                return true;
            }
            catch (Exception pexp)
            {
                log.Error("Erreur PutNoteDossier : " + pexp.Message, pexp);
                throw pexp;
            }
        }
        #endregion // Note dossier



        #region element
        /// <summary>Méthode d'accès à la méthode GetElement.</summary>
        /// <returns>true si le fichier a été récupéré</returns>
        public bool GetElement(string idElement, FileInfo fichier)
        {
            log.Info("GetElement");
            try
            {
                RestClient client = new RestClient(token.RestUrl);
                if (Asp.ModTools.UtiliseProxyLocal())
                    client.Proxy = new WebProxy("http://127.0.0.1:80", true);

                var request = new RestRequest(UrlGetElement, Method.GET);
                request.AlwaysMultipartFormData = true;
                request.AddHeader("X-Auth-Token", token.TokenId);
                request.AddUrlSegment(PARAM_elementID, idElement);
                int cBuffer = 1024;
                byte[] buffer = new byte[cBuffer + 1];
                var hrStream = client.ExecuteGetResponseStream(request);
                // This is the same block copy as in GetPieceJointe, for the element idElement; a
                // non-200 status returns false and leaves fichier untouched.
                if (hrStream.StatusCode == HttpStatusCode.OK)
                {
                    using (var fStream = new FileStream(fichier.FullName, FileMode.Create, FileAccess.Write))
                    {
                        for (; ; )
                        {
                            int c = hrStream.ResponseStream.Read(buffer, 0, cBuffer);

                            if (c == 0) { break; }
                            fStream.Write(buffer, 0, c);
                        }
                    }
                    return true;
                }
                else
                {
                    log.Error("Erreur GetElement : status " + Conversions.ToString(Conversions.ToInteger(hrStream.StatusCode)) + " " + hrStream.StatusCode.ToString());
                }

            }
            catch (Exception pexp)
            {
                log.Error("Erreur GetElement : " + pexp.Message, pexp);
                throw pexp;
            }
            return false;
        }

        /// <summary>Méthode d'accès à la méthode PutElement.</summary>
        /// <returns>true une fois l'envoi effectué</returns>
        public bool PutElement(string idElement, FileInfo fichier)
        {
            log.Info("PutElement");
            try
            {
                RestClient client = new RestClient(token.RestUrl);
                if (Asp.ModTools.UtiliseProxyLocal())
                    client.Proxy = new WebProxy("http://127.0.0.1:80", true);

                var request = new RestRequest(UrlPutElement, Method.POST);
                request.AlwaysMultipartFormData = true;
                request.AddHeader("X-Auth-Token", token.TokenId);
                request.AddUrlSegment(PARAM_elementID, idElement);
                // The file is posted as the part file to rest/element/stream/ followed by
                // idElement.
                request.AddFile("file", fichier.FullName);

                // Any status outside 2xx, including the 0 that RestSharp reports for a network
                // failure, is logged and returns false, as an error status does in the Get methods.
                IRestResponse response = client.Execute(request);
                if (!response.IsSuccessful)
                {
                    log.Error("Erreur PutElement : status " + Conversions.ToString(Conversions.ToInteger(response.StatusCode)) + " " + response.StatusCode.ToString());
                    return false;
                }
                return true;
            }
            catch (Exception pexp)
            {
                log.Error("Erreur PutElement : " + pexp.Message, pexp);
                throw pexp;
            }
        }
        #endregion // Element
    }
}
