// Stand-in for the maker's Pritelio.Rothbury.Core library, which cannot be had: only the members
// this project calls. The caller hands in the factory.
namespace Pritelio.Rothbury.Core
{
    public interface IFileInfoFactory
    {
        IFileInfo Create(string path);
    }

    public interface IFileInfo
    {
        bool Exists { get; }
    }
}
