/*
 * Holds the don't-show-again choice for the copy warning, loading it from user settings and saving
 * it back on every change.
 */
using System.Windows.Input;
using Pritelio.Atlanta.MVVM;
using Pritelio.Metabolomics.Search;
using MetlinSearch.Properties;

namespace MetlinSearch
{
    public class WaitForCompletionWarningViewModel
    {
        private bool doNotShowAgain;

        public WaitForCompletionWarningViewModel()
        {
            doNotShowAgain = Settings.Default.ShowWaitForCompletionDialog;
        }

        public bool DoNotShowAgain
        {
            get { return doNotShowAgain; }
            set
            {
                doNotShowAgain = value;
                // Saving at once keeps the choice across sessions; the setting defaults to false,
                // so the warning shows until this is set true.
                Settings.Default.ShowWaitForCompletionDialog = value;
                Settings.Default.Save();
            }
        }

        public ICommand MetlinSearchFaq
        {
            get { return new RelayCommand(param => WebLink.Open("MetlinSearchFaq"));}
        }
    }
}
