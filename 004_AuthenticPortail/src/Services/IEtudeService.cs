/*
 * Declares one read that returns the whole ConstantesPortail settings object.
 */
using Authentic.Portail.Data;

namespace Authentic.Portail.Services
{
    public interface IEtudeService
    {
        ConstantesPortail ReadConstantes();
    }
}
