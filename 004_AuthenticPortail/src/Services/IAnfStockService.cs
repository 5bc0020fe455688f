/*
 * Declares a single operation that takes a local PDF as a FileInfo and returns a Result object
 * rather than a bool.
 */
using Authentic.Notariat.Actes;
using Authentic.Notariat.Historisation;
using Authentic.Utile;
using Newtonsoft.Json.Linq;
using RestSharp;
using RestSharp.Deserializers;
using System.IO;

namespace Authentic.Portail.Services
{
    public interface IAnfStockService
    {
        /// <summary>
        /// Service REST permettant d'envoyer un fichier pdf a ANF-Stock
        /// </summary>
        Result EnvoiPdfAnfStock(FileInfo pFichierPdf);
    }
}
