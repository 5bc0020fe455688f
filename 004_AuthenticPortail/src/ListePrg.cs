/*
 * Describes a listing as a list of lines that can be built up one line at a time. Each line is
 * either a directory entry, which sets only repertoire, or a file entry, which sets fichier and
 * md5.
 */
using System.Collections.Generic;

namespace Authentic.Portail
	{
	public class ListePrg
		{
		public List<LigneListeprg> listePrg { get; set; }

		public ListePrg()
			{
			this.listePrg = new List<LigneListeprg>();
			}

		public void AjouterLigne(LigneListeprg ligne)
			{
			this.listePrg.Add(ligne);
			}
		}

	public class LigneListeprg
		{
		public string repertoire { get; set; } = null;
		public string fichier { get; set; } = null;
		public string md5 { get; set; } = null;

		public LigneListeprg() {}

		/// <summary>
		/// Fields that the chosen constructor does not set stay null, which is how a directory line
		/// is told apart from a file line.
		/// </summary>
		public LigneListeprg(string pRepertoire)
			{ this.repertoire = pRepertoire; }

		public LigneListeprg(string pFichier, string pMd5)
			{
			this.fichier = pFichier;
			this.md5 = pMd5;
			}
		}
	}
