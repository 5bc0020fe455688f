/*
 * Adds loading of the content, either from its own file or from another.
 */
namespace Authentic.Utile.IO
{
    public interface ILoadableFileAssociation<out O> : IFileAssociation<O>
    {
        void Load();

        void Load(AutoRefreshFileInfo loadFromOtherFile);
    }
}
