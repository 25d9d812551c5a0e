/*
 * Drives MetabolomicsSearchEngine with hand-built compounds, features and MSP library entries.
 * PerformMassBasedSearch produces candidate results, and PerformMsmsDatabaseSearch then writes
 * fragmentation scores and database status into those same result objects. Each test builds its
 * own engine, so no state is shared between tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Pritelio.Metabolomics.Data;
using Pritelio.Metabolomics.Search;
using Xunit;

namespace MetabolomicsSearch.Tests
{
    public class SearchEngineTests
    {
        /// <summary>
        /// Given to both the retention-time and CCS limits in Engine; no feature here sets a
        /// retention time or a CCS value.
        /// </summary>
        static readonly Tolerance Off = new Tolerance(false, 1, ToleranceType.Percent);

        static PossibleCompoundIdentification Compound(string id, double mass)
        {
            return new PossibleCompoundIdentification { CompoundId = id, IdFieldName = "HMDB", NeutralMass = mass, AdditionalProperties = new AdditionalProperties() };
        }

        /// <summary>
        /// Each engine searches the charge-1 proton and sodium adducts within 10 ppm. The Lazy
        /// builds the supplement list only when it is first read.
        /// </summary>
        static MetabolomicsSearchEngine Engine(IEnumerable<IPossibleCompoundIdentification> compounds, params ICompoundSupplement[] supplements)
        {
            return new MetabolomicsSearchEngine(compounds, new Lazy<List<ICompoundSupplement>>(() => supplements.ToList()),
                new[] { Adduct.ProtonAdduct, Adduct.SodiumAdduct }, RelativeRange.PartsPerMillion(10),
                new RetentionTimeSearchLimit(Off), new CcsSearchLimit(Off, true));
        }

        [Fact]
        public void KnownNeutralMassFindsTheCompoundsInsideThePpmWindow()
        {
            // At 10 ppm the window around 180.0634 is about ±0.0018. Near is 0.0006 away (about
            // 3.3 ppm) and is kept; far is 0.0066 away (about 37 ppm) and is dropped.
            var engine = Engine(new[] { Compound("exact", 180.0634), Compound("near", 180.0640), Compound("far", 180.0700) });
            var tracker = new SearchProgressTracker();

            var results = engine.PerformMassBasedSearch(new SearchedCompound(new Feature { AdductedMz = 181.0707, AdductName = "[M+H]+" }) { NeutralMass = 180.0634 }, tracker).ToList();

            Assert.Equal(new[] { "exact", "near" }, results.Select(r => r.CompoundId));
            // The zero-error hit is expected to score 20, and the 3.3 ppm hit is expected to score
            // less.
            Assert.Equal(20, results[0].Score.Value, 6);
            Assert.True(results[1].Score < results[0].Score);
            Assert.Equal("[M+H]+", results[0].AdductSearchResults.Single().AdductName);
            Assert.Equal(1, tracker.MassesSearched);
        }

        [Fact]
        public void UnknownNeutralMassKeepsACandidateOnlyWhenEveryFeatureFitsAnAdductOfItsCharge()
        {
            var engine = Engine(new[] { Compound("glucose", 180.0634) });
            // With no NeutralMass the mass is derived per adduct: 181.0707 − 1.007276 = 180.063424
            // for [M+H]+, and 203.0526 − 22.989218 = 180.063382 for [M+Na]+, both within 10 ppm of
            // glucose.
            var protonated = new Feature { AdductedMz = 181.0707 };
            var sodiated = new Feature { AdductedMz = 203.0526 };
            // This has the same m/z at charge 2. Since only charge-1 adducts are supplied, this
            // feature is expected to leave the compound with no candidate.
            var doublyCharged = new Feature { AdductedMz = 203.0526, Charge = 2 };

            var found = engine.PerformMassBasedSearch(new SearchedCompound(protonated, sodiated), new SearchProgressTracker()).Single();
            var none = engine.PerformMassBasedSearch(new SearchedCompound(protonated, doublyCharged), new SearchProgressTracker());

            Assert.Equal("glucose", found.CompoundId);
            Assert.Equal(new[] { "[M+H]+", "[M+Na]+" }, found.AdductSearchResults.Select(a => a.AdductName));
            Assert.True(found.Score > 0);
            Assert.Empty(none);
        }

        static MspCompoundSupplement LibraryEntry(string id)
        {
            var entry = new MspCompoundSupplement();
            entry.SetField("Name", "Glucose");
            entry.SetField("HMDB", id);
            entry.AppendPeakData(new[] { new DatabaseMsmsFragment(85.029, 80), new DatabaseMsmsFragment(127.039, 40), new DatabaseMsmsFragment(181.071, 100) });
            return entry;
        }

        [Fact]
        public void MsmsDatabaseSearchScoresMatchingSpectraAndZeroWithoutAnEntry()
        {
            // Fragments match within ±0.01. 85.03, 127.04 and 181.07 each lie 0.001 from an entry
            // peak, which gives the three matches asserted below.
            var parameters = new FragmentationSearchParameters(doSupplementDatabaseSearch: true, supplementDatabaseMassRange: new PlusOrMinus(0.01));
            var feature = new Feature { AdductedMz = 181.0707, AdductName = "[M+H]+", Fragments = new[] { Tuple.Create(85.03, 100.0), Tuple.Create(127.04, 50.0), Tuple.Create(181.07, 90.0) } };
            var searched = new SearchedCompound(feature) { NeutralMass = 180.0634 };
            var matched = Engine(new[] { Compound("HMDB0000122", 180.0634) }, LibraryEntry("HMDB0000122")).PerformMassBasedSearch(searched, new SearchProgressTracker()).ToList();
            // The entry's HMDB id differs from the compound's id, so no spectrum is linked to the
            // result.
            var unmatched = Engine(new[] { Compound("HMDB0000122", 180.0634) }, LibraryEntry("HMDB0000999")).PerformMassBasedSearch(searched, new SearchProgressTracker()).ToList();

            // A fresh engine with no compounds still finds spectra, because this step reads its
            // supplements and the results passed in, and writes its scores into those results.
            Engine(new IPossibleCompoundIdentification[0], LibraryEntry("HMDB0000122")).PerformMsmsDatabaseSearch(matched, parameters, CancellationToken.None, AggregatedMatches.Join);
            Engine(new IPossibleCompoundIdentification[0], LibraryEntry("HMDB0000999")).PerformMsmsDatabaseSearch(unmatched, parameters, CancellationToken.None, AggregatedMatches.Join);

            Assert.InRange(matched[0].FragmentationScore, 99, 100);
            Assert.Equal(MsmsDatabaseSearchStatuses.SpectraFoundForExperimentalAdducts, matched[0].DatabaseSearchStatus);
            Assert.Equal(3, matched[0].AdductSearchResults.Single().MatchedMsms.Count());
            Assert.Equal(0, unmatched[0].FragmentationScore);
            // Without a matching entry the score stays 0 and the status stays NotAttempted.
            Assert.Equal(MsmsDatabaseSearchStatuses.NotAttempted, unmatched[0].DatabaseSearchStatus);
        }

        [Fact]
        public void LibraryEntryForAnotherAdductIsMarkedAsNonExperimental()
        {
            var parameters = new FragmentationSearchParameters(doSupplementDatabaseSearch: true, supplementDatabaseMassRange: new PlusOrMinus(0.01));
            var feature = new Feature { AdductedMz = 181.0707, AdductName = "[M+H]+", Fragments = new[] { Tuple.Create(85.03, 100.0) } };
            var entry = LibraryEntry("HMDB0000122");
            // This precursor type differs from the feature's [M+H]+, so the spectrum comes from an
            // adduct that was not observed. The test expects the result to still count as valid.
            entry.SetField("Precursor_type", "[M+Na]+");
            var engine = Engine(new[] { Compound("HMDB0000122", 180.0634) }, entry);
            var results = engine.PerformMassBasedSearch(new SearchedCompound(feature) { NeutralMass = 180.0634 }, new SearchProgressTracker()).ToList();

            engine.PerformMsmsDatabaseSearch(results, parameters, CancellationToken.None, AggregatedMatches.Join);

            Assert.Equal(MsmsDatabaseSearchStatuses.SpectraFoundForNonExperimentalAdducts, results[0].DatabaseSearchStatus);
            Assert.False(results[0].IsInvalidMsMsDatabaseSearchResult());
        }
    }
}
