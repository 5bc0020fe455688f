// Stand-in for the office's Authentic server: a multipart/form-data body read by part name.
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace Authentic.Stubs
{
    public class Formulaire
    {
        private readonly List<ServletRest.Partie> cParties;

        public Formulaire(HttpListenerRequest pRequete)
        {
            cParties = ServletRest.LireMultipart(pRequete);
        }

        public ServletRest.Partie Partie(string pNom) => cParties.FirstOrDefault(p => p.Nom == pNom);

        /// <summary>Texte de la partie, null si elle manque.</summary>
        public string this[string pNom] => Partie(pNom)?.Texte;

        /// <summary>Noms des parties absentes parmi pNoms, séparés par des virgules ("" si aucune).</summary>
        public string Manquantes(params string[] pNoms) => string.Join(", ", pNoms.Where(n => Partie(n) == null));
    }
}
