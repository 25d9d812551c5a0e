// Stand-in for the maker's Pritelio.Atlanta.MVVM library, which cannot be had: only the members
// this project calls, written from its callers.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq.Expressions;
using System.Windows.Input;
using ReactiveUI;

namespace Pritelio.Atlanta.MVVM
{
    /// <summary>
    /// A base for objects that notify bindings of property changes.
    /// </summary>
    public abstract class BindableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(((MemberExpression)property.Body).Member.Name));
            }
        }
    }

    /// <summary>
    /// A command that runs a delegate, when an optional predicate allows it.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> execute;
        private readonly Predicate<object> canExecute;

        public RelayCommand(Action<object> execute, Predicate<object> canExecute = null)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return canExecute == null || canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            execute(parameter);
        }
    }

    /// <summary>
    /// An entry for a positive number: the text typed is parsed into Value, and an empty,
    /// unparsable or non-positive text makes it invalid with an error from the formats, which
    /// take the entry's name as {0}.
    /// </summary>
    public class PositiveDoubleViewModel : ReactiveObject
    {
        private readonly string name;
        private string text;
        private double value;
        private bool isValid = true;
        private string error;

        public PositiveDoubleViewModel(string name, double value)
        {
            this.name = name;
            this.value = value;
            text = value.ToString(CultureInfo.CurrentCulture);
            ErrorFormatForParsingFailure = "{0} must be a positive number.";
            ErrorFormatForMissingValue = "Please enter a value for {0}.";
        }

        public string ErrorFormatForParsingFailure { get; set; }

        public string ErrorFormatForMissingValue { get; set; }

        public string Text
        {
            get { return text; }
            set
            {
                this.RaiseAndSetIfChanged(ref text, value);
                double parsed;
                if (string.IsNullOrWhiteSpace(value))
                {
                    Error = string.Format(CultureInfo.CurrentCulture, ErrorFormatForMissingValue, name);
                }
                else if (!double.TryParse(value, NumberStyles.Float, CultureInfo.CurrentCulture, out parsed) || !(parsed > 0))
                {
                    Error = string.Format(CultureInfo.CurrentCulture, ErrorFormatForParsingFailure, name);
                }
                else
                {
                    Error = null;
                    Value = parsed;
                }

                IsValid = Error == null;
            }
        }

        public double Value
        {
            get { return value; }
            private set { this.RaiseAndSetIfChanged(ref this.value, value); }
        }

        public string Error
        {
            get { return error; }
            private set { this.RaiseAndSetIfChanged(ref error, value); }
        }

        public bool IsValid
        {
            get { return isValid; }
            private set { this.RaiseAndSetIfChanged(ref isValid, value); }
        }
    }
}
