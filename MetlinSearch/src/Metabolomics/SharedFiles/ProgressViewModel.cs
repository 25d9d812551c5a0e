/*
 * Base for a cancellable background job with progress reporting. StartProcess runs DoProcess on a
 * pool task, and the subclass reports progress by setting PercentComplete. That setter throws
 * ProcessCanceledException once ProcessCanceled is set, which unwinds DoProcess. Every exit path
 * raises Finished on UiDispatcher, so UiDispatcher must be set before StartProcess. Success then
 * calls OnSuccess, cancellation ends quietly, and any other exception is rethrown so the task
 * faults and OnFailed runs.
 */
using System;
using Pritelio.Atlanta.MVVM;
using System.Windows.Input;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace Metabolomics.SharedFiles
{
    abstract class ProgressViewModel : BindableObject
    {
        double percentComplete;
        string title;

        public event EventHandler Finished;

        protected abstract void OnFailed(Exception exception);
        protected abstract void DoProcess(Dispatcher uiDispatcher);
        protected abstract void OnSuccess(Dispatcher uiDispatcher);

        public Dispatcher UiDispatcher
        {
            get;
            set;
        }

        public void StartProcess()
        {
            // task.Exception is an AggregateException that wraps the exception RunProcess rethrew.
            Task.Factory
                .StartNew(RunProcess)
                .ContinueWith(task => OnFailed(task.Exception), TaskContinuationOptions.OnlyOnFaulted);
        }

        void RunProcess()
        {
            try
            {
                DoProcess(UiDispatcher);
                // Invoke is synchronous, so Finished handlers have run, closing the progress
                // window, before OnSuccess hands over results.
                UiDispatcher.Invoke(() => Finished(this, new EventArgs()));
                OnSuccess(UiDispatcher);
            }
            catch (ProcessCanceledException)
            {
                UiDispatcher.Invoke(() => Finished(this, new EventArgs()));
            }
            catch (Exception)
            {
                UiDispatcher.Invoke(() => Finished(this, new EventArgs()));
                throw;
            }
        }

        public ICommand CancelProcess
        {
            get
            {
                // Each read returns a new command that only sets the flag; the job stops at its
                // next progress update.
                return new RelayCommand(param => ProcessCanceled = true);
            }
        }

        public bool ProcessCanceled
        {
            get;
            set;
        }

        public string Title
        {
            get { return title; }
            protected set { title = value; }
        }

        /// <summary>
        /// Setting progress also checks for cancellation: the setter throws
        /// ProcessCanceledException on the worker thread, which is how DoProcess is stopped. The
        /// field is written and announced on the UI thread.
        /// </summary>
        public double PercentComplete
        {
            get { return percentComplete; }
            set
            {
                if (ProcessCanceled)
                {
                    throw new ProcessCanceledException();
                }

                UiDispatcher.Invoke(() =>
                {
                    percentComplete = value;
                    RaisePropertyChanged(() => PercentComplete);
                });
            }
        }

    }
}
