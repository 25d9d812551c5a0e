/*
 * Modal progress window that starts its view model's background work once it has loaded, and stays
 * open until that work reports it has finished. A close request made while the work runs becomes a
 * cancellation request and does not close the window.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace Metabolomics.SharedFiles
{
    /// <summary>
    /// Interaction logic for ProgressView.xaml
    /// </summary>
    internal partial class ProgressView
    {
        bool closeMeansCancel = true;

        public ProgressViewModel ViewModel
        {
            get;
            private set;
        }

        public ProgressView(ProgressViewModel viewModel)
        {
            ViewModel = viewModel;
            ViewModel.Finished += ProcessFinished;
            ViewModel.UiDispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            DataContext = ViewModel;
            InitializeComponent();
            Loaded += (s, e) => OnLoaded();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            if (closeMeansCancel)
            {
                ViewModel.ProcessCanceled = true;
                // Keeps the window open; it closes itself when Finished fires and the flag is
                // cleared.
                e.Cancel = true;
            }
        }

        void ProcessFinished(object sender, EventArgs e)
        {
            closeMeansCancel = false;
            if (IsLoaded)
            {
                Close();
            }
        }

        void OnLoaded()
        {
            ViewModel.StartProcess();
        }
    }
}
