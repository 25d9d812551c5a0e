/*
 * Holds the state a search plug-in's view binds to. It has the same inputs and callbacks that
 * ICoMetAdductedSearchEngine12 exposes, plus a profile-change notification and a search command.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Windows;
using System.Windows.Input;
using Extensions.SharedComponents;

namespace Pritelio.Metabolomics.Search
{
    /// <summary>
    /// The state of a search plug-in, which MetabolomicsPluginThatProxiesToViewModel forwards to.
    /// </summary>
    public interface IMetabolomicsViewModel
    {
        IMetabolomicsSearchDescription CurrentSearchProfile { get; }

        /// <summary>
        /// Unit carries no value, so subscribers must re-read CurrentSearchProfile when this fires.
        /// </summary>
        IObservable<Unit> SearchProfileChanged { get; }

        int IonizationMode { get; set; }

        Func<string> GetDongleNumber { get; set; }

        Window Parent { get; set; }

        IEnumerable<ISearchableAdductedCompound> SearchableCompounds { get; set; }

        IEnumerable<ISearchAdduct> PossibleAdducts { get; set; }

        Action<IEnumerable<IAdductedCompoundSearchResult>> SearchResultsImported { get; set; }

        Func<Exception, string, string, System.Windows.Forms.MessageBoxButtons, System.Windows.Forms.MessageBoxIcon, System.Windows.Forms.MessageBoxDefaultButton, System.Windows.Forms.DialogResult> ShowExceptionFeedbackMessageBox { get; set; }

        Func<IEnumerable<IAdductMatchDetails>, IAggregatedMatches> AdductAggregator { get; set; }

        IRecordPluginUsageData UsageDataRecorder { get; set; }

        bool HasDriftTimeData { get; set; }

        IObservable<object> FilterChanged { get; set; }

        /// <summary>
        /// The command form of the engine's Search, so UI controls can bind to it.
        /// </summary>
        ICommand SearchCommand { get; }
    }
}
