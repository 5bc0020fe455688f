/*
 * One annex-office entry, by letter, name, mail and Adresse, listed in ConstantesPortail.
 */
namespace Authentic.Portail.Data
{
    public class Bureauannexelist
    {
        public string lettre { get; set; }
        public string nom { get; set; }
        public object email { get; set; }
        public Adresse adresse { get; set; }
    }
}
