/*
 * METLIN search engine exported through MEF. It exposes a lazily built search view plus settable
 * slots that the consumer fills: the features to search, the parent window, and callbacks for
 * receiving imported results and showing errors. The view model reads these slots through the
 * engine.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;
using System.ComponentModel.Composition;
using Pritelio.Metabolomics.Search;

namespace MetlinSearch
{
    [Export(typeof(IMetabolomicsSearchEngineV2))]
    public class MetlinSearchEngine : IMetabolomicsSearchEngineV2
    {
        readonly Lazy<MetlinSearchView> view;

        public MetlinSearchEngine()
        {
            // The view and its view model are built on the first read of SearchUI, and the same
            // view is returned after that.
            view = new Lazy<MetlinSearchView>(() =>
            {
                var viewModel = new MetlinSearchViewModel(this);
                return new MetlinSearchView {ViewModel = viewModel, DataContext = viewModel};
            });
        }

        #region IMetabolomicsSearchEngineV2 Members

        public string Name
        {
            get { return "METLIN batch metabolite search"; }
        }

        public UIElement SearchUI
        {
            get { return view.Value; }
        }

        public bool CanUseMsmsData
        {
            // The search works on feature masses alone.
            get { return false; }
        }

        public IWin32Window Parent
        {
            get; set;
        }

        public IEnumerable<ISearchFeatureV2> SearchFeatures
        {
            get; set;
        }

        public Action<IEnumerable<IFeatureSearchResultV2>> SearchResultsImported
        {
            get; set;
        }

        public Func<TimeSpan, string, TimeSpan> ToReferenceTimeConverter
        {
            get; set;
        }

        public Func<Exception, string, string, MessageBoxButtons, MessageBoxIcon, MessageBoxDefaultButton, DialogResult> ShowExceptionFeedbackMessageBox
        {
            get; set;
        }

        #endregion
    }
}
