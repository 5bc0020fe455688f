/*
 * Adds saving of the content, either to its own file or to another.
 */
namespace Authentic.Utile.IO
{
    public interface IWritableFileAssociation<out O> : IFileAssociation<O>
    {
        void Save();

        void Save(AutoRefreshFileInfo saveToOtherFile);
    }
}
