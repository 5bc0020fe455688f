/*
 * Asks the servlet behind the shared AccesAsp connection which user is logged in, and turns the
 * JSON reply into a UserConnecte.
 */
using System;
using Newtonsoft.Json;
using Authentic.Portail.Data;

namespace Authentic.Portail.Services
	{
	public class UserService
		{
		/// <summary>
		/// Log d'erreur
		/// </summary> 
		private static Common.Logging.ILog log = Common.Logging.LogManager.GetLogger(typeof(Portail.Services.UserService));


		public UserService(Asp.AccesAsp _asp)
			{
			this.Asp = _asp;
			}

		/// <summary>
		/// Métohde gérant la connexion au serveur ASP
		/// </summary>
		protected Asp.AccesAsp Asp { get; set; }

		public UserConnecte GetUserConnecte()
			{
			string retour = "";
			string url = "";
			string sCodeParam = "";
			UserConnecte user = null;
			try
				{
				url = "servletMicen/";
				sCodeParam = "commande={0}";

				sCodeParam = string.Format(sCodeParam, "QUI_CONNECTE");

				retour = this.Asp.SendWebRequest(url, sCodeParam, true);
				// A failure of the request or of JSON parsing is logged and leaves user null.
				// Callers must therefore treat null as "no known user".
				user = JsonConvert.DeserializeObject<UserConnecte>(retour);
				}
			catch (Exception ex)
				{
				log.Error("ERREUR GetUserConnecte", ex);
				}

			return user;
			}
		}
	}
