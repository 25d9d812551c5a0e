using System.Collections.Generic;

namespace Pritelio.Metabolomics.Search
{
    /// <summary>
    /// The peaks of all ion forms of a candidate, joined for scoring.
    /// </summary>
    public interface IAggregatedMatches
    {
        IEnumerable<IExperimentPeak> ExperimentPeaks { get; }

        IEnumerable<IMsmsFragmentMatch> DatabasePeaks { get; }
    }

    public interface IExperimentPeak
    {
        double MZ { get; }

        double Intensity { get; }
    }
}
