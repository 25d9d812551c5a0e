/*
 * Shows a WPF window modally over a parent and returns its dialog result.
 */
using System.Windows;

namespace Pritelio.Metabolomics.Search
{
    public interface IShowDialogs
    {
        bool? Show(Window dialog, Window parent);
    }
}
