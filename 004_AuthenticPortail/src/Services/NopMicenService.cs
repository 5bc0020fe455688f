/*
 * Implements IMicenService without contacting any server: commands do nothing and queries return
 * empty strings. GetEtat and GetAsp throw NotSupportedException, so code that needs an act's state
 * or the connection cannot run against this implementation.
 */
namespace Authentic.Portail.Services
	{
	public class NopMicenService : IMicenService
		{
		public void ChangerEtat (string idActe, string idAASE, string chrono, string idSeance, E_EtatAase etat)
			{
			}

		public string AjouterAnnexeV4 (string idActe, string pNomFichier)
			{
			return string.Empty;
			}

		public string GetMentions ()
			{
			return string.Empty;
			}

		public string GetLibMention (string codeMention)
			{
			return string.Empty;
			}

		public string GetBureauxAnnexes ()
			{
			return string.Empty;
			}

		public void RegenererXml (string idActe)
			{
			}

		public string GetCorpsEmail ()
			{
			return string.Empty;
			}

		public InfoEtat GetEtat (string idActe)
			{
			throw new System.NotSupportedException ();
			}

        public Asp.AccesAsp GetAsp()
        {
            throw new System.NotSupportedException();
        }
		}
	}
