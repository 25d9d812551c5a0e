/*
 * Runs the dataflow search chain end to end with stub stages, and checks the CCS window and the
 * CCS part of the score. The helper builds results whose compound has neutral mass 180.0634, with
 * one [M+H]+ adduct result per adducted feature.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks.Dataflow;
using Pritelio.Metabolomics.Search;
using Xunit;

namespace MetabolomicsSearch.Tests
{
    public class PipelineTests
    {
        /// <summary>
        /// A theoretical CCS, when one is given, is stored for [M+H]+. Without it, the result has
        /// no theoretical CCS to compare.
        /// </summary>
        static AdductedCompoundSearchResult Result(SearchedCompound searched, string id, bool calculateCcsScore = false, double? theoreticalCcs = null)
        {
            var properties = new AdditionalProperties();
            if (theoreticalCcs.HasValue)
                properties.AddCcs("[M+H]+", theoreticalCcs.Value);
            var compound = new PossibleCompoundIdentification { CompoundId = id, NeutralMass = 180.0634, AdditionalProperties = properties };
            var adducts = searched.AdductedFeatures.Select(f => (IAdductSearchResult)new AdductSearchResult(f, "[M+H]+", 180.0634)).ToList();
            return new AdductedCompoundSearchResult(searched, compound, adducts, new SearchScoreCalculator(searched, compound, false, calculateCcsScore, 180.0634, adducts));
        }

        [Fact]
        public void DataFlowSearchesEveryCompoundDropsInvalidMsmsResultsAndReportsProgress()
        {
            var progress = new Progress();
            var tracker = new SearchProgressTracker();
            var parameters = new FragmentationSearchParameters(doSupplementDatabaseSearch: true);
            var compounds = Enumerable.Range(0, 4).Select(_ => new SearchedCompound(new Feature { Fragments = new[] { Tuple.Create(85.0, 1.0) } })).ToList();
            var search = MetabolomicsSearchDataFlow.Create(c => new List<AdductedCompoundSearchResult> { Result((SearchedCompound)c, "valid"), Result((SearchedCompound)c, "invalid") }, CancellationToken.None);
            // This fragmentation stage throws if it runs, so the test also shows that it is
            // skipped when only the supplement database search is enabled.
            var last = search
                .AddTheoreticalFragmentation(_ => { throw new InvalidOperationException("disabled stage ran"); }, parameters, CancellationToken.None)
                .AddMsmsDatabaseMatching(results =>
                {
                    // The first result gets a fragmentation score. The second gets a spectra-found
                    // status with no score, and is the one expected to be dropped.
                    results[0].FragmentationScore = 50;
                    results[1].DatabaseSearchStatus = MsmsDatabaseSearchStatuses.SpectraFoundForExperimentalAdducts;
                }, parameters, CancellationToken.None)
                .AddProgressTracking(progress, compounds.Count, CancellationToken.None, tracker);
            var output = new List<AdductedCompoundSearchResult>();
            var collect = new ActionBlock<List<AdductedCompoundSearchResult>>(output.AddRange);
            // Propagating completion lets collect finish once the last stage does, and the wait
            // below depends on that.
            last.LinkTo(collect, new DataflowLinkOptions { PropagateCompletion = true });

            compounds.ForEach(c => search.Post(c));
            search.Complete();
            // The wait is bounded to ten seconds so that a stalled chain cannot hang the test.
            collect.Completion.Wait(TimeSpan.FromSeconds(10));

            Assert.Equal(Enumerable.Repeat("valid", 4), output.Select(r => r.CompoundId));
            Assert.Equal(4, tracker.CompoundsSearched);
            Assert.False(progress.IsIndeterminate);
            Assert.Equal(100, progress.PercentComplete, 6);
            Assert.Equal("Searching for identifications... (4/4 compounds)", progress.Title);
        }

        [Fact]
        public void CcsWindowPassesInsideTheToleranceOrWhenDisabledAndScoresTheBestPair()
        {
            var within = new SearchedCompound(new Feature { Ccs = 151 });
            var outside = new SearchedCompound(new Feature { Ccs = 160 });
            var limit = new CcsSearchLimit(new Tolerance(true, 2, ToleranceType.Percent), true);
            var scored = Result(within, "a", true, 150);

            // 151 against 150 is a 0.67 % error, inside the 2 % tolerance. 160 against 150 is 6.67
            // %, outside it.
            Assert.True(limit.IsInWindow(scored));
            Assert.False(limit.IsInWindow(Result(outside, "a", true, 150)));
            // A disabled limit passes whatever the measured value, and so does a result with no
            // theoretical CCS.
            Assert.True(new CcsSearchLimit(new Tolerance(true, 2, ToleranceType.Percent), false).IsInWindow(Result(outside, "a", true, 150)));
            Assert.True(limit.IsInWindow(Result(outside, "a")));
            Assert.Equal(150, scored.BestTheoreticalCcs);
            Assert.Equal(151, scored.BestActualCcs);
            // The expected score is about 27.59. That is 100 for the zero mass error plus 100 / (1
            // + 49 × 0.667 / 20) ≈ 37.97 for the 0.667 % CCS error, divided by 5.
            Assert.Equal((100 + 100 / (1 + 49 * (100.0 / 150) / 20)) / 5, scored.Score.Value, 6);
        }
    }
}
