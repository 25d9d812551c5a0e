namespace Extensions.SharedComponents
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Threading;

    /// <summary>
    /// Shows a progress bar.
    /// </summary>
    [SuppressMessage("Sonar.CodeSmell", "S2436:Classes and methods should not have too many generic parameters", Justification = "This class contains the generated code from Visual Studio")]
    [SuppressMessage("Sonar.CodeSmell", "S110:Inheritance tree of classes should not be too deep", Justification = "This class contains the generated code from Visual Studio")]
    public partial class ProgressView
    {
        /// <summary>
        /// Indicates whether clicking the close button is equivalent to clicking cancel.
        /// </summary>
        private bool closeMeansCancel;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProgressView"/> class.
        /// </summary>
        /// <param name="viewModel">The object to use as view model.</param>
        public ProgressView(ProgressViewModel viewModel)
        {
            // Starts true so the window's close button cancels the work instead of closing while
            // it runs; only ProcessFinished clears it.
            closeMeansCancel = true;
            this.ViewModel = viewModel;
            // Subscribed before the view model can start, so the finish notice always reaches this
            // window.
            this.ViewModel.Finished += this.ProcessFinished;
            // The constructor runs on the UI thread, so this captures the dispatcher the
            // background work must marshal through.
            this.ViewModel.UiDispatcher = Dispatcher.CurrentDispatcher;
            this.DataContext = this.ViewModel;
            this.InitializeComponent();
            // Work starts only once the window is loaded; ProcessFinished checks IsLoaded before
            // closing, which this ordering makes true.
            Loaded += (s, e) => OnLoaded();
        }

        /// <summary>
        /// Gets the view model for this view.
        /// </summary>
        public ProgressViewModel ViewModel { get; private set; }
        #region overrides

        /// <summary>
        /// Overridden to handle clicking the close button.
        /// </summary>
        /// <param name="e">Provides data for the <see cref="Window.Closing" /> event.</param>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);
            // While work runs, closing only raises the cancel flag and keeps the window open; the
            // window closes later when the process reports finished.
            if (this.closeMeansCancel)
            {
                this.ViewModel.ProcessCanceled = true;
                e.Cancel = true;
            }
        }
        #endregion

        /// <summary>
        /// Called when process is finished, because OK was clicked or it was canceled by Cancel button.
        /// </summary>
        /// <param name="sender">The object invoking this method.</param>
        /// <param name="e">Extra data.</param>
        private void ProcessFinished(object sender, EventArgs e)
        {
            // Cleared first so the Close call below passes through OnClosing without being
            // cancelled again.
            this.closeMeansCancel = false;
            if (this.IsLoaded)
            {
                this.Close();
            }
        }

        /// <summary>
        /// Starts doing the work when it has completed loading into Dispatcher.
        /// </summary>
        private void OnLoaded()
        {
            this.ViewModel.StartProcess();
        }
    }
}
