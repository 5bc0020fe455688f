/*
 * A container of the office's case files: a name and the dossiers filed in it.
 */
using System.Collections.Generic;

namespace Authentic.Notariat
{
	public class Container
	{
		public string Nom { get; private set; }

		public List<Dossier> Dossiers { get; private set; } = new List<Dossier>();

		public Container(string pNom)
		{
			Nom = pNom;
		}

		public void AddDossier(Dossier pDossier)
		{
			Dossiers.Add(pDossier);
		}
	}
}
