/*
 * Identifies the logged-in user by numeric user and manager codes, login and two further strings.
 */
namespace Authentic.Portail.Data
{
    public class UserConnecte
    {
        public int utilisateurCode{get;set;}
        public int responsableCode { get; set; }
        public string mstrCodeNotCleSec{get;set;}
        public string mstrCodPolNotCleSec{get;set;}
        public string login { get; set; }
    }
}
