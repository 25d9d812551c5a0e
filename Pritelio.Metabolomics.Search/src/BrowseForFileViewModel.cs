/*
 * Lets the user choose a file through an open-file dialog and validates the chosen path. Each
 * ChosenPath change, combined with the latest validation flag, reruns CheckFilePath, which sets
 * Error; IsValid follows Error, true only while it is null or empty. No validation happens until
 * shouldValidateObservable has produced a value. The dialog is built once in the constructor and
 * reused by each Browse.
 */
using Microsoft.Win32;
using Pritelio.Atlanta.MVVM;
using Pritelio.Rothbury.Core;
using ReactiveUI;
using System;
using System.Reactive.Linq;
using System.Linq;

namespace Pritelio.Metabolomics.Search
{
    public class BrowseForFileViewModel : ReactiveObject, IValidatable
    {
        private readonly string filter;
        private readonly OpenFileDialog openFileDialog;
        private readonly IFileInfoFactory factory;
        private readonly IObservable<string> chosenPathChanged;
        /// <summary>
        /// Used in the error messages; its setter raises no change notification, so changing it
        /// does not rerun validation.
        /// </summary>
        private string descriptionOfFile = "database file";

        private string chosenPath;
        private readonly Func<string> getDefaultPath;
        private string error;
        private bool isValid;

        public BrowseForFileViewModel(string initialPath, Func<string> getDefaultPath, string filter,
            IObservable<bool> shouldValidateObservable, IFileInfoFactory factory)
        {
            this.filter = filter;
            this.factory = factory;
            this.chosenPath = initialPath;
            this.getDefaultPath = getDefaultPath;

            this.chosenPathChanged =
                this.WhenAny(me => me.ChosenPath, v => v.Value);

            // WhenAny emits the current path on subscription, so CombineLatest validates as soon
            // as the flag first arrives; the selector drops the path and CheckFilePath reads the
            // field itself.
            this.chosenPathChanged.CombineLatest(shouldValidateObservable, (_, shouldValidate) => shouldValidate).Subscribe(
                this.CheckFilePath);
            // Must follow the filter and getDefaultPath assignments, since CreateFileDialog reads
            // both.
            this.openFileDialog = this.CreateFileDialog(initialPath);
            this.BrowseCommand = new RelayCommand(_ => this.Browse());

            // Empty or null Error means valid; any message makes IsValid false.
            this.WhenAny(me => me.Error, x => x.Value).Select(string.IsNullOrEmpty).Subscribe(empty=>this.IsValid=empty);
        }

        #region bindable properties
        public RelayCommand BrowseCommand
        {
            get;
            private set;
        }
        public string ChosenPath
        {
            get { return this.chosenPath; }
            set { this.RaiseAndSetIfChanged(ref this.chosenPath, value); }
        }
        public string Error
        {
            get { return this.error; }
            set { this.RaiseAndSetIfChanged(ref this.error, value); }
        }
        public bool IsValid
        {
            get { return this.isValid; }
            set { this.RaiseAndSetIfChanged(ref this.isValid, value); }
        }
        public string DescriptionOfFile
        {
            get { return this.descriptionOfFile; }
            set { this.descriptionOfFile = value; }
        }
        #endregion

        public IObservable<string> ChosenPathChanged
        {
            get { return this.chosenPathChanged; }
        }

        private void Browse()
        {
            var dialogResult = this.openFileDialog.ShowDialog();
            // ShowDialog returns a nullable bool; cancel or null leaves the path unchanged.
            if (dialogResult == true)
                this.ChosenPath = this.openFileDialog.FileName;
        }
        private void CheckFilePath(bool shouldValidate)
        {
            // Turning validation off clears the error, so IsValid becomes true whatever the path.
            if (!shouldValidate)
            {
                this.Error = string.Empty;
                return;
            }

            if (string.IsNullOrEmpty(this.chosenPath))
            {
                this.Error = string.Format("Please select a {0}.", this.descriptionOfFile);
                return;
            }

            bool exists;
            // Any exception from creating the file info or reading Exists is treated as a missing
            // file.
            try
            {
                var db = this.factory.Create(this.ChosenPath);
                exists = db.Exists;
            }
            catch (Exception)
            {
                exists = false;
            }

            this.Error = exists ? string.Empty : string.Format("Cannot find the {0}.", this.descriptionOfFile);
        }
        private OpenFileDialog CreateFileDialog(string initialPath)
        {
            var ofd = new OpenFileDialog { FileName = initialPath, Filter = this.filter };
            // The default directory is used only without an initial path, and getDefaultPath is
            // invoked just this once.
            if (string.IsNullOrEmpty(initialPath))
                ofd.InitialDirectory = this.getDefaultPath.Invoke();
            return ofd;
        }
    }
}
