using System.Windows;
using System.Windows.Interop;

namespace Pritelio.Metabolomics.Search
{
    public static class WindowExtensions
    {
        /// <summary>
        /// Shows the window modally, owned by another WPF window.
        /// </summary>
        public static bool? ShowDialog(this Window window, Window owner)
        {
            window.Owner = owner;
            return window.ShowDialog();
        }

        /// <summary>
        /// Shows the window modally, owned by a Windows Forms window or any other window handle.
        /// </summary>
        public static bool? ShowDialog(this Window window, System.Windows.Forms.IWin32Window owner)
        {
            if (owner != null)
            {
                new WindowInteropHelper(window).Owner = owner.Handle;
            }

            return window.ShowDialog();
        }
    }
}
