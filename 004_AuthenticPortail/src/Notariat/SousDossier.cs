/*
 * A sous-dossier of a case file: its name and the deeds registered in it.
 */
using System.Collections.Generic;
using Authentic.Notariat.Actes;

namespace Authentic.Notariat
{
	public class SousDossier
	{
		public string Nom { get; private set; }

		public List<Acte> Actes { get; private set; } = new List<Acte>();

		public SousDossier(string pNom)
		{
			Nom = pNom;
		}

		public void AddActe(Acte pActe)
		{
			Actes.Add(pActe);
		}
	}
}
