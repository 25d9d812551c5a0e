using System;
using System.Collections.Generic;

namespace Pritelio.Metabolomics.Search
{
    /// <summary>
    /// One adducted ion of a searchable compound.
    /// </summary>
    public interface ISearchableFeature
    {
        double AdductedMz { get; }

        int Charge { get; }

        string AdductName { get; }

        IIsotopeDistribution IsotopeDistribution { get; }

        IFragmentSpectrum FragmentSpectrum { get; }

        /// <summary>
        /// The measured peak; features of one peak share the same object.
        /// </summary>
        object Peak { get; }
    }

    public interface IFragmentSpectrum
    {
        /// <summary>
        /// The fragments as (m/z, intensity) pairs.
        /// </summary>
        IEnumerable<Tuple<double, double>> Fragments { get; }
    }
}
