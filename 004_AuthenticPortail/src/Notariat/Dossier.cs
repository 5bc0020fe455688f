/*
 * A case file: its name, the container it belongs to and its sous-dossiers.
 */
using System.Collections.Generic;

namespace Authentic.Notariat
{
	public class Dossier
	{
		public Container Container { get; private set; }

		public string Nom { get; private set; }

		public List<SousDossier> SousDossiers { get; private set; } = new List<SousDossier>();

		public Dossier(Container pContainer, string pNom)
		{
			Container = pContainer;
			Nom = pNom;
		}

		public void AddSousDossier(SousDossier pSousDossier)
		{
			SousDossiers.Add(pSousDossier);
		}
	}
}
