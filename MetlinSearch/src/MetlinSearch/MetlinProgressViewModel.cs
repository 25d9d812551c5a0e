/*
 * Progress job that reads a chosen METLIN CSV on the worker thread and collects the imported
 * results. On success it passes them to the engine's SearchResultsImported callback on the UI
 * thread; failures go to the engine's exception message box.
 */
using System.IO;
using System.Collections.Generic;
using Pritelio.Metabolomics.Search;
using System.Windows.Forms;
using System.Windows.Threading;

namespace MetlinSearch
{
    class MetlinProgressViewModel : Extensions.SharedComponents.ProgressViewModel
    {
        private readonly FileInfo file;
        private readonly IMetabolomicsSearchEngineV2 searchEngine;
        private readonly List<FeatureSearchResult> searchResults = new List<FeatureSearchResult>();

        public MetlinProgressViewModel(FileInfo file, IMetabolomicsSearchEngineV2 searchEngine)
        {
            Title = "Importing identifications...";
            this.file = file;
            this.searchEngine = searchEngine;
        }

        protected override void OnFailed(System.Exception exception)
        {
            searchEngine.ShowExceptionFeedbackMessageBox(exception, string.Format("Error reading the results from \"{0}\"", file.Name), "Error reading results from file", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }

        protected override void DoProcess(Dispatcher uiDispatcher)
        {
            using (var stream = new StreamReader(file.Open(FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                searchResults.Clear();
                foreach (var result in MetlinCsvImporter.ImportResults(stream, searchEngine.SearchFeatures))
                {
                    searchResults.Add(result);

                    // Progress comes from the byte position of the underlying stream, which runs
                    // ahead of the parsed record because StreamReader buffers: at 50,000 of
                    // 200,000 bytes this gives 25. Each assignment also throws
                    // ProcessCanceledException if the user has cancelled.
                    PercentComplete = stream.BaseStream.Position*100.0/stream.BaseStream.Length;
                }
            }
        }

        protected override void OnSuccess(Dispatcher uiDispatcher)
        {
            uiDispatcher.Invoke(() => searchEngine.SearchResultsImported(searchResults));
        }
    }
}
