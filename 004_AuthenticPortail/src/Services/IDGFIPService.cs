/*
 * Declares a permission check and a send taking a file as a string, both reporting by bool.
 */
using Authentic.Notariat.Actes;

namespace Authentic.Portail.Services
{
    public interface IDGFIPService
    {
        bool AutoriserRecupererFichier();

        bool EnvoyerFichier(string pFichier);
    }
}
