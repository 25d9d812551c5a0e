namespace Extensions.SharedComponents
{
    using System;
    using System.Runtime.Serialization;
    using System.Threading;
    using System.Windows.Input;
    using Pritelio.Atlanta.MVVM;
    using System.Windows.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// View-model for any process with a progress bar, running in background.
    /// </summary>
    public abstract class ProgressViewModel : BindableObject, IProgress
    {
        /// <summary>
        /// Progress percentage of the work.
        /// </summary>
        private int percentComplete;

        /// <summary>
        /// handles the finished event
        /// </summary>
        private EventHandler finished;

        /// <summary>
        /// Title of the window.
        /// </summary>
        private string title;

        /// <summary>
        /// Whether the progress bar shows no known total.
        /// </summary>
        protected bool isIndeterminate;

        /// <summary>
        /// Occurs when the process has finished.
        /// </summary>
        public event EventHandler Finished
        {
            // Lock-free subscribe: retries until no other thread replaced the delegate between the
            // read and the swap.
            add
            {
                EventHandler oldHandler;
                EventHandler updatedHandler;
                do
                {
                    oldHandler = finished;
                    updatedHandler = (EventHandler)Delegate.Combine(oldHandler, value);
                } while (Interlocked.CompareExchange(ref finished, updatedHandler, oldHandler) != oldHandler);
            }
            // Same compare-and-swap loop as add, so concurrent removes and adds never lose a
            // handler.
            remove
            {
                EventHandler oldHandler;
                EventHandler updatedHandler;
                do
                {
                    oldHandler = finished;
                    updatedHandler = (EventHandler)Delegate.Remove(oldHandler, value);
                } while (Interlocked.CompareExchange(ref finished, updatedHandler, oldHandler) != oldHandler);
            }
        }

        /// <summary>
        /// Gets or sets the UI Dispatcher.
        /// </summary>
        public Dispatcher UiDispatcher { get; set; }

        /// <summary>
        /// Starts processing.
        /// </summary>
        public void StartProcess()
        {
            // Work runs on a pool thread; OnFailed is called only when RunProcess throws something
            // other than a cancel, with the AggregateException wrapping it.
            Task.Factory.StartNew(this.RunProcess)
                .ContinueWith(
                    task => this.OnFailed(task.Exception),
                    TaskContinuationOptions.OnlyOnFaulted);
        }

        /// <summary>
        /// Starts process.
        /// </summary>
        private void RunProcess()
        {
            try
            {
                this.DoProcess(this.UiDispatcher);
                // Finished is raised on the UI thread before OnSuccess, so the window closes
                // first. It throws if no handler is subscribed.
                this.UiDispatcher.Invoke(new Action(() => finished(this, new EventArgs())));
                this.OnSuccess(this.UiDispatcher);
            }
            catch (ProcessCanceledException)
            {
                // A cancel is not a failure: the window is closed and neither OnSuccess nor
                // OnFailed runs.
                this.UiDispatcher.Invoke(new Action(() => finished(this, new EventArgs())));
            }
            catch (Exception)
            {
                this.UiDispatcher.Invoke(new Action(() => finished(this, new EventArgs())));
                // Rethrown after closing the window so the task faults and the continuation calls
                // OnFailed.
                throw;
            }
        }

        /// <summary>
        /// Handles the failing case.
        /// </summary>
        /// <param name="exception">If not <c>null</c> it contains information about the error that caused the process to fail.</param>
        protected abstract void OnFailed(Exception exception);

        /// <summary>
        /// Do whatever should be done currently, reporting the progress by assigning to the PercentComplete property.
        /// </summary>
        /// <param name="uiDispatcher">UI dispatcher in case UI has to be updated</param>
        protected abstract void DoProcess(Dispatcher uiDispatcher);

        /// <summary>
        /// Do whatever should be done on success step.
        /// </summary>
        /// <param name="uiDispatcher">Dispatcher for UI actions</param>
        protected abstract void OnSuccess(Dispatcher uiDispatcher);

        /// <summary>
        /// Gets a command that cancels the process.
        /// </summary>
        public ICommand CancelProcess
        {
            // Runs OnCancel, which sets the flag; the work stops the next time it assigns
            // PercentComplete.
            get { return new RelayCommand(param => OnCancel()); }
        }

        /// <summary>
        /// Marks the process as canceled by the user.
        /// </summary>
        protected virtual void OnCancel()
        {
            ProcessCanceled = true;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the process is canceled by the user
        /// </summary>
        public bool ProcessCanceled { get; set; }

        /// <summary>
        /// Gets the title of the window.
        /// </summary>
        public string Title
        {
            get
            {
                return title;
            }

            set
            {
                title = value;
                RaisePropertyChanged(() => Title);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the progress has no known total.
        /// </summary>
        public bool IsIndeterminate
        {
            get
            {
                return isIndeterminate;
            }

            set
            {
                isIndeterminate = value;
                RaisePropertyChanged(() => IsIndeterminate);
            }
        }

        /// <summary>
        /// Gets or sets the progress percentage of the work.
        /// </summary>
        public double PercentComplete
        {
            get
            {
                return this.percentComplete;
            }

            set
            {
                // Cancellation is checked on every progress report, so work that never reports
                // progress cannot be cancelled.
                if (ProcessCanceled)
                {
                    throw new ProcessCanceledException();                    
                }

                // Rounded to whole percent, e.g. 42.4 and 42.49 both give 42, so the UI is updated
                // only when the shown value changes.
                int newValue = (int)Math.Round(value);
                if (newValue != this.percentComplete)
                {
                    // Blocks the worker until the UI thread has stored and announced the value.
                    UiDispatcher.Invoke(new Action(() =>
                    {
                        this.percentComplete = newValue;
                        RaisePropertyChanged(() => PercentComplete);
                    }));
                }
            }
        }
    }

    /// <summary>
    /// Exception to communicate that a task has been canceled.
    /// </summary>
    [System.Serializable]
    internal class ProcessCanceledException : Exception
    {
        //
        // For guidelines regarding the creation of new exception types, see
        //    http://msdn.microsoft.com/library/default.asp?url=/library/en-us/cpgenref/html/cpconerrorraisinghandlingguidelines.asp
        // and
        //    http://msdn.microsoft.com/library/default.asp?url=/library/en-us/dncscol/html/csharp07192001.asp
        //

        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessCanceledException"/> class.
        /// </summary>
        public ProcessCanceledException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessCanceledException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public ProcessCanceledException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessCanceledException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">The exception that is the cause of the current exception.</param>
        public ProcessCanceledException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessCanceledException"/> class.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="System.Runtime.Serialization.StreamingContext"/> that contains contextual information about the source or destination.</param>
        protected ProcessCanceledException(SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }
}
