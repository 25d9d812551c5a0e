/*
 * Builds a TPL Dataflow pipeline that searches compounds in parallel and carries each compound's
 * result list through optional later stages. Create makes the head block, which runs the given
 * search function on each compound. Each Add method links a new block after the given source and
 * returns it, so the calls chain in the order they are made. The fragmentation and MS/MS database
 * stages add no block when their flags are off. All stages share one cancellation token, and
 * completion propagates along each link from head to tail.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks.Dataflow;
using Extensions.SharedComponents;

namespace Pritelio.Metabolomics.Search
{
    public static class MetabolomicsSearchDataFlow
    {
        /// <summary>
        /// Searches for different compounds run concurrently, up to the processor count, so
        /// searchFunction must tolerate parallel calls; output order still follows input order by
        /// default.
        /// </summary>
        public static TransformBlock<ISearchableAdductedCompound, List<AdductedCompoundSearchResult>> Create(Func<ISearchableAdductedCompound, List<AdductedCompoundSearchResult>> searchFunction, CancellationToken cancellationToken)
        {
            return new TransformBlock<ISearchableAdductedCompound, List<AdductedCompoundSearchResult>>(
                searchableCompound =>
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    return searchFunction(searchableCompound);
                },
                new ExecutionDataflowBlockOptions
                    {
                        CancellationToken = cancellationToken,
                        MaxDegreeOfParallelism = Environment.ProcessorCount
                    });
        }

        public static ISourceBlock<List<AdductedCompoundSearchResult>> AddTheoreticalFragmentation(this ISourceBlock<List<AdductedCompoundSearchResult>> input, Action<List<AdductedCompoundSearchResult>> theoreticalFragmentation, FragmentationSearchParameters fragmentationSearchParameters, CancellationToken cancellationToken)
        {
            // With the flag off no block is added and the input itself is returned, so the next
            // stage links straight to it.
            if (!fragmentationSearchParameters.DoFragmentationSearch)
                return input;

            var fragmentationBlock = new TransformBlock<List<AdductedCompoundSearchResult>, List<AdductedCompoundSearchResult>>(
                x =>
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    theoreticalFragmentation(x);
                    return x;
                },
                new ExecutionDataflowBlockOptions
                {
                    CancellationToken = cancellationToken,
                    MaxDegreeOfParallelism = Environment.ProcessorCount
                });

            input.LinkTo(fragmentationBlock, new DataflowLinkOptions { PropagateCompletion = true });
            return fragmentationBlock;
        }

        public static ISourceBlock<List<AdductedCompoundSearchResult>> AddMsmsDatabaseMatching(this ISourceBlock<List<AdductedCompoundSearchResult>> input, Action<List<AdductedCompoundSearchResult>> msmsMatching, FragmentationSearchParameters fragmentationSearchParameters, CancellationToken cancellationToken)
        {
            if (!fragmentationSearchParameters.DoSupplementDatabaseSearch)
                return input;

            var msmsDatabaseBlock = new TransformBlock<List<AdductedCompoundSearchResult>, List<AdductedCompoundSearchResult>>(
                x =>
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    msmsMatching(x);
                    // Runs after msmsMatching has filled in the results, and removes from that
                    // same list every entry the predicate marks as an invalid MS/MS database
                    // result.
                    x.RemoveAll(AdductedCompoundSearchResultExtensions.IsInvalidMsMsDatabaseSearchResult);
                    return x;
                },
                new ExecutionDataflowBlockOptions
                {
                    CancellationToken =cancellationToken,
                    MaxDegreeOfParallelism = Environment.ProcessorCount
                });

            input.LinkTo(msmsDatabaseBlock, new DataflowLinkOptions { PropagateCompletion = true });
            return msmsDatabaseBlock;
        }

        public static ISourceBlock<List<AdductedCompoundSearchResult>> AddProgressTracking(this ISourceBlock<List<AdductedCompoundSearchResult>> input, IProgress progress, int totalCompounds, CancellationToken cancellationToken, SearchProgressTracker searchProgressTracker)
        {
            // Each searched compound adds this share of 100 percent. With 40 compounds the step is
            // 2.5, so after 10 compounds the bar shows 25. A totalCompounds of zero gives an
            // infinite step.
            double progressStep = 100d / totalCompounds;
            progress.IsIndeterminate = false;
            progress.Title = ProgressTitle(0, totalCompounds);

            // A single degree of parallelism keeps the tracker count and the progress updates in
            // this block from running concurrently, so each list raises the count by one in turn.
            var progressBlock = new TransformBlock<List<AdductedCompoundSearchResult>, List<AdductedCompoundSearchResult>>(
                x =>
                {
                    cancellationToken.ThrowIfCancellationRequested();

                    searchProgressTracker.CompoundSearched();
                    progress.PercentComplete = searchProgressTracker.CompoundsSearched * progressStep;
                    progress.Title = ProgressTitle(searchProgressTracker.CompoundsSearched, totalCompounds);
                    
                    return x;
                },
                new ExecutionDataflowBlockOptions { CancellationToken = cancellationToken, MaxDegreeOfParallelism = 1 });

            input.LinkTo(progressBlock, new DataflowLinkOptions { PropagateCompletion = true });
            return progressBlock;
        }

        /// <summary>
        /// Formats with the current culture; for example, 10 done of 40 gives a title ending in
        /// (10/40 compounds).
        /// </summary>
        private static string ProgressTitle(int done, int total) => string.Format(CultureInfo.CurrentCulture, "Searching for identifications... ({0}/{1} compounds)", done, total);
    }
}
