/*
 * Sends filing commands to the teleproc servlet through the AccesAsp connection given to the
 * constructor. The reply is not read. Any exception is logged and rethrown, so the caller sees a
 * failure.
 */
using System;
using Authentic.Portail.Data;

namespace Authentic.Portail.Services
	{
	public class TeleprocService
		{
		/// <summary>
		/// Log d'erreur
		/// </summary> 
		private static Common.Logging.ILog log = Common.Logging.LogManager.GetLogger(typeof(TeleprocService));


		public TeleprocService(Asp.AccesAsp _asp)
			{
			this.Asp = _asp;
			}

		/// <summary>
		/// Métohde gérant la connexion au serveur ASP
		/// </summary>
		protected Asp.AccesAsp Asp { get; set; }

		public void DesignerDepot(string pIdDepot)
			{
			log.Info("DesignerDepot - idDepot  : " + pIdDepot);
			string retour = "";
			string url = "";
			string sCodeParam = "";
			try
				{
				url = "teleprocServlet/";
				sCodeParam = "commande={0}&depotId={1}";

				// For pIdDepot "57" the parameter string becomes commande=dessigner&depotId=57.
				sCodeParam = string.Format(sCodeParam, "dessigner", pIdDepot);

				log.Info("Serveur ==> [" + sCodeParam + "]");
				retour = this.Asp.SendWebRequest(url, sCodeParam, true);
				}
			catch (Exception ex)
				{
				log.Error("ERREUR DesignerDepot", ex);
				throw;
				}
			}
		}
	}
