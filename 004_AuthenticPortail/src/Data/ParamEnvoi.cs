/*
 * Carries the filing ids to send; the constructor starts an empty list so adds work at once.
 */
using System.Collections.Generic;

namespace Authentic.Portail.Data
{
    public class ParamEnvoi
    {
        public List<int> ListeIdDepot { get; set; }

        public ParamEnvoi()
        {
            ListeIdDepot = new List<int>();
        }

    }
}
