/*
 * Empty class whose only member is a parameterless constructor.
 */
namespace Authentic.Portail.Services
{
    public class Historisation
    {
        
        public Historisation()
        {

        }
    }
}
