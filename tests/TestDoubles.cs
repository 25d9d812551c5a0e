// Test doubles for what a caller or host hands the library: searchable compounds and features,
// adducts, the host's features, the MS/MS aggregator and a progress display.
using System;
using System.Collections.Generic;
using System.Linq;
using Extensions.SharedComponents;
using Pritelio.Metabolomics.Search;

namespace MetabolomicsSearch.Tests
{
    /// <summary>
    /// One object serves as both the searchable feature and its fragment spectrum: FragmentSpectrum
    /// returns this, so Fragments is what the MS/MS search reads. Charge defaults to 1, and each
    /// instance gets its own Peak object, so no two features share a peak identity.
    /// </summary>
    class Feature : ISearchableFeature, IFragmentSpectrum
    {
        public double AdductedMz { get; set; }
        public int Charge { get; set; } = 1;
        public string AdductName { get; set; }
        public IIsotopeDistribution IsotopeDistribution { get; set; }
        public IFragmentSpectrum FragmentSpectrum { get { return this; } }
        public IEnumerable<Tuple<double, double>> Fragments { get; set; } = Enumerable.Empty<Tuple<double, double>>();
        public object Peak { get; } = new object();
        public double? Ccs { get; set; }
    }

    class SearchedCompound : ISearchableAdductedCompound
    {
        public SearchedCompound(params Feature[] features)
        {
            AdductedFeatures = features;
        }

        public IEnumerable<ISearchableFeature> AdductedFeatures { get; private set; }
        public double? NeutralMass { get; set; }
        public IIsotopeDistribution IsotopeDistribution { get; set; }
        public TimeSpan RetentionTime { get; set; }
        public bool IncludeInSearch { get; set; } = true;
        /// <summary>
        /// This casts to Feature, so any other ISearchableFeature implementation throws
        /// InvalidCastException. A Feature with no Ccs set gives null.
        /// </summary>
        public double? Ccs(ISearchableFeature feature) { return ((Feature)feature).Ccs; }
    }

    class Adduct : ISearchAdduct
    {
        public static readonly Adduct ProtonAdduct = new Adduct { Name = "[M+H]+", Charge = 1, AdductMass = 1.007276 };
        public static readonly Adduct SodiumAdduct = new Adduct { Name = "[M+Na]+", Charge = 1, AdductMass = 22.989218 };

        public string Name { get; set; }
        public int Charge { get; set; }
        public double AdductMass { get; set; }
        /// <summary>
        /// Inverts the m/z. For [M+Na]+, 203.0526 × 1 − 22.989218 = 180.063382. Math.Abs makes a
        /// negative charge scale the m/z the same way as a positive one.
        /// </summary>
        public double NeutralMass(double adductedMz) { return adductedMz * Math.Abs(Charge) - AdductMass; }
    }

    /// <summary>
    /// Host-side feature that defaults to charge 1, is included in search, and has no MS/MS traces
    /// until they are set.
    /// </summary>
    class HostFeature : ISearchFeatureV2
    {
        public long IdentifierValue { get; set; }
        public double Mz { get; set; }
        public double StartMz { get; set; }
        public double EndMz { get; set; }
        public int Charge { get; set; } = 1;
        public TimeSpan RetentionTime { get; set; }
        public TimeSpan RetentionTimeWindow { get; set; }
        public bool IncludeInSearch { get; set; } = true;
        public IEnumerable<IMsmsTraceHitV2> MsmsTraces { get; set; } = Enumerable.Empty<IMsmsTraceHitV2>();
    }

    class Progress : IProgress
    {
        public double PercentComplete { get; set; }
        /// <summary>
        /// Starts as indeterminate, with PercentComplete at 0 until it is set.
        /// </summary>
        public bool IsIndeterminate { get; set; } = true;
        public string Title { get; set; }
    }

    /// <summary>
    /// Joins the ion forms' peaks, as a host's aggregator does.
    /// </summary>
    class AggregatedMatches : IAggregatedMatches, IExperimentPeak
    {
        /// <summary>
        /// Flattens the peaks of every ion form in input order, without merging duplicates. Each
        /// experimental (m/z, intensity) tuple becomes a new AggregatedMatches that is used only as
        /// an IExperimentPeak, and database peaks are concatenated unchanged.
        /// </summary>
        public static IAggregatedMatches Join(IEnumerable<IAdductMatchDetails> details)
        {
            return new AggregatedMatches
            {
                ExperimentPeaks = details.SelectMany(d => d.ExperimentPeaks).Select(p => new AggregatedMatches { MZ = p.Item1, Intensity = p.Item2 }).ToList(),
                DatabasePeaks = details.SelectMany(d => d.DatabasePeaks).ToList()
            };
        }

        public IEnumerable<IExperimentPeak> ExperimentPeaks { get; set; }
        public IEnumerable<IMsmsFragmentMatch> DatabasePeaks { get; set; }
        public double MZ { get; set; }
        public double Intensity { get; set; }
    }
}
