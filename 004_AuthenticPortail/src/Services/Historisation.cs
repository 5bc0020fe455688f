namespace Authentic.Portail.Services
{
    public class Historisation
    {
        
        public Historisation()
        {

        }
    }
}
