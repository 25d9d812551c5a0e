/*
 * Runs one metabolomics search as a progress operation and returns its results through callbacks
 * supplied by the caller. The constructor only stores those callbacks. The ProgressViewModel hook
 * overrides use them: DoProcess runs the search and buffers the results, OnSuccess passes the
 * buffer to the result callback on the UI dispatcher, OnFailed shows the exception with the text
 * Database error, and OnCancel runs the cancel hook before the base cancellation.
 */
namespace Pritelio.Metabolomics.Search
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Threading;
    using Extensions.SharedComponents;

    public class MetabolomicsProgressViewModel : ProgressViewModel
    {
        private readonly Action<IEnumerable<IAdductedCompoundSearchResult>> searchResultsImported;

        private readonly Func<Exception, string, string, System.Windows.Forms.MessageBoxButtons, System.Windows.Forms.MessageBoxIcon, System.Windows.Forms.MessageBoxDefaultButton, System.Windows.Forms.DialogResult> showExceptionFeedbackMessageBox;

        private readonly Func<IProgress, Dispatcher, IEnumerable<IAdductedCompoundSearchResult>> doSearch;

        private readonly Action onCancel;

        private readonly List<IAdductedCompoundSearchResult> searchResults = new List<IAdductedCompoundSearchResult>();

        public MetabolomicsProgressViewModel(Action<IEnumerable<IAdductedCompoundSearchResult>> searchResultsImported, Func<Exception, string, string, System.Windows.Forms.MessageBoxButtons, System.Windows.Forms.MessageBoxIcon, System.Windows.Forms.MessageBoxDefaultButton, System.Windows.Forms.DialogResult> showExceptionFeedbackMessageBox, Func<IProgress, Dispatcher, IEnumerable<IAdductedCompoundSearchResult>> doSearch, Action onCancel)
        {
            this.searchResultsImported = searchResultsImported;
            this.showExceptionFeedbackMessageBox = showExceptionFeedbackMessageBox;
            this.doSearch = doSearch;
            this.onCancel = onCancel;

            // Starts indeterminate; the search receives this object as its IProgress and may
            // report progress through it.
            this.isIndeterminate = true;
        }

        protected override void OnFailed(Exception ex)
        {
            new ExceptionShower(this.showExceptionFeedbackMessageBox).Show(ex, "Database error");
        }

        protected override void DoProcess(Dispatcher uiDispatcher)
        {
            // Clearing first makes a rerun replace the previous results instead of appending to
            // them.
            this.searchResults.Clear();
            this.searchResults.AddRange(this.doSearch(this, uiDispatcher));
        }

        protected override void OnSuccess(Dispatcher uiDispatcher)
        {
            // Invoke blocks until the callback finishes on the UI thread, and the callback
            // receives the buffer list itself rather than a copy.
            uiDispatcher.Invoke(() => this.searchResultsImported(this.searchResults));
        }

        protected override void OnCancel()
        {
            this.onCancel();
            base.OnCancel();
        }
    }
}
