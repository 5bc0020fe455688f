/*
 * Lets an implementer write itself to a stream it is given.
 */
using System.IO;

namespace Authentic.Utile.IO
{
    public interface IStreamable
    {
        void Write(Stream stream);
    }
}
