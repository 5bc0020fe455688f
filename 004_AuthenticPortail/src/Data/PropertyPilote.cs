using Authentic.Notariat.Fichier;
using Authentic.Notariat.Teleacte;
using Authentic.Portail.Services;
using Common.Logging;

namespace Authentic.Portail.Data
{
// ReSharper disable once InconsistentNaming
    public class PropertyPilote
    {
        public string projetPiloteCode { get; set; }
        public string versionDebut { get; set; }
    }
}
