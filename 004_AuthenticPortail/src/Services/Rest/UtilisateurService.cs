/*
 * Searches portal users through the REST service and derives the office's notaries from that
 * search. Find posts a UtilisateurFilter as a JSON body and deserializes the reply into
 * Utilisateur values. For that post, it swaps RestSharp's global SimpleJson strategy so that
 * TypeUtilisateur values are sent in upper case. ChargerNotaires calls Find with only the type set
 * and maps each user id to a Notaire. A status other than 200 is raised as an exception, which
 * Find does not catch.
 */
using RestSharp;
using Common.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using Authentic.Notariat.Etude;

namespace Authentic.Portail.Services.Rest
{
    /// <summary>
    /// Service de gestion des utilisateurs
    /// </summary>
    public class UtilisateurService : IUtilisateurService
    {
        /// <summary>
        /// Because the constructor is private, the static Strategy property holds the only
        /// instance.
        /// </summary>
        private class TypeUtilisateurJsonSerializerStrategy : PocoJsonSerializerStrategy
        {
            private TypeUtilisateurJsonSerializerStrategy() { }
            public static TypeUtilisateurJsonSerializerStrategy Strategy { get; private set; } = new TypeUtilisateurJsonSerializerStrategy();

            protected override object SerializeEnum(Enum p)
            {
                // Only TypeUtilisateur is rewritten: TypeUtilisateur.Notaire is sent as "NOTAIRE".
                // Every other enum keeps SimpleJson's default handling.
                if (p is TypeUtilisateur) return p.ToString().ToUpper();
                return base.SerializeEnum(p);
            }
        }
        /// <summary>
        /// Log d'erreur
        /// </summary> 
        private static ILog log = LogManager.GetLogger(typeof(UtilisateurService));
        private AuthenticToken token;

        #region Constants

        private const string UrlUtilisateur = "rest/utilisateur";
        private const string UrlFind = "rest/utilisateur/find";

        #endregion

        /// <summary>
        /// Constructeur.
        /// </summary>
        public UtilisateurService(AuthenticToken pToken)
        {
            token = pToken;
        }

        public IEnumerable<Utilisateur> Find(UtilisateurFilter filter)
        {
            log.Info("UtilisateurService.Find");
            var client = new RestClient(token.RestUrl);
            // permet d'utiliser fidder
            if (Asp.ModTools.UtiliseProxyLocal()) client.Proxy = new System.Net.WebProxy("http://127.0.0.1:80", true);

            // The SimpleJson strategy is a static setting shared by all RestSharp serialization in
            // the process. It is replaced only while the filter is serialized into the body here,
            // as AddJsonBody would serialize it only at Execute, after the strategy is restored.
            var oldSerializerStrategy = RestSharp.SimpleJson.CurrentJsonSerializerStrategy;
            RestSharp.SimpleJson.CurrentJsonSerializerStrategy = TypeUtilisateurJsonSerializerStrategy.Strategy;

            RestRequest restRequest = new RestRequest(UrlFind, Method.POST);
            restRequest.AddHeader("X-Auth-Token", token.TokenId);
            restRequest.RequestFormat = DataFormat.Json;
            restRequest.AddParameter("application/json", SimpleJson.SerializeObject(filter), ParameterType.RequestBody);

            // Restoring it before Execute means the reply is deserialized, and other callers
            // serialize, with the previous strategy.
            RestSharp.SimpleJson.CurrentJsonSerializerStrategy = oldSerializerStrategy;

            var result = client.Execute<List<Utilisateur>>(restRequest);

            if (result.StatusCode != System.Net.HttpStatusCode.OK)
            {
                log.Error($"Erreur d'accès au service ({result.StatusCode}) : {result.Content}");
                throw new Exception($"Erreur d'accès au service ReadConstantes({result.StatusCode})");
            }

            return result.Data;
        }

        /// <summary>
        /// Fields left unset keep their defaults: null strings, a null actifOnly, and the enum's
        /// default value for type.
        /// </summary>
        public struct UtilisateurFilter
        {
            public TypeUtilisateur type { get; set; }
            public string intitule { get; set; }
            public string login { get; set; }
            public bool? actifOnly { get; set; }
            public string eflLogin { get; set; }
            public string repriseSoft { get; set; }
            public string repriseCrpcen { get; set; }
            public string repriseId { get; set; }
        }

        /// <summary>
        /// Chargement des notaires associées à l'étude
        /// </summary>
        /// <returns>renvoi la liste des notaire de l'étude</returns>
        public IEnumerable<Notaire> ChargerNotaires()
        {
            log.Info("UtilisateurService.ChargerNotaires");

            var notairesFilter = new UtilisateurFilter();
            notairesFilter.type = TypeUtilisateur.Notaire;
            var notairesResult = Find(notairesFilter);
            // Find has already run at this point, but Select is deferred. Each enumeration of the
            // result builds new Notaire objects from utilisateurId widened to long.
            return notairesResult.Select(u => new Notaire(u.utilisateurId));
        }
		/// <summary>
		/// Utilisateur
		/// </summary>
		public struct Utilisateur
		{
			public TypeUtilisateur type { get; set; }
            public int utilisateurId { get; set; }
		}
	}
}
