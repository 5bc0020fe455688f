using System;

namespace Authentic.Utile
{
    /// <summary>
    /// Pourcentage exprimé en pour cent : new Pourcentage(20) vaut 20 %, soit le taux décimal 0.20
    /// (100 € × 20 % = 20 €).
    /// </summary>
    public struct Pourcentage
    {
        /// <summary>
        /// default(Pourcentage) has Valeur 0.
        /// </summary>
        public Pourcentage(decimal _value)
        {
            Valeur = _value;
        }

        /// <summary>
        /// Valeur en pour cent (20 pour 20 %).
        /// </summary>
        public decimal Valeur { get; }

        /// <summary>
        /// Taux décimal (0.20 pour 20 %).
        /// </summary>
        public decimal AsDecimal => Valeur / 100m;

        public static implicit operator decimal(Pourcentage pct)
        {
            return pct.AsDecimal;
        }
    }
}
