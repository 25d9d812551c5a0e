/*
 * Adapts a lazily built view model of type T to the ICoMetAdductedSearchEngine12 contract by
 * forwarding almost every property get and set straight to that view model, so the host and the
 * view model share one set of state. Name, SearchUi and Api are left to subclasses, CanUseMsmsData
 * is fixed at false, and Search runs the view model's search command. The view model is not built
 * in the constructor; the first member that touches ViewModel calls the factory, and every later
 * access reuses that instance.
 */
namespace Pritelio.Metabolomics.Search
{
    using System;
    using System.Collections.Generic;
    using System.Reactive;
    using System.Windows;
    using System.Xml.Linq;
    using ExtensionMethods;
    using Extensions.SharedComponents;

    public abstract class MetabolomicsPluginThatProxiesToViewModel<T> : ICoMetAdductedSearchEngine12
        where T : IMetabolomicsViewModel
    {
        /// <summary>
        /// Lazy&lt;T&gt; built from a factory alone uses the thread-safe execution-and-publication
        /// mode, so the factory runs once even if two threads reach ViewModel together.
        /// </summary>
        private readonly Lazy<T> viewModel;

        protected MetabolomicsPluginThatProxiesToViewModel(Func<T> createViewModelFunc)
        {
            // Only stores the factory, so a subclass may pass a factory that uses its own fields,
            // which are assigned after this base constructor returns.
            this.viewModel = new Lazy<T>(createViewModelFunc);
        }

        #region Plugin specific properties which should be overridden as needed

        public abstract string Name { get; }

        public abstract UIElement SearchUi { get; }

        public abstract IMetabolomicsSearchApi Api { get; }

        #endregion

        #region Near constant properties

        /// <summary>
        /// Not virtual and not forwarded, so every subclass reports false here, whatever its view
        /// model supports.
        /// </summary>
        public bool CanUseMsmsData
        {
            get
            {
                return false;
            }
        }

        public IMetabolomicsSearchDescription CurrentSearchProfile
        {
            get
            {
                return this.ViewModel.CurrentSearchProfile;
            }
        }

        public int IonizationMode
        {
            get
            {
                return this.ViewModel.IonizationMode;
            }

            set
            {
                this.ViewModel.IonizationMode = value;
            }
        }

        public Func<string> GetDongleNumber
        {
            get
            {
                return this.ViewModel.GetDongleNumber;
            }

            set
            {
                this.ViewModel.GetDongleNumber = value;
            }
        }

        public Window Parent
        {
            get
            {
                return this.ViewModel.Parent;
            }

            set
            {
                this.ViewModel.Parent = value;
            }
        }

        public IEnumerable<ISearchableAdductedCompound> SearchableCompounds
        {
            get
            {
                return this.ViewModel.SearchableCompounds;
            }

            set
            {
                this.ViewModel.SearchableCompounds = value;
            }
        }

        public IEnumerable<ISearchAdduct> PossibleAdducts
        {
            get
            {
                return this.ViewModel.PossibleAdducts;
            }

            set
            {
                this.ViewModel.PossibleAdducts = value;
            }
        }

        public Action<IEnumerable<IAdductedCompoundSearchResult>> SearchResultsImported
        {
            get
            {
                return this.ViewModel.SearchResultsImported;
            }

            set
            {
                this.ViewModel.SearchResultsImported = value;
            }
        }

        public Func<Exception, string, string, System.Windows.Forms.MessageBoxButtons, System.Windows.Forms.MessageBoxIcon, System.Windows.Forms.MessageBoxDefaultButton, System.Windows.Forms.DialogResult> ShowExceptionFeedbackMessageBox
        {
            get
            {
                return this.ViewModel.ShowExceptionFeedbackMessageBox;
            }

            set
            {
                this.ViewModel.ShowExceptionFeedbackMessageBox = value;
            }
        }

        public Func<IEnumerable<IAdductMatchDetails>, IAggregatedMatches> AdductAggregator
        {
            get
            {
                return this.ViewModel.AdductAggregator;
            }

            set
            {
                this.ViewModel.AdductAggregator = value;
            }
        }

        public IRecordPluginUsageData UsageDataRecorder
        {
            get
            {
                return this.ViewModel.UsageDataRecorder;
            }

            set
            {
                this.ViewModel.UsageDataRecorder = value;
                // Besides storing the recorder, subscribes to the view model's profile-change
                // stream so each later change is logged as a ProfileChanged action with the
                // profile's tracking string in a Profile attribute. Each assignment adds another
                // subscription, and the returned subscription is neither kept nor disposed here.
                this.ViewModel.SearchProfileChanged.Subscribe(
                    _ =>
                        {
                            // Events that arrive while the view model has no current profile are
                            // ignored.
                            if (this.ViewModel.CurrentSearchProfile != null)
                            {
                                // Reads UsageDataRecorder through the property at event time,
                                // which means the view model's current recorder rather than the
                                // value captured when subscribing.
                                UsageDataRecorder.RecordAction(
                                    new RecordPluginUserAction(
                                        "ProfileChanged",
                                        null,
                                        new XAttribute(
                                            "Profile",
                                            this.ViewModel.CurrentSearchProfile.ExperienceTrackingString())));
                            }
                        });
            }
        }

        public bool HasDriftTimeData
        {
            get
            {
                return this.ViewModel.HasDriftTimeData;
            }

            set
            {
                this.ViewModel.HasDriftTimeData = value;
            }
        }

        #endregion
        
        /// <summary>
        /// Every forwarding member goes through this property, so whichever member is touched first
        /// is the one that creates the view model.
        /// </summary>
        protected T ViewModel
        {
            get
            {
                return this.viewModel.Value;
            }
        }

        public IObservable<object> FilterChanged
        {
            get
            {
                return this.ViewModel.FilterChanged;
            }

            set
            {
                this.ViewModel.FilterChanged = value;
            }
        }

        /// <summary>
        /// Delegates to the view model's SearchCommand with a null parameter, so that command must
        /// not depend on receiving an argument.
        /// </summary>
        public void Search()
        {
            this.ViewModel.SearchCommand.Execute(null);
        }
    }
}
