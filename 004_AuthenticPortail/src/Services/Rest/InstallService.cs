/*
 * Talks to the portal's client-workstation installation endpoints over REST without any
 * authentication header. One call fetches the list of programs to update, and the others download
 * one server file or a zipped set of files. Every method builds a fresh RestClient on the base URL
 * given to the constructor, may route it through a local proxy, and checks the HTTP status before
 * using the body. Downloads either copy the body into a local file in 1024-byte chunks or hand the
 * response stream straight back to the caller. Any failure, including a non-OK status, is logged
 * and then rethrown.
 */
using Asp;
using Authentic.Notariat;
using Authentic.Portail;
using Authentic.Portail.Services.Rest;
using Authentic.Utile;
using Common.Logging;
using Microsoft.VisualBasic.CompilerServices;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace Authentic.Portail.Services.Rest
{
    public class InstallService : IInstallService
    {
        /// <summary>
        /// Base URL of the portal, set once by the constructor; every request path below is
        /// resolved against it.
        /// </summary>
        private string restUrl;

        private static readonly ILog log = LogManager.GetLogger(typeof(InstallService));

        private const string UrlGetListeProgramme = "rest/installationPosteClient";

        public InstallService(string pRestUrl)
        {
            restUrl = pRestUrl;
        }

        /// <summary>
        /// appel au service /installationPosteClient :
        /// renvoie la liste des programmes à mettre à jour 
        /// avec le chemin complet des programmes physique, la version en hexa et 
        /// la taille du programme
        /// </summary>
        /// <returns></returns>
        public ListePrg GetListeProgramme()
        {
            log.Info("GetListeProgramme");
            try
            {
                var client = new RestSharp.RestClient(restUrl);
                if (ModTools.UtiliseProxyLocal())
                    client.Proxy = new WebProxy("http://127.0.0.1:80", true);

                var request = new RestSharp.RestRequest(UrlGetListeProgramme, RestSharp.Method.GET);
                request.AddHeader("Content-type", "application/json");
                request.AddHeader("Accept", "application/json");
                // RestSharp deserializes the JSON body into ListePrg; Data is used only after the
                // status check below passes.
                var response = client.Execute<ListePrg>(request);

                // Any status other than 200 counts as a failure, including other 2xx codes. The
                // body is logged to help diagnosis, and the exception thrown here is caught below,
                // logged a second time and rethrown.
                if (response.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    log.Error("Erreur d'accès au service (" + response.StatusCode.ToString() + ") : " + response.Content);
                    throw new Exception("Erreur d'accès au service GetListeProgramme(" + response.StatusCode.ToString() + ")");
                }

                log.Debug("Reponse :" + response.Content);
                return response.Data;

            }
            catch (Exception ex)
            {
                log.Error("Erreur GetListeProgramme : " + ex.Message, ex);
                throw ex;
            }
        }

        /// <summary>
        /// Name of the multipart form field that carries the server-side path of the requested
        /// file.
        /// </summary>
        private const string PARAM_FILEPATH = "filepath";
        private const string UrlGetFile = "rest/installationPosteClient/file";

        /// <summary>
        /// appel au service /installationPosteClient/file :
        /// renvoie un fichier passé en paramètre : chemin complet du fichier existant sur le serveur
        /// </summary>
        /// <param name="cheminFichier">chemin complet du fichier existant sur le serveur</param>
        /// <param name="fichier">fichier sur le poste client</param>
        public void GetFile(string cheminFichier, FileInfo fichier)
        {
            log.Info("GetFile");
            try
            {

                // Create a new REST Client with this service's URL
                RestSharp.RestClient client = new RestSharp.RestClient(restUrl);
                if (ModTools.UtiliseProxyLocal())
                    client.Proxy = new WebProxy("http://127.0.0.1:80", true);

                // Create a new Request object based on a resource and HTTP method
                RestRequest request = new RestRequest(UrlGetFile, RestSharp.Method.POST);
                // The server path travels as a multipart form field rather than in the URL, so the
                // POST body is built as multipart/form-data even though it holds a single field.
                request.AlwaysMultipartFormData = true;
                request.AddParameter(PARAM_FILEPATH, cheminFichier);

                // Chunk size for the copy loop: each Read asks for at most BPF bytes.
                int BPF = 1024; //Buffer par défaut
                Byte[] buffer = new byte[BPF + 1];

                HttpResponseStream stream = client.ExecuteGetResponseStream(request);

                // Only a 200 response is copied to disk. Any other status creates no local file
                // and throws an exception that carries both the numeric and the named status.
                if (stream.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    // FileMode.Create replaces any existing file at that path instead of appending
                    // to it. Leaving the using block closes the file, also when a read or a write
                    // throws.
                    using (FileStream fsOut = new FileStream(fichier.FullName, FileMode.Create, FileAccess.Write))
                    {
                        // Copies until Read returns 0, which marks the end of the body. For example, a
                        // 2500-byte body is read as 1024, 1024 and 452 bytes, and then 0 stops the
                        // loop. Each pass writes exactly the Length bytes it read.
                        while (true)
                        {
                            int Length = stream.ResponseStream.Read(buffer, 0, BPF);
                            if (Length == 0)
                            {
                                break;
                            }
                            fsOut.Write(buffer, 0, Length);
                        }
                    }

                }
                else
                {
                    // Conversions.ToInteger yields the numeric code, such as 404, which is logged
                    // next to its enum name, such as NotFound.
                    log.Error("Erreur GetFile : status " + Conversions.ToString(Conversions.ToInteger(stream.StatusCode)) + " " + stream.StatusCode.ToString());
                    throw new Exception("Erreur GetFile : status " + Conversions.ToString(Conversions.ToInteger(stream.StatusCode)) + " " + stream.StatusCode.ToString());
                }
            }
            catch (Exception ex)
            {
                log.Error("Erreur GetFile : " + ex.Message, ex);
                throw ex;
            }


        }

        private const string UrlGetFiles = "rest/installationPosteClient/files";

        /// <summary>
        /// appel au service /installationPosteClient/files :
        /// renvoie une liste de fichiers zipés passés en paramètre : chemin complet du fichier existant sur le serveur
        /// </summary>
        /// <param name="fichiers">liste de chemins complets des fichiers existants sur le serveur</param>
        /// <returns>le stream du fichier </returns>
        public Stream GetFiles(List<string> fichiers, ref long fileSize)
        {
            log.Info("GetFiles");

            // Set to -1 before any request, so the caller sees -1 whenever the size header is
            // absent; the ref value changes only when that header is found.
            fileSize = -1;
            try
            {

                // Create a new REST Client with this service's URL
                RestSharp.RestClient client = new RestSharp.RestClient(restUrl);
                if (ModTools.UtiliseProxyLocal())
                    client.Proxy = new WebProxy("http://127.0.0.1:80", true);

                // Create a new Request object based on a resource and HTTP method
                RestRequest request = new RestRequest(UrlGetFiles, Method.POST);
                // The server paths are sent as a JSON array in the request body; for example, two
                // paths become ["a.exe","b.dll"].
                request.AddParameter("application/json; charset=utf-8", JsonConvert.SerializeObject(fichiers), ParameterType.RequestBody);

                int BPF = 1024; //Buffer par défaut
                Byte[] buffer = new byte[BPF + 1];

                HttpResponseStream stream = client.ExecuteGetResponseStream(request);

                if (stream.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    // The body length is read from a custom header rather than from
                    // Content-Length. The loop scans every header and compares names
                    // case-sensitively, and if the header appears twice the last value wins. A
                    // non-numeric value makes Conversions.ToLong throw, which lands in the catch
                    // below.
                    int iHeader;
                    //Récupération de la longueur du stream qui est stockée dans un header
                    for (iHeader = 0; iHeader <= stream.Headers.Count - 1; iHeader++)
                    {
                        if ((stream.Headers[iHeader].Name ?? "") == "custom-content-length")
                        {
                            log.DebugFormat("{0} : {1}", stream.Headers[iHeader].Name, stream.Headers[iHeader].Value);
                            fileSize = Conversions.ToLong(stream.Headers[iHeader].Value);
                        }
                    }
                    log.Info("GetFiles OK : " + fileSize);
                    // The response stream itself is returned, not a copy, so the caller reads the
                    // zipped content from it; fileSize gives the expected length when the header
                    // was present.
                    return stream.ResponseStream;
                }
                else
                {
                    log.Error("Erreur GetFiles : status " + Conversions.ToString(Conversions.ToInteger(stream.StatusCode)) + " " + stream.StatusCode.ToString());
                    throw new Exception("Erreur GetFiles : status " + Conversions.ToString(Conversions.ToInteger(stream.StatusCode)) + " " + stream.StatusCode.ToString());
                }
            }
            catch (Exception ex)
            {
                log.Error("Erreur GetFile : " + ex.Message, ex);
                throw ex;
            }
        }

        /// <summary>
        /// appel au service /installationPosteClient/files :
        /// renvoie une liste de fichiers zipés passés en paramètre : chemin complet du fichier existant sur le serveur
        /// </summary>
        /// <param name="fichiers">liste de chemins complets des fichiers existants sur le serveur</param>
        /// <param name="fichierZip">fichier zip sur le poste client</param>
        public void GetFiles(List<string> fichiers, FileInfo fichierZip)
        {
            log.Info("GetFiles");
            try
            {

                // Create a new REST Client with this service's URL
                RestSharp.RestClient client = new RestSharp.RestClient(restUrl);
                if (ModTools.UtiliseProxyLocal())
                    client.Proxy = new WebProxy("http://127.0.0.1:80", true);

                // Create a new Request object based on a resource and HTTP method
                RestRequest request = new RestRequest(UrlGetFiles, Method.POST);
                // Same request as the stream-returning overload, but here the body is written
                // straight into fichierZip and the size header is never read.
                request.AddParameter("application/json; charset=utf-8", JsonConvert.SerializeObject(fichiers), ParameterType.RequestBody);

                int BPF = 1024; //Buffer par défaut
                Byte[] buffer = new byte[BPF + 1];

                HttpResponseStream stream = client.ExecuteGetResponseStream(request);

                if (stream.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    // Same chunked copy as GetFile: FileMode.Create replaces any existing zip, the
                    // loop stops when Read returns 0, and the using block closes the file.
                    using (FileStream fsOut = new FileStream(fichierZip.FullName, FileMode.Create, FileAccess.Write))
                    {
                        while (true)
                        {
                            int Length = stream.ResponseStream.Read(buffer, 0, BPF);
                            if (Length == 0)
                            {
                                break;
                            }
                            fsOut.Write(buffer, 0, Length);
                        }
                    }

                }
                else
                {
                    log.Error("Erreur GetFiles : status " + Conversions.ToString(Conversions.ToInteger(stream.StatusCode)) + " " + stream.StatusCode.ToString());
                    throw new Exception("Erreur GetFiles : status " + Conversions.ToString(Conversions.ToInteger(stream.StatusCode)) + " " + stream.StatusCode.ToString());
                }
            }
            catch (Exception ex)
            {
                log.Error("Erreur GetFile : " + ex.Message, ex);
                throw ex;
            }
        }
    }
}
