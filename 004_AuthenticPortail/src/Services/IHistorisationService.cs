/*
 * Declares version-number reads and writes, each returning GetVersionReponse.
 */
using Authentic.Notariat.Actes;
using Authentic.Notariat.Historisation;

namespace Authentic.Portail.Services
{
    /// <summary>
    /// LAST is 0 and FIRST is 1 by declared order.
    /// </summary>
    public enum E_HISTO_VERSION { LAST, FIRST }
    public interface IHistorisationService
    {
        GetVersionReponse GetNumVersion(E_HISTO_VERSION typeVersion);
        GetVersionReponse GetNumVersionActe(string idActe);
        GetVersionReponse SetNumVersionActe(string idActe, string version);
    }
}
