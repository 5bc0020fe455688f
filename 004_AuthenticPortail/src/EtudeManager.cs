/*
 * Fills the office's notarial entity from the constants that the portal web service returns.
 * Charger fetches the constants and hands them to ChargerEtude, which reuses or creates the entity
 * held by the office's repository, so both hold the same instance. GetParam reads one constant by
 * name through reflection. The manager only loads: saving and deleting throw
 * NotSupportedException.
 */
using Authentic.Portail.Data;
using Authentic.Notariat.Etude;
using Authentic.Portail.Services;
using System;

namespace Authentic.Portail
{
	/// <summary>
	/// Permet de gérer les données liées à l'étude Notariale de Authentic
	/// </summary>
	public class EtudeManager : Authentic.Data.Entities.IEntityManager<Notariat.Etude.Etude>
	{
		private Common.Logging.ILog log = Common.Logging.LogManager.GetLogger(typeof(EtudeManager));        
        private Authentic.Portail.Services.IEtudeService WsEtude;

        public EtudeManager(Authentic.Portail.Services.IEtudeService wsEtude, Authentic.Data.Etude pEtude)
        {
            Etude = pEtude;
            WsEtude = wsEtude;
        }

        public Authentic.Notariat.Etude.Etude EtudeNotariale { get; private set; }

        public Authentic.Data.Etude Etude { get; private set; }

        public Authentic.Notariat.Etude.Etude Entite { get { return EtudeNotariale; } }

        protected AuthenticToken token { get; set; }

		public bool Charger()
            {
            ConstantesPortail constantes = WsEtude.ReadConstantes();
            ChargerEtude(constantes);
			// If the very first load gets null constants, EtudeNotariale stays null and this
			// returns false. A later null leaves the earlier entity in place, so it returns true.
			return EtudeNotariale != null;
			}

        public void ChargerEtude(ConstantesPortail c)
		{
            if (c != null)
            {
                // The entity is taken from Etude.Entrepot, and created there first if it is
                // missing. This keeps the manager and the repository pointing at the same object.
                if (EtudeNotariale == null)
                {
                    if (Etude.Entrepot.EtudeNotariale == null)
                        Etude.Entrepot.SetEtudeNotariale(new Notariat.Etude.Etude());
                    EtudeNotariale = Etude.Entrepot.EtudeNotariale;
                }
                // The address is replaced as a whole on every load, so no value from an earlier
                // load survives.
                EtudeNotariale.Adresse = new Notariat.Localisation.AdresseGenerique();
                EtudeNotariale.Adresse.CodePostal = c.adresse.codePostal;
                EtudeNotariale.Adresse.Commune = c.adresse.ville;
                EtudeNotariale.Adresse.Pays = Notariat.Localisation.PaysManager.FindPays(c.adresse.paysLibelle);
                EtudeNotariale.Adresse.NomVoie = c.adresse.nomVoie;
                EtudeNotariale.Adresse.Numero = c.adresse.numeroVoie;
                EtudeNotariale.Adresse.Complement = c.adresse.complement;
                EtudeNotariale.Adresse.TypeVoie = c.adresse.typeVoieLong;
                EtudeNotariale.Crpcen = c.crpcen;
            }
		}

		public object GetParam(string pNom)
			{
			// This goes through WsEtude, the service given to the constructor. A failure in
			// ReadConstantes is outside the try and reaches the caller.
			ConstantesPortail constantes = WsEtude.ReadConstantes();
			object res = null;
			try
				{
				// An unknown pNom makes GetProperty return null, so GetValue throws. The catch
				// turns that, and any other reflection failure, into a null result.
				res = constantes.GetType().GetProperty(pNom).GetValue(constantes, null);
				}
			catch (Exception ex) { }

			return res;
			}

		public bool Sauver()
			{
			throw new NotSupportedException();
			}

		public bool Supprimer()
			{
			throw new NotSupportedException();
			}
		}
	}
