/*
 * Pairs content of type O with an auto-refreshing file description.
 */
using System.IO;

namespace Authentic.Utile.IO
{
    public interface IFileAssociation<out O>
    {
        O Content { get; }

        AutoRefreshFileInfo File { get; }
    }
}
