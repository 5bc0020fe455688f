using Authentic.Utile.Text;
using System;
using System.Diagnostics;

namespace Authentic.Utile
{
    public static class ProcessEx
    {
        /// <summary>
        /// Cette fonction tente d'obtenir le <seealso cref="Process"/> associé à un
        /// entier (= l'identifiant du processus => propriété <seealso cref="Process.Id"/>)
        /// <para>Retourne VRAI en cas de succès, avec <paramref name="process"/> initialisé,
        /// sinon FAUX et <paramref name="process"/> == <code>null</code></para>
        /// </summary>
        /// <param name="idProc">L'identifiant du processus</param>
        /// <param name="process">Le processus correspondant</param>
        /// <returns>VRAI en cas de succès, avec <paramref name="process"/> initialisé,
        /// sinon FAUX et <paramref name="process"/> == <code>null</code></returns>
        public static bool TryGetProcessById(int idProc, out Process process)
        {
            // Cleared first so the out parameter is null on every failure path.
            process = null;
            try
            {
                // GetProcessById throws when no process has this id or it has already exited; any
                // exception becomes false.
                process= Process.GetProcessById(idProc);
                return true;
            }
            catch(Exception)
            { return false;  }
        }
    }
}
