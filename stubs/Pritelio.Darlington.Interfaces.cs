// Stand-in for the maker's Pritelio.Darlington.Interfaces and Interfaces1 libraries, which cannot
// be had: only the types this project names.
using System.Windows;

namespace Pritelio.Darlington.Interfaces
{
    /// <summary>
    /// A fragment of a theoretical fragmentation matched to a measured one.
    /// </summary>
    public interface IMatchedFragment
    {
    }
}

namespace Pritelio.Darlington.Interfaces1
{
    public interface IShowMessageBoxes
    {
        MessageBoxResult Show(Window owner, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult);
    }
}
