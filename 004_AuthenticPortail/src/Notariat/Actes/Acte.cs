/*
 * A deed: its id, the sous-dossier it was created in, and its opening and signature dates.
 */
using System;

namespace Authentic.Notariat.Actes
{
	public class Acte
	{
		public string Id { get; private set; }

		public SousDossier SousDossier { get; private set; }

		public DateTime DateCreation { get; set; }

		public DateTime DateSignature { get; set; }

		public Acte(SousDossier pSousDossier, string pId)
		{
			SousDossier = pSousDossier;
			Id = pId;
		}
	}
}
