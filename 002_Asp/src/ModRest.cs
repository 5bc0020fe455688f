/*
 * Sends a GET to a URL and returns the response body as text when the status is OK. The request
 * goes through a proxy on the local machine whenever ModTools.UtiliseProxyLocal returns true.
 */
using System;

using System.Net;
using System.IO;

namespace Asp
{
    public static class ModRest
    {
        public static string DoRestRequestAsString(string pUrl)
        {
            HttpWebResponse lResponse = null;
            HttpWebRequest lRequest = null;
            Stream lStream = null;
            StreamReader lStreamReader = null;
            try
            {
                lRequest = (HttpWebRequest)WebRequest.Create(pUrl);
                // J'utilise le proxy pour les essais en Local
                if (ModTools.UtiliseProxyLocal()) lRequest.Proxy = new WebProxy("http://127.0.0.1:80", true);
                lResponse = (HttpWebResponse)lRequest.GetResponse();
                // A status other than OK is only logged, and the method falls through to return
                // "". GetResponse itself throws WebException for error statuses, and the catch
                // logs and rethrows those.
                if (!(lResponse.StatusCode == HttpStatusCode.OK))
                {
                    ModTrace.WriteTrace("ERREUR BAD RESPONSE DoRestRequestAsString : " + pUrl);
                    ModTrace.WriteTrace(string.Format("Erreur Serveur (HTTP {0}: {1}).", lResponse.StatusCode, lResponse.StatusDescription));
                }
                else
                {
                    lStream = lResponse.GetResponseStream();
                    lStreamReader = new StreamReader(lStream);
                    return lStreamReader.ReadToEnd();
                }
            }
            catch (Exception er)
            {
                ModTrace.WriteTrace("ERREUR DoRestRequestAsString : " + pUrl);
                ModTrace.WriteTraceException(er);
                throw er;
            }
            finally
            {
                //destruction des instances
                if (lResponse != null) lResponse.Close();
                // This finally block runs even after the return in the OK branch, so the response
                // and the reader are closed once the body has been read.
                if (lStreamReader != null) lStreamReader.Close();


            }
            return "";
        }
    }
}
