/*
 * Sets out what a host and an adducted-compound search plug-in exchange, plus an empty API type
 * that other plug-ins can receive. Search takes no arguments and returns nothing. The settable
 * members therefore carry all its input: compounds, possible adducts, ionization mode, owner
 * window and callbacks. Results go back through SearchResultsImported.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Extensions.SharedComponents;

namespace Pritelio.Metabolomics.Search
{
    /// <summary>
    /// A search plug-in over adducted compounds, as the host sees it.
    /// </summary>
    public interface ICoMetAdductedSearchEngine12
    {
        string Name { get; }

        UIElement SearchUi { get; }

        IMetabolomicsSearchApi Api { get; }

        bool CanUseMsmsData { get; }

        IMetabolomicsSearchDescription CurrentSearchProfile { get; }

        int IonizationMode { get; set; }

        Func<string> GetDongleNumber { get; set; }

        Window Parent { get; set; }

        IEnumerable<ISearchableAdductedCompound> SearchableCompounds { get; set; }

        IEnumerable<ISearchAdduct> PossibleAdducts { get; set; }

        Action<IEnumerable<IAdductedCompoundSearchResult>> SearchResultsImported { get; set; }

        Func<Exception, string, string, System.Windows.Forms.MessageBoxButtons, System.Windows.Forms.MessageBoxIcon, System.Windows.Forms.MessageBoxDefaultButton, System.Windows.Forms.DialogResult> ShowExceptionFeedbackMessageBox { get; set; }

        /// <summary>
        /// The host supplies this function to join a candidate's per-adduct peak sets into one
        /// aggregated set. The plug-in hands it the sets, and the host's function decides how they
        /// are combined.
        /// </summary>
        Func<IEnumerable<IAdductMatchDetails>, IAggregatedMatches> AdductAggregator { get; set; }

        IRecordPluginUsageData UsageDataRecorder { get; set; }

        bool HasDriftTimeData { get; set; }

        IObservable<object> FilterChanged { get; set; }

        void Search();
    }

    /// <summary>
    /// What a search plug-in offers other plug-ins.
    /// </summary>
    public interface IMetabolomicsSearchApi
    {
    }
}
