using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;

namespace Pritelio.Metabolomics.Search
{
    /// <summary>
    /// A search plug-in that works on the host's features; the host sets the settable members
    /// before it shows SearchUI.
    /// </summary>
    public interface IMetabolomicsSearchEngineV2
    {
        string Name { get; }

        UIElement SearchUI { get; }

        bool CanUseMsmsData { get; }

        IWin32Window Parent { get; set; }

        IEnumerable<ISearchFeatureV2> SearchFeatures { get; set; }

        Action<IEnumerable<IFeatureSearchResultV2>> SearchResultsImported { get; set; }

        Func<TimeSpan, string, TimeSpan> ToReferenceTimeConverter { get; set; }

        Func<Exception, string, string, MessageBoxButtons, MessageBoxIcon, MessageBoxDefaultButton, DialogResult> ShowExceptionFeedbackMessageBox { get; set; }
    }
}
