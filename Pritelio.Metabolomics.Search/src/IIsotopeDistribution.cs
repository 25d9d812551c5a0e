using System.Collections.Generic;

namespace Pritelio.Metabolomics.Search
{
    public interface IIsotopeDistribution
    {
        /// <summary>
        /// Intensities by extra neutron count, the largest scaled to 100.
        /// </summary>
        IEnumerable<double> NormalisedIntensities { get; }

        double BasePeakIntensity { get; }
    }
}
