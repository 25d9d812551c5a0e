using System;
using System.Collections.Generic;

namespace Pritelio.Metabolomics.Search
{
    /// <summary>
    /// The measured peaks and library matches used to score one ion form.
    /// </summary>
    public interface IAdductMatchDetails
    {
        /// <summary>
        /// The measured peaks as (m/z, intensity) pairs.
        /// </summary>
        IEnumerable<Tuple<double, double>> ExperimentPeaks { get; }

        IEnumerable<IMsmsFragmentMatch> DatabasePeaks { get; }
    }

    public class AdductMatchDetails : IAdductMatchDetails
    {
        public AdductMatchDetails(IEnumerable<Tuple<double, double>> experimentPeaks, IEnumerable<IMsmsFragmentMatch> databasePeaks)
        {
            this.ExperimentPeaks = experimentPeaks;
            this.DatabasePeaks = databasePeaks;
        }

        public IEnumerable<Tuple<double, double>> ExperimentPeaks { get; private set; }

        public IEnumerable<IMsmsFragmentMatch> DatabasePeaks { get; private set; }
    }
}
