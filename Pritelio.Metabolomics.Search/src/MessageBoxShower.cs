/*
 * Implements IShowMessageBoxes by passing every argument straight to the WPF MessageBox.Show
 * overload with an owner window and returning its result.
 */
using System.Windows;
using Pritelio.Darlington.Interfaces1;

namespace Pritelio.Metabolomics.Search
{
    public class MessageBoxShower : IShowMessageBoxes
    {
        public MessageBoxResult Show(Window owner, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult)
        {
            return MessageBox.Show(owner, messageBoxText, caption, button, icon, defaultResult);
        }
    }
}
