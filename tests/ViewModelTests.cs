/*
 * Checks two search-settings view models. One is a tolerance entry whose validity and Tolerance
 * follow the typed text and the enabled flag. The other is a search description that drops listed
 * keys from its tracking string.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using ExtensionMethods;
using Pritelio.Metabolomics.Search;
using Xunit;

namespace MetabolomicsSearch.Tests
{
    public class ViewModelTests
    {
        [Fact]
        public void InvalidEntryTurnsIsValidAndAllValidFalseAndToleranceFollowsTheEntry()
        {
            var ppm = new DoubleWithToleranceTypeViewModel("Mass", false, new[] { ToleranceType.PartsPerMillion }, new Tolerance(true, 10, ToleranceType.PartsPerMillion));
            var ccs = new DoubleWithToleranceTypeViewModel("CCS", true, new[] { ToleranceType.Percent }, new Tolerance(false, 2, ToleranceType.Percent));
            var allValid = new List<bool>();
            // AllValid emits true first, then false once the mass text cannot be parsed, then true
            // again after "5". Disabling the entry adds no further value.
            new IValidatable[] { ppm, ccs }.AllValid().Subscribe(allValid.Add);

            ppm.ValueViewModel.Text = "not a number";
            var invalid = ppm.IsValid;
            ppm.ValueViewModel.Text = "5";
            ppm.Enabled = false;

            Assert.False(invalid);
            Assert.Equal(new[] { true, false, true }, allValid);
            Assert.True(ppm.IsValid);
            Assert.Equal(5, ppm.Tolerance.Value);
            Assert.False(ppm.Tolerance.Enabled);
            Assert.Equal(ToleranceType.PartsPerMillion, ppm.Tolerance.Type);
        }

        [Fact]
        public void ExperienceTrackingStringLeavesOutSensitiveKeys()
        {
            var description = new OrderedDictionary { { "Database", "HMDB" }, { "Path", @"C:\private\db.sqlite" }, { "Adducts", "[M+H]+" } };

            // Keys named in the third argument are skipped. The remaining entries are joined as
            // key=value with "; " in insertion order.
            var tracked = new MetabolomicsSearchDescription(description, new OrderedDictionary(), new[] { "Path" }).ExperienceTrackingString();

            Assert.Equal("Database=HMDB; Adducts=[M+H]+", tracked);
        }
    }
}
