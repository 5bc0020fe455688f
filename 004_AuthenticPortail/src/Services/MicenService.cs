/*
 * Sends archive commands to the servlet at servletMicen/ through the AccesAsp connection given to
 * the constructor. Every method takes the same path. It fills a commande=NAME&key=value string
 * with string.Format, passes it to SendWebRequest, and then returns the raw reply text or ignores
 * it. ChangerEtat and RegenererXml, which return nothing, log and rethrow a failed request; the
 * other methods log it and return whatever the reply variable held, which is an empty string when
 * the request itself threw. Replies are not parsed here, so callers read the returned text
 * themselves.
 */
using System;
using Authentic.Portail.Data;

using Microsoft.VisualBasic.CompilerServices;

namespace Authentic.Portail.Services
    {
    public class MicenService : IMicenService
        {
        /// <summary>
        /// Log d'erreur
        /// </summary> 
        private static Common.Logging.ILog log = Common.Logging.LogManager.GetLogger(typeof(Portail.Services.MicenService));

        /// <summary>
        /// Métohde gérant la connexion au serveur ASP
        /// </summary>
        protected Asp.AccesAsp Asp { get; set; }


        public MicenService(Asp.AccesAsp _asp)
        {
            this.Asp = _asp;
        }

        /// <summary>
        /// Gives callers the same connection object that every command here uses.
        /// </summary>
        public Asp.AccesAsp GetAsp()
        {
            return this.Asp;
        }

		/// <summary>
		/// The reply is read into retour but never returned; a failed request is logged and
		/// rethrown, so the caller learns that the state did not change.
		/// </summary>
		public void ChangerEtat(string idActe, string idAASE, string chrono, string idSeance, E_EtatAase etat)
			{
			log.Info("changeEtat - etat : " + Conversions.ToString(etat));
			string retour = "";
			string url = "";
			string sCodeParam = "";
			try
				{
				url = "servletMicen/";
				sCodeParam = "commande={0}&idAASE={1}&CHRONOMICEN={2}&idActe={3}&ETAT={4}&idSeance={5}";

				// The state goes out as its integer value; an etat whose underlying value is 3
				// becomes ETAT=3. The arguments fill the slots in the order idAASE, chrono,
				// idActe, state, idSeance, not in parameter order.
				sCodeParam = string.Format(sCodeParam, "CHANGE_ETAT", idAASE, chrono, idActe, Conversions.ToInteger(etat).ToString(), idSeance);

				log.Info("Serveur ==> [" + sCodeParam + "]");
				retour = this.Asp.SendWebRequest(url, sCodeParam, true);
				}
			catch (Exception ex)
				{
				log.Error("ERREUR changeEtat", ex);
				throw;
				}
			}

		/// <summary>
		/// Passes the file name, URL-encoded, inside the parameter string and returns the servlet's
		/// reply text.
		/// </summary>
		public string AjouterAnnexeV4(string idActe, string pNomFichier)
			{
			string retour = "";
			string url = "";
			string sCodeParam = "";
			try
				{
				url = "servletMicen/";
				sCodeParam = "commande={0}&idActe={1}&nomFichier={2}";

				sCodeParam = string.Format(sCodeParam, "AJ_ANN_V4", idActe, Uri.EscapeDataString(pNomFichier));

				log.Info("Serveur ==> [" + sCodeParam + "]");
				retour = this.Asp.SendWebRequest(url, sCodeParam, true);
				}
			catch (Exception ex)
				{
				log.Error("ERREUR envoiAnnexeServeur", ex);
				}

			return retour;
			}

		public string GetMentions()
			{
			string retour = "";
			string url = "";
			string sCodeParam = "";
			try
				{
				url = "servletMicen/";
				sCodeParam = "commande={0}";

				sCodeParam = string.Format(sCodeParam, "MENTIONS_MANUSCRITES");

				retour = this.Asp.SendWebRequest(url, sCodeParam, true);
				}
			catch (Exception ex)
				{
				log.Error("ERREUR GetMentions", ex);
				}

			return retour;
			}

		/// <summary>
		/// Looks up one manual mention by its code, sent as codeMM, and returns the reply text
		/// unchanged.
		/// </summary>
		public string GetLibMention(string codeMention)
			{
			string retour = "";
			string url = "";
			string sCodeParam = "";
			try
				{
				url = "servletMicen/";
				sCodeParam = "commande={0}&codeMM={1}";

				sCodeParam = string.Format(sCodeParam, "LIB_MENTION", codeMention);

				retour = this.Asp.SendWebRequest(url, sCodeParam, true);
				}
			catch (Exception ex)
				{
				log.Error("ERREUR GetLibMention", ex);
				}

			return retour;
			}

		public string GetBureauxAnnexes()
			{
			string retour = "";
			string url = "";
			string sCodeParam = "";
			try
				{
				url = "servletMicen/";
				sCodeParam = "commande={0}";

				sCodeParam = string.Format(sCodeParam, "BUR_ANNEXES");

				retour = this.Asp.SendWebRequest(url, sCodeParam, true);
				}
			catch (Exception ex)
				{
				log.Error("ERREUR GetBureauxAnnexes", ex);
				}

			return retour;
			}

		/// <summary>
		/// The reply is ignored; a failed request is logged and rethrown.
		/// </summary>
		public void RegenererXml(string idActe)
			{
			string retour = "";
			string url = "";
			string sCodeParam = "";
			try
				{
				url = "servletMicen/";
				sCodeParam = "commande={0}&idActe={1}";

				sCodeParam = string.Format(sCodeParam, "REGENERE_XML", idActe);

				retour = this.Asp.SendWebRequest(url, sCodeParam, true);
				}
			catch (Exception ex)
				{
				log.Error("ERREUR demandeRecuperationAASEServeur", ex);
				throw;
				}
			}

		public string GetCorpsEmail()
			{
			string retour = "";
			string url = "";
			string sCodeParam = "";
			try
				{
				url = "servletMicen/";
				sCodeParam = "commande={0}";

				sCodeParam = string.Format(sCodeParam, "TEXTE_MAIL");

				retour = this.Asp.SendWebRequest(url, sCodeParam, true);
				}
			catch (Exception ex)
				{
				log.Error("ERREUR GetCorpsEmail", ex);
				}

			return retour;
			}

		/// <summary>
		/// Always throws NotSupportedException, so state queries cannot go through this
		/// implementation.
		/// </summary>
		public InfoEtat GetEtat(string idActe)
			{
			throw new NotSupportedException();
			}
		}
	}
