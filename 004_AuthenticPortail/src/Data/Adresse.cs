/*
 * Holds one postal and contact address: street parts, postcode, town, department, country, phones,
 * fax, mail, an id and a tax address. It is embedded in the office settings and in each
 * annex-office entry.
 */
namespace Authentic.Portail.Data
{
    public class Adresse
    {
        public int adresseId { get; set; }
        public string residence { get; set; }
        public string ligneAdresse1 { get; set; }
        public string ligneAdresse2 { get; set; }
        public string numeroVoie { get; set; }
        public string extensionNumeroVoie { get; set; }
        public string typeVoieCourt { get; set; }
        public string typeVoieLong { get; set; }
        public string nomVoie { get; set; }
        public string complement { get; set; }
        public string codePostal { get; set; }
        public string ville { get; set; }
        public string departementCode { get; set; }
        public string departementLibelle { get; set; }
        public string paysLibelle { get; set; }
        public string telephonePortable { get; set; }
        public string telephoneFixe { get; set; }
        public string fax { get; set; }
        public string mail { get; set; }
        public string telephonePortable2 { get; set; }
        public string telephoneFixe2 { get; set; }
        public string adresseImposition { get; set; }
        /// <summary>
        /// Held as an int, unlike the string codePostal, so leading zeros are lost: 01234 is stored
        /// as 1234 and must be padded when shown as text.
        /// </summary>
        public int inseeCode { get; set; }
    }
}
