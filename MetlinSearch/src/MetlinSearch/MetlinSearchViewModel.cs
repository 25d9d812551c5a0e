/*
 * Backs the search panel with two commands, each enabled only when the engine has search features.
 * One copies the masses of included features to the clipboard and may open the METLIN batch search
 * link. The other imports a results CSV through a modal progress window.
 */
using System;
using System.IO;
using Extensions.SharedComponents;
using Microsoft.Win32;
using Pritelio.Atlanta.MVVM;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Pritelio.Metabolomics.Search;
using System.Globalization;

namespace MetlinSearch
{
    public class MetlinSearchViewModel : BindableObject
    {
        private readonly IMetabolomicsSearchEngineV2 searchEngine;

        public MetlinSearchViewModel(IMetabolomicsSearchEngineV2 searchEngine)
        {
            this.searchEngine = searchEngine;
            OpenMetlinWhenCopying = true;
        }

        public bool OpenMetlinWhenCopying
        {
            get;
            set;
        }

        public ICommand CopyMassesToClipboardCommand
        {
            get { return new RelayCommand(param => CopyMassesToClipboard(), param => searchEngine.SearchFeatures.Any()); }
        }

        void CopyMassesToClipboard()
        {
            var warning = new WaitForCompletionWarning();
            // The warning is skipped once the user has chosen not to see it again; that choice is
            // kept in user settings.
            if(!warning.ViewModel.DoNotShowAgain)
            {
                warning.ShowDialog(searchEngine.Parent);
            }

            var metlinCulture = CultureInfo.InvariantCulture;
            try
            {
                // Masses of features flagged IncludeInSearch are joined by spaces in invariant
                // culture, so 180.0634 and 342.1162 become "180.0634 342.1162".
                new ClipboardWrapper().SetText(string.Join(" ", searchEngine.SearchFeatures.Where(feature => feature.IncludeInSearch)
                                                          .Select(feature => feature.FeatureMass().ToString(metlinCulture))));
            }
            catch (OperationCanceledException)
            {
                System.Windows.Forms.MessageBox.Show(searchEngine.Parent, Properties.Resources.CannotAccessClipboardError);
                // Returning here means the link is not opened when the clipboard could not be
                // written.
                return;
            }

            if(OpenMetlinWhenCopying)
            {
                WebLink.Open("METLIN batch metabolite search");
            }
        }

        public ICommand ImportResultsFromCsvCommand
        {
            get { return new RelayCommand(param => ImportResultsFromCsv(), param => CanImportResultsFromCsv); }
        }

        bool CanImportResultsFromCsv
        {
            get { return searchEngine.SearchFeatures.Any(); }
        }

        void ImportResultsFromCsv()
        {
            var dialog = new OpenFileDialog {Filter = "Comma-separated values (*.csv)|*.csv"};
            // ShowDialog returns a nullable bool; cancelling or closing the dialog gives a value
            // other than true, so nothing is imported.
            if (dialog.ShowDialog() != true)
            {
                return;
            }

            var file = new FileInfo(dialog.FileName);
            var viewModel = new MetlinProgressViewModel(file, searchEngine);
            var progressView = new ProgressView(viewModel);
            progressView.ShowDialog(searchEngine.Parent);
        }
    }
}
