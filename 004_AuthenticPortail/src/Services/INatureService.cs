/*
 * Declares listing all deed types, or those matching a NatureFilter.
 */
using Authentic.Portail.Data;
using System.Collections.Generic;

namespace Authentic.Portail.Services
{
    public interface INatureService
    {
        List<Nature> GetAllNature();
        List<Nature> FindNature(NatureFilter filtre);
    }
}
