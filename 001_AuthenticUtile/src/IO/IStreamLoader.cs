/*
 * Takes a stream through two separate void operations, Handle and Load.
 */
using System.IO;

namespace Authentic.Utile.IO
{
    public interface IStreamLoader
    {
        void Handle(Stream stream);

        void Load(Stream stream);
    }
}
