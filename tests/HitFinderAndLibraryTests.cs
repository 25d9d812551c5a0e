/*
 * Checks how features and searched compounds are chosen for a hit by m/z range, charge, retention
 * time, mass and scan number. Also checks when a library entry is valid and which adduct name it
 * carries.
 */
using System;
using System.Linq;
using Pritelio.Metabolomics.Search;
using Xunit;

namespace MetabolomicsSearch.Tests
{
    public class HitFinderAndLibraryTests
    {
        class TraceHit : MsmsTraceHit
        {
        }

        [Fact]
        public void FeatureFinderTakesTheClosestMassWithinMzChargeTimeAndScan()
        {
            var close = new HostFeature { IdentifierValue = 1, Mz = 181.0707, StartMz = 181.06, EndMz = 181.08, RetentionTime = TimeSpan.FromMinutes(3), RetentionTimeWindow = TimeSpan.FromMinutes(0.5), MsmsTraces = new[] { new TraceHit { ScanNumber = 12 } } };
            var farther = new HostFeature { IdentifierValue = 2, Mz = 181.0750, StartMz = 181.06, EndMz = 181.08, RetentionTime = TimeSpan.FromMinutes(3), RetentionTimeWindow = TimeSpan.FromMinutes(0.5) };
            var finder = new FeatureForSearchHitFinder(new[] { farther, close });

            // 3.5 min lies on the edge of 3 ± 0.5 and is accepted. Given 181.0707, the exact m/z
            // of close wins over farther, which is 0.0043 away.
            Assert.Same(close, finder.FindBest(181.07, 1, TimeSpan.FromMinutes(3.5), 181.0707, null));
            Assert.Same(close, finder.FindBest(181.07, 1, TimeSpan.FromMinutes(3), null, 12));
            // With neither a mass nor a scan number, farther is expected even though close lies
            // nearer 181.07.
            Assert.Same(farther, finder.FindBest(181.07, 1, TimeSpan.FromMinutes(3), null, null));
            // Charge 2, then 3.6 min, then 181.09 each fall outside one of the features' limits.
            Assert.Null(finder.FindBest(181.07, 2, TimeSpan.FromMinutes(3), null, null));
            Assert.Null(finder.FindBest(181.07, 1, TimeSpan.FromMinutes(3.6), null, null));
            Assert.Null(finder.FindBest(181.09, 1, TimeSpan.FromMinutes(3), null, null));
        }

        [Fact]
        public void CompoundFinderTakesTheClosestMassWithinMzChargeAndOneSecond()
        {
            var known = new SearchedCompound(new Feature { AdductedMz = 181.0707 }) { NeutralMass = 180.07, RetentionTime = TimeSpan.FromSeconds(60) };
            var unknown = new SearchedCompound(new Feature { AdductedMz = 181.0707 }) { RetentionTime = TimeSpan.FromSeconds(61) };
            var finder = new CompoundForSearchHitFinder(new[] { known, unknown });

            // Both compounds share the m/z and lie within one second of 60.5 s, yet the m/z
            // overload is expected to return unknown, the one without a neutral mass. The
            // mass-only overload finds known, whose neutral mass is set.
            Assert.Same(unknown, finder.FindBest(181.0707, 1, TimeSpan.FromSeconds(60.5), 181.07));
            Assert.Same(known, finder.FindBest(TimeSpan.FromSeconds(60.5), 180.0634));
            // 62.5 s is more than one second from both compounds.
            Assert.Null(finder.FindBest(181.0707, 1, TimeSpan.FromSeconds(62.5), null));
            Assert.Null(finder.FindBest(181.0708, 1, TimeSpan.FromSeconds(60), null));
        }

        [Fact]
        public void LibraryEntryIsValidOnlyWithANameAndItsDeclaredPeakCount()
        {
            var entry = new MspCompoundSupplement();
            entry.SetField("Name", "Glucose");
            entry.SetField("Num Peaks", "2");
            entry.AppendPeakData(new[] { new DatabaseMsmsFragment(85, 10), new DatabaseMsmsFragment(127, 20) });
            // This entry declares three peaks but appends none.
            var wrongCount = new MspCompoundSupplement();
            wrongCount.SetField("name", "Glucose");
            wrongCount.SetField("num peaks", "3");

            Assert.True(new MspEntryValidator(entry).IsValid);
            Assert.False(new MspEntryValidator(wrongCount).IsValid);
            Assert.Equal(string.Empty, entry.Adduct);
        }

        [Fact]
        public void AdductIsGuessedFromTheFirstFieldThatNamesOne()
        {
            var entry = new MspCompoundSupplement();
            entry.SetField("Synon", "glucose");
            entry.SetField("Name", "Glucose [M+Na]+");
            entry.SetField("Comments", "seen as [M+H]+");

            // Synon names no adduct, so the bracketed adduct in Name is taken ahead of the one in
            // Comments. The brackets and the trailing charge are dropped.
            Assert.Equal("M+Na", entry.Adduct);
            Assert.Equal("2M-H", new AdductNameParser().ExtractAdductName("dimer [2M-H]- ion"));
            // A bare adduct name with no brackets is not recognised.
            Assert.False(new AdductNameParser().ContainsAdductName("M+H"));
        }
    }
}
