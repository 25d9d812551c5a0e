/*
 * Modal warning shown before masses are copied, bound to a view model that persists the
 * don't-show-again choice.
 */
using System.Windows;

namespace MetlinSearch
{
    /// <summary>
    /// Interaction logic for WaitForCompletionWarning.xaml
    /// </summary>
    public partial class WaitForCompletionWarning
    {
        public WaitForCompletionWarningViewModel ViewModel
        {
            get;
            private set;
        }

        public WaitForCompletionWarning()
        {
            InitializeComponent();
            ViewModel = new WaitForCompletionWarningViewModel();
            DataContext = ViewModel;
        }

        private void OkClick(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window opened with ShowDialog.
            DialogResult = true;
        }
    }
}
