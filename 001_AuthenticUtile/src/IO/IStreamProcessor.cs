/*
 * Processes a stream through a single void method that returns no result.
 */
using System.IO;

namespace Authentic.Utile.IO
{
    public interface IStreamProcessor
    {
        void Process(Stream stream);
    }
}
