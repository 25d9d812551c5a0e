/*
 * Edits a tolerance that has a value, a tolerance type and an enabled flag. The numeric value and
 * its validation live in an embedded PositiveDoubleViewModel. That model's IsValid is copied into
 * this object's IsValid through a subscription made in the constructor. The Tolerance property
 * builds a new Tolerance from the current flag, value and type each time it is read. The
 * error-format properties forward to the embedded model.
 */
using System;
using Pritelio.Atlanta.MVVM;
using ReactiveUI;
using System.Collections.Generic;

namespace Pritelio.Metabolomics.Search
{
	public class DoubleWithToleranceTypeViewModel : ReactiveObject, IValidatable
	{
		private readonly string name;
		private readonly bool optional;
		private readonly IEnumerable<ToleranceType> toleranceTypes;
		private readonly PositiveDoubleViewModel valueViewModel;

		private ToleranceType selectedToleranceType;
		private bool enabled;
		private bool isValid;
		private bool toleranceTypeIsFixed;

		public DoubleWithToleranceTypeViewModel(string name, bool optional, IEnumerable<ToleranceType> toleranceTypes, Tolerance defaultValue)
		{
			this.name = name;
			this.optional = optional;
			this.toleranceTypes = toleranceTypes;

			// The fields are assigned directly, so construction raises no change notifications.
			this.selectedToleranceType = defaultValue.Type;
			this.valueViewModel = new PositiveDoubleViewModel(name, defaultValue.Value);
			// WhenAny emits the current value on subscription, so IsValid starts in step with the
			// embedded model before any edit.
			valueViewModel.WhenAny(vm => vm.IsValid, x => x.Value).Subscribe(x => IsValid = x);
			this.enabled = defaultValue.Enabled;
		}

		public bool Optional
		{
			get { return optional; }
		}

		public IEnumerable<ToleranceType> ToleranceTypes
		{
			get { return toleranceTypes; }
		}

		public bool Enabled
		{
			get { return enabled; }
			set { this.RaiseAndSetIfChanged(ref enabled, value); }
		}

		public ToleranceType SelectedToleranceType
		{
			get { return selectedToleranceType; }
			set { this.RaiseAndSetIfChanged(ref selectedToleranceType, value); }
		}

		/// <summary>
		/// This is only stored and notified; nothing here reads it.
		/// </summary>
		public bool ToleranceTypeIsFixed
		{
			get { return toleranceTypeIsFixed; }
			set { this.RaiseAndSetIfChanged(ref toleranceTypeIsFixed, value); }
		}

		public PositiveDoubleViewModel ValueViewModel
		{
			get { return valueViewModel; }
		}

		public double Value
		{
			// This reads straight through to the embedded model, and no notification is raised
			// here when that value changes.
			get { return valueViewModel.Value; }
		}

		public bool IsValid
		{
			get { return isValid; }
			set { this.RaiseAndSetIfChanged(ref isValid, value); }
		}

		public string Name
		{
			get { return name; }
		}

		public Tolerance Tolerance
		{
			get { return new Tolerance(enabled, valueViewModel.Value, selectedToleranceType); }
		}


		#region IValidatable (passthru to embedded double view model)

		public string ErrorFormatForParsingFailure
		{
			get { return valueViewModel.ErrorFormatForParsingFailure; }
			set { valueViewModel.ErrorFormatForParsingFailure = value; }
		}

		public string ErrorFormatForMissingValue
		{
			get { return valueViewModel.ErrorFormatForMissingValue; }
			set { valueViewModel.ErrorFormatForMissingValue = value; }
		}
		#endregion
	}
}
